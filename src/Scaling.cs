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
			// Handler fires on the frame after time runs out; a non-positive duration never
			// finishes.
			if (_passedTime >= _duration)
			{
				_inProgress = false;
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
		// The z target is taken from the position's z, not the current scale.
		ScaleTo(new Vector3(x, y, GetComponent<RectTransform>().position.z), duration, completeHandler);
	}
}
