/*
 * Loops a happy result cycle of Happy, Idle normal and Muscle, beginning halfway into Happy.
 */
using System.Linq;
using Spine;
using Spine.Unity;

public class ResultWinAnimSequence : MoodAnimSequence
{
	private readonly string[] _cycleAnimNames = new string[3] { "Happy", "Idle normal", "Muscle" };
	private          int      _animIndex;

	public ResultWinAnimSequence() : base(AnimMoodType.Happy)
	{
	}

	public override void StartAnim(SkeletonGraphic graphic)
	{
		var anim = GetAnimation(graphic, "Happy");
		graphic.AnimationState.AddAnimation(0, anim, false, 0f);
		graphic.AnimationState.GetCurrent(0).TrackTime = anim.Duration * 0.5f;
		AddNextAnim(graphic);
	}

	public override void AddNextAnim(SkeletonGraphic graphic)
	{
		var anim = GetAnimation(graphic, _cycleAnimNames[UpIndex()]);

		// An animation name missing from the skeleton data falls back to Idle normal.
		if (anim == null)
		{
			anim = GetAnimation(graphic, "Idle normal");
		}
		else if (anim.Name.Equals("Muscle"))
		{
			// The happy mood keeps Muscle's own mouth keys.
			SetupMood(graphic, anim);
		}

		graphic.AnimationState.AddAnimation(0, anim, false, 0f);
	}

	private int UpIndex()
	{
		// The first call returns 1, so Happy at index 0 comes back every third call.
		_animIndex = (_animIndex + 1) % _cycleAnimNames.Count();
		return _animIndex;
	}
}
