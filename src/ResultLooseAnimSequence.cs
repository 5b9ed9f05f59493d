/*
 * Loops an angry result cycle of Angry, Idle sad and Scratch, first jumping into the middle of
 * Angry.
 */
using System.Linq;
using Spine;
using Spine.Unity;

public class ResultLooseAnimSequence : MoodAnimSequence
{
	private readonly string[] _cycleAnimNames = new string[3] { "Angry", "Idle sad", "Scratch" };
	private          int      _animIndex;

	public ResultLooseAnimSequence() : base(AnimMoodType.Angry)
	{
	}

	public override void StartAnim(SkeletonGraphic graphic)
	{
		var anim = GetAnimation(graphic, "Angry");
		graphic.AnimationState.AddAnimation(0, anim, false, 0f);
		graphic.AnimationState.GetCurrent(0).TrackTime = anim.Duration * 0.5f;
		AddNextAnim(graphic);
	}

	public override void AddNextAnim(SkeletonGraphic graphic)
	{
		var anim = GetAnimation(graphic, _cycleAnimNames[UpIndex()]);
		if (anim.Name.Equals("Scratch"))
		{
			// Only Scratch gets its mouth set to the angry mood.
			SetupMood(graphic, anim);
		}

		graphic.AnimationState.AddAnimation(0, anim, false, 0f);
	}

	private int UpIndex()
	{
		// The index runs 1, 2, 0 and repeats, so Angry next plays on the third call.
		_animIndex = (_animIndex + 1) % _cycleAnimNames.Count();
		return _animIndex;
	}
}
