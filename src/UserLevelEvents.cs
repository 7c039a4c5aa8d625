/*
 * Static hook announcing XP won; UserLevelController listens to it.
 */
using System;

public static class UserLevelEvents
{
    public static Action<int> OnXpWon;

    public static void XpWon(int xp)
    {
        if (OnXpWon != null)
        {
            OnXpWon(xp);
        }
    }
}
