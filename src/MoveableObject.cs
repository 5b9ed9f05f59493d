/*
 * Offers chainable helpers for an animated UI image. Each helper sets a starting state and hands
 * the motion to the Moving or Scaling component that is required on the same object.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Moving))]
[RequireComponent(typeof(Scaling))]
[RequireComponent(typeof(Image))]
public class MoveableObject : MonoBehaviour
{
	private void Start()
	{

	}

	public MoveableObject SetSprite(Sprite sprite)
	{
		GetComponent<Image>().sprite = sprite;
		GetComponent<Image>().SetNativeSize();
		return this;
	}

	/// <summary>
	/// The object jumps to the start position before the move begins, so the move always starts
	/// from that point.
	/// </summary>
	public MoveableObject Move(Vector3 initPosition, Vector3 destPosition, float duration, Moving.CompleteHandler handler = null)
	{
		GetComponent<RectTransform>().position = initPosition;
		GetComponent<Moving>().MoveTo(destPosition, duration, handler);
		return this;
	}

	/// <summary>
	/// Both the start and target scales set z to 0.
	/// </summary>
	public MoveableObject Scale(float initScale, float destScale, float duration, Scaling.CompleteHandler handler = null)
	{
		GetComponent<RectTransform>().localScale = new Vector3(initScale, initScale, 0);
		GetComponent<Scaling>().ScaleTo(new Vector3(destScale, destScale, 0), duration, handler);
		return this;
	}

	/// <summary>
	/// Moves the object to the end of its parent's children, so it is drawn above its siblings.
	/// </summary>
	public MoveableObject SetAtTopLayer()
	{
		GetComponent<RectTransform>().SetAsLastSibling();
		return this;
	}

}
