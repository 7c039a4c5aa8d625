using System;
using UnityEngine;

[Serializable]
public class TouchScreenVal
{
    public Rect Area;
    public Texture Texture;

    public bool OnTouchPress(Touch t)
    {
        return Contains(t);
    }

    public bool OnTouchRelease()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Ended && Contains(t))
            {
                return true;
            }
        }
        return false;
    }

    public void Draw()
    {
        GUI.DrawTexture(Area, Texture);
    }

    // Touches count y up from the bottom; GUI rects count y down from the top.
    private bool Contains(Touch t)
    {
        return Area.Contains(new Vector2(t.position.x, Screen.height - t.position.y));
    }
}
