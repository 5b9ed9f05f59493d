/*
 * Shows a countdown on the sibling Text, computed each frame from a UTC base time and a duration,
 * both in DateTime ticks. Setup starts it; when time runs out, CountDownEvent is raised once and
 * updates stop until Setup is called again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Text))]
public class CountdownTimer : MonoBehaviour {
    private const string TimeFormatHours = "{0:00}:{1:00}:{2:00}";
    private const string TimeFormatMinutes = "{0:00}:{1:00}";

    private Text _text;
    private long _baseTimeTicks;
    private long _durationTicks;

    private long _remainingTicks;
    private bool _inProgress;
    /// <summary>
    /// Starts at long.MinValue so that the first frame after Setup redraws the text.
    /// </summary>
    private long _shownRemainingTicks = long.MinValue;

    public event CountdownEndHandler CountDownEvent;
    public delegate void CountdownEndHandler();

    private void Start() {
        _text = GetComponent<Text>();
    }

    public void Setup (long baseTimeTicks, long durationTicks) {
        _baseTimeTicks = baseTimeTicks;
        _durationTicks = durationTicks;
        _inProgress = true;
    }

    private void Update() {
        if (_inProgress) {
            _remainingTicks = _durationTicks - (DateTime.UtcNow.Ticks - _baseTimeTicks);
            if (_remainingTicks > 0) {
                // Redraws only when the remaining time has moved by more than one second since the
                // last redraw, not on every frame.
                if (Math.Abs(_remainingTicks - _shownRemainingTicks) > TimeSpan.TicksPerSecond) {
                    // Above ten hours the display includes hours; otherwise it shows total
                    // minutes, which can exceed 59. For example, 3 h 5 min 7 s renders as 185:07.
                    if (_remainingTicks > 10 * TimeSpan.TicksPerHour) {
                        _text.text = string.Format(TimeFormatHours,
                        _remainingTicks / (TimeSpan.TicksPerHour),
                        _remainingTicks % (TimeSpan.TicksPerHour) / (TimeSpan.TicksPerMinute),
                        _remainingTicks % (TimeSpan.TicksPerMinute) / (TimeSpan.TicksPerSecond));
                    } else {
                        _text.text = string.Format(TimeFormatMinutes,
                        _remainingTicks / (TimeSpan.TicksPerMinute),
                        _remainingTicks % (TimeSpan.TicksPerMinute) / (TimeSpan.TicksPerSecond));
                    }
                    _shownRemainingTicks = _remainingTicks;
                }

            }
            else {
                // Clearing _inProgress stops updates until Setup is called again.
                if (CountDownEvent != null) {
                    CountDownEvent.Invoke();
                }
                _inProgress = false;
            }

        }
    }
}
