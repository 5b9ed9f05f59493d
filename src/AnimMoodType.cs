/// <summary>
/// Mood of the mind; stored in prefs by member name.
/// </summary>
public enum AnimMoodType
{
	Happy,
	Angry,
	Neutral
}
