/*
 * Moves a RectTransform from the position it has when MoveTo is called to a target over a given
 * time, by linear interpolation in Update. An optional handler runs once when the move ends.
 */
using UnityEngine;

public class Moving : MonoBehaviour
{
	#region Delegates

	public delegate void CompleteHandler();

	#endregion

	private RectTransform _rectTransform;
	private bool _inProgress;
	private Vector3 _origin;
	private Vector3 _destination;
	private float _duration;
	private float _passedTime;
	private CompleteHandler _completeHandler;

	private void Start()
	{
		_rectTransform = gameObject.GetComponent<RectTransform>();
	}

	/// <summary>
	/// A duration of zero or less skips the interpolation branch and finishes on the first Update.
	/// </summary>
	private void Update()
	{
		if (_inProgress)
		{
			// The handler fires on the frame after time runs out, once, with the destination set.
			if (_passedTime >= _duration)
			{
				_inProgress = false;
				_rectTransform.position = _destination;
				if (_completeHandler != null)
				{
					_completeHandler();
				}
			}
			else if (_duration > 0)
			{
				_passedTime += Time.deltaTime;
				// Lerp clamps its factor. For example, with a duration of 2 s and 0.5 s passed,
				// the object is 25% of the way; an overshooting last frame lands exactly on the
				// target.
				_rectTransform.position = Vector3.Lerp(_origin, _destination, _passedTime / _duration);
			}
		}
	}

	/// <summary>
	/// Calling this during a move restarts the move from the current position and replaces the
	/// pending handler without calling it.
	/// </summary>
	public void MoveTo(Vector3 destination, float duration, CompleteHandler completeHandler = null)
	{
		_inProgress = true;
		_origin = gameObject.GetComponent<RectTransform>().position;
		_destination = destination;
		_duration = duration;
		_passedTime = 0;
		_completeHandler = completeHandler;
	}

	public void MoveTo(float x, float y, float duration, CompleteHandler completeHandler = null)
	{
		MoveTo(new Vector3(x, y, GetComponent<RectTransform>().position.z), duration, completeHandler);
	}
}
