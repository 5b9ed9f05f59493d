/*
 * Shows one hint button's state: the active or inactive sprite, and on the active sprite a "+N"
 * badge for extra uses beyond the first. For example, a count of 3 shows "+2".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHintItem : MonoBehaviour
{

	[SerializeField]
	private Image _image;
	[SerializeField]
	private Text _text;

	[SerializeField]
	private Sprite _activeSprite;
	[SerializeField]
	private Sprite _inactiveSprite;

	public void SetData(bool active, int count)
	{
		if (active)
		{
			_image.sprite = _activeSprite;
			if (count > 1)
			{
				_text.text = "+" + (count - 1);
			}
			else
			{
				_text.text = string.Empty;
			}
		}
		else
		{
			_image.sprite = _inactiveSprite;
			_text.text = string.Empty;
		}
	}
}
