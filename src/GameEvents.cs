/*
 * Static event hub for the game, where each Action field is a multicast list that listeners add to
 * and remove from. The method beside each field raises it only when someone is subscribed, since
 * invoking a null delegate would throw. The events carry coin and cash balances, vehicle purchases
 * by MissionType, a MissionButton asking for its objectives, and sub-task, task, objective and
 * step completion. They also carry a level won with its MissionDTO or lost, pause and resume, and
 * friend invites. The fields are public, so any code can invoke them directly, and assigning with
 * = instead of += drops every earlier subscriber.
 */
using System;

public static class GameEvents
{
    public static Action<int> OnCoinBalanceChanged;

    /// <summary>
    /// The int is passed on as given; whether it is a new total or a change is not fixed here.
    /// </summary>
    public static void CoinBalanceChanged(int amount)
    {
        if (OnCoinBalanceChanged != null)
        {
            OnCoinBalanceChanged(amount);
        }
    }

    public static Action<int> OnCashBalanceChanged;

    public static void CashBalanceChanged(int amount)
    {
        if (OnCashBalanceChanged != null)
        {
            OnCashBalanceChanged(amount);
        }
    }

    public static Action<MissionType> OnVehicleBought;

    public static void VehicleBought(MissionType vehicle)
    {
        if (OnVehicleBought != null)
        {
            OnVehicleBought(vehicle);
        }
    }

    public static Action<MissionButton> OnShowObjectives;

    public static void ShowObjectives(MissionButton button)
    {
        if (OnShowObjectives != null)
        {
            OnShowObjectives(button);
        }
    }

    public static Action OnSubTaskCompleted;

    public static void SubTaskCompleted()
    {
        if (OnSubTaskCompleted != null)
        {
            OnSubTaskCompleted();
        }
    }

    public static Action OnTaskCompleted;

    public static void TaskCompleted()
    {
        if (OnTaskCompleted != null)
        {
            OnTaskCompleted();
        }
    }

    public static Action OnObjectiveCompleted;

    public static void ObjectiveCompleted()
    {
        if (OnObjectiveCompleted != null)
        {
            OnObjectiveCompleted();
        }
    }

    public static Action OnStepCompleted;

    public static void StepCompleted()
    {
        if (OnStepCompleted != null)
        {
            OnStepCompleted();
        }
    }

    public static Action<MissionDTO> OnLevelCompleted;

    public static void LevelCompleted(MissionDTO dto)
    {
        if (OnLevelCompleted != null)
        {
            OnLevelCompleted(dto);
        }
    }

    public static Action OnLevelLost;

    public static void LevelLost()
    {
        if (OnLevelLost != null)
        {
            OnLevelLost();
        }
    }

    public static Action OnPause;

    public static void Pause()
    {
        if (OnPause != null)
        {
            OnPause();
        }
    }

    public static Action OnResume;

    public static void Resume()
    {
        if (OnResume != null)
        {
            OnResume();
        }
    }

    public static Action OnFriendInvited;

    public static void FriendInvited()
    {
        if (OnFriendInvited != null)
        {
            OnFriendInvited();
        }
    }
}
