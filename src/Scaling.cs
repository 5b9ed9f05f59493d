using UnityEngine;

/// <summary>
/// Same as Moving, but lerps localScale instead of position.
/// </summary>
public class Scaling : MonoBehaviour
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

	private void Update()
	{
		if (_inProgress)
		{
			// Handler fires on the frame after time runs out, with the destination scale set; a
			// non-positive duration finishes on the first frame.
			if (_passedTime >= _duration)
			{
				_inProgress = false;
				_rectTransform.localScale = _destination;
				if (_completeHandler != null)
				{
					_completeHandler();
				}
			}
			else if (_duration > 0)
			{
				_passedTime += Time.deltaTime;
				_rectTransform.localScale = Vector3.Lerp(_origin, _destination, _passedTime / _duration);
			}
		}
	}

	public void ScaleTo(Vector3 destination, float duration, CompleteHandler completeHandler = null)
	{
		_inProgress = true;
		_origin = gameObject.GetComponent<RectTransform>().localScale;
		_destination = destination;
		_duration = duration;
		_passedTime = 0;
		_completeHandler = completeHandler;
	}

	public void ScaleTo(float x, float y, float duration, CompleteHandler completeHandler = null)
	{
		// The z scale stays as it is.
		ScaleTo(new Vector3(x, y, GetComponent<RectTransform>().localScale.z), duration, completeHandler);
	}
}
