/// <summary>
/// Immutable description of one wheel segment; Probability is a relative weight, not a normalized
/// chance.
/// </summary>
public class WheelPrize
{
	public PrizeType PrizeType { get; private set; }
	public string TextureName { get; private set; }
	public string Text { get; private set; }
	public string TitleText { get; private set; }
	public float Probability { get; private set; }

	public WheelPrize(PrizeType prizeType, string textureName, string text, string titleText, float probability)
	{
		PrizeType = prizeType;
		TextureName = textureName;
		Text = text;
		TitleText = titleText;
		Probability = probability;
	}
}
