/*
 * Once StartTimer is called, TimeLeft counts down by each frame's scaled time and shows on the
 * label as mm:ss. The end action is called once when the count reaches zero, and calling
 * StartTimer again restarts the countdown.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public UILabel Label;
    public TimeSpan TimeLeft;
    private Action _onEnd;
    private bool _running;

    public void StartTimer(TimeSpan time, Action onEnd)
    {
        TimeLeft = time;
        _onEnd = onEnd;
        _running = true;
    }

    private void Update()
    {
        if (_running)
        {
            TimeLeft -= TimeSpan.FromSeconds(Time.deltaTime);
            if (TimeLeft <= TimeSpan.Zero)
            {
                TimeLeft = TimeSpan.Zero;
                _running = false;
            }
            // Whole seconds round up, so the label reads 00:00 only at the end.
            int seconds = (int)Math.Ceiling(TimeLeft.TotalSeconds);
            // Example: 61.2 seconds rounds up to 62, shown as 01:02.
            Label.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            if (!_running)
            {
                _onEnd();
            }
        }
    }
}
