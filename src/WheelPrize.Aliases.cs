public partial class WheelPrize
{
	public PrizeType PrizeType { get { return _type; } }
	public string TextureName { get { return _spriteName; } }
	public string Text { get { return _valueText; } }
	/// <summary>
	/// Returns the description key field as it is, not resolved text.
	/// </summary>
	public string TitleText { get { return _descriptionKey; } }
}
