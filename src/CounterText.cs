/*
 * Animates an integer on the sibling Text toward a target, using a per-second speed sized so the
 * change takes about two seconds. ChangeHandler fires whenever the shown number changes, and
 * CompleteHandler fires once each time the shown value reaches a newly set target.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterText : MonoBehaviour {
    public delegate void CompleteHandlerDelegate();
    public delegate void ChangeHandlerDelegate(int value);
    private const float AnimationTime = 2f;

    private string _prefix;
    private int _realValue;
    private int _displayedValue;
    private int _prevDisplayedValue;

    private int _changeSpeed;
    /// <summary>
    /// Stays true until SetRealValue resets it, so CompleteHandler fires once per target.
    /// </summary>
    private bool _completeHandled = true;
    private CompleteHandlerDelegate _completeHandler;
    private ChangeHandlerDelegate _changeHandler;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	    if (_displayedValue != _realValue) {
	        if (_changeSpeed > 0) {
	            // Moves at least one unit per frame and clamps at the target, so the count never
	            // overshoots it.
	            _displayedValue = (int) Mathf.Min(_displayedValue + Mathf.Max(_changeSpeed*UnityEngine.Time.deltaTime, 1), _realValue);
	        }
	        else {
	            _displayedValue = (int) Mathf.Max(_displayedValue + Mathf.Min(_changeSpeed*UnityEngine.Time.deltaTime, -1), _realValue);
	        }
            updateText();
        }
	}

    public string Prefix
    {
        set { _prefix = value; }
    }

    public CompleteHandlerDelegate CompleteHandler
    {
        get { return _completeHandler; }
        set { _completeHandler = value; }
    }

    public ChangeHandlerDelegate ChangeHandler
    {
        get { return _changeHandler; }
        set { _changeHandler = value; }
    }

    public void SetRealValue(int realValue, bool animated = false) {
        _completeHandled = false;
        if (animated) {
            _realValue = realValue;
            // Speed is rounded away from zero. Example: going from 0 to 5 gives 2.5 per second,
            // rounded up to 3; at 60 frames per second, 3 × deltaTime is under 1, so Update steps
            // one unit per frame and reaches 5 in five frames.
            var speed = (realValue - _displayedValue)/AnimationTime;
            if (speed > 0f) {
                _changeSpeed = Mathf.CeilToInt(speed);
            }
            else {
                _changeSpeed = Mathf.FloorToInt(speed);
            }
            // Speed can be zero only when the target equals the shown value; applying it at once
            // still fires CompleteHandler.
            if (_changeSpeed == 0) {
                ApplyRealValue(realValue);
            }
        } else {
            ApplyRealValue(realValue);
        }
    }

    public int GetRealValue() {
        return _realValue;
    }

    private void ApplyRealValue(int realValue) {
        _changeSpeed = 0;
        _realValue = realValue;
        _displayedValue = realValue;
        updateText();
    }

    private void updateText() {
        // Concatenating a null prefix yields just the number.
        gameObject.GetComponent<Text>().text = _prefix + _displayedValue;
        if (_prevDisplayedValue != _displayedValue) {
            if (_changeHandler != null) {
                _changeHandler.Invoke(_displayedValue);
            }
            _prevDisplayedValue = _displayedValue;
        }
        if (_realValue == _displayedValue && !(_completeHandled)) {
            _completeHandled = true;
            if (_completeHandler != null) {
                _completeHandler.Invoke();
            }
        }
    }

}
