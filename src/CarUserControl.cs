/*
 * Moves the object each physics step from the last inputs given: speed scales with accel, and
 * turning with steer times accel, so a stopped car doesn't turn.
 */
using UnityEngine;

public class CarUserControl : MonoBehaviour
{
    public float MaxSpeed = 5f;
    public float TurnSpeed = 60f;
    private float _accel;
    private float _steer;

    public void Accelerate(float accel)
    {
        _accel = accel;
    }

    public void Steer(float steer)
    {
        _steer = steer;
    }

    private void FixedUpdate()
    {
        transform.Rotate(0, _steer * _accel * TurnSpeed * Time.fixedDeltaTime, 0);
        transform.position += transform.forward * (_accel * MaxSpeed * Time.fixedDeltaTime);
    }
}
