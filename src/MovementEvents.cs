/*
 * Static event hub that carries vehicle controls to whichever scripts subscribe. Accelerate, Steer
 * and MoveLift each pass one float, whose sign and range are agreed between sender and listener
 * and are not checked here. The other events are bare signals for mode switching, main and
 * auxiliary arm moves, turning, leaning and the mixer. Each raise method skips a null delegate, so
 * raising with no listener does nothing. The fields are public, so assigning with = instead of +=
 * drops all earlier listeners, and a listener that never unsubscribes stays in the list and keeps
 * being called.
 */
using System;

public static class MovementEvents
{
    public static Action<float> OnAccelerate;

    public static void Accelerate(float vel)
    {
        if (OnAccelerate != null)
        {
            OnAccelerate(vel);
        }
    }

    public static Action<float> OnSteer;

    public static void Steer(float steer)
    {
        if (OnSteer != null)
        {
            OnSteer(steer);
        }
    }

    public static Action<float> OnMoveLift;

    public static void MoveLift(float dir)
    {
        if (OnMoveLift != null)
        {
            OnMoveLift(dir);
        }
    }

    public static Action OnSwitchMode;

    public static void SwitchMode()
    {
        if (OnSwitchMode != null)
        {
            OnSwitchMode();
        }
    }

    public static Action OnExpandArm;

    public static void ExpandArm()
    {
        if (OnExpandArm != null)
        {
            OnExpandArm();
        }
    }

    public static Action OnContractArm;

    public static void ContractArm()
    {
        if (OnContractArm != null)
        {
            OnContractArm();
        }
    }

    public static Action OnExpandArmAux;

    public static void ExpandArmAux()
    {
        if (OnExpandArmAux != null)
        {
            OnExpandArmAux();
        }
    }

    public static Action OnContractArmAux;

    public static void ContractArmAux()
    {
        if (OnContractArmAux != null)
        {
            OnContractArmAux();
        }
    }

    public static Action OnTurnLeft;

    public static void TurnLeft()
    {
        if (OnTurnLeft != null)
        {
            OnTurnLeft();
        }
    }

    public static Action OnTurnRight;

    public static void TurnRight()
    {
        if (OnTurnRight != null)
        {
            OnTurnRight();
        }
    }

    public static Action OnLeanForward;

    public static void LeanForward()
    {
        if (OnLeanForward != null)
        {
            OnLeanForward();
        }
    }

    public static Action OnLeanBackwards;

    public static void LeanBackwards()
    {
        if (OnLeanBackwards != null)
        {
            OnLeanBackwards();
        }
    }

    public static Action OnActivateMixer;

    public static void ActivateMixer()
    {
        if (OnActivateMixer != null)
        {
            OnActivateMixer();
        }
    }

    public static Action OnStopMixer;

    public static void StopMixer()
    {
        if (OnStopMixer != null)
        {
            OnStopMixer();
        }
    }
}
