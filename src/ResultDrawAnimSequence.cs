/*
 * Loops a neutral result cycle of Shrug, Idle plain and Prism, entering partway through Shrug.
 */
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;

public class ResultDrawAnimSequence : MoodAnimSequence
{
	private readonly string[] _cycleAnimNames = new string[3] { "Shrug", "Idle plain", "Prism" };
	private          int      _animIndex;

	public ResultDrawAnimSequence() : base(AnimMoodType.Neutral)
	{
	}

	public override void StartAnim(SkeletonGraphic graphic)
	{
		var anim = GetAnimation(graphic, "Shrug");
		graphic.AnimationState.AddAnimation(0, anim, false, 0f);
		// Sets the current track 0 entry to half of Shrug's duration, e.g. 1 second into a
		// 2-second Shrug.
		graphic.AnimationState.GetCurrent(0).TrackTime = anim.Duration * 0.5f;
		AddNextAnim(graphic);
	}

	public override void AddNextAnim(SkeletonGraphic graphic)
	{
		var anim = GetAnimation(graphic, _cycleAnimNames[UpIndex()]);
		if (anim.Name.Equals("Prism"))
		{
			// Without an active lens upgrade, Idle plain replaces Prism.
			if (InventoryHelper.GetActiveUpgrade(InventorySlotType.LensSlot) == null)
			{
				anim = GetAnimation(graphic, "Idle plain");
			}
			else
			{
				SetupMood(graphic, anim);
			}
		}

		graphic.AnimationState.AddAnimation(0, anim, false, 0f);
	}

	private int UpIndex()
	{
		// The index increments before it is returned, so the first call gets 1, then 2, 0, 1 and
		// so on.
		_animIndex = (_animIndex + 1) % _cycleAnimNames.Count();
		return _animIndex;
	}
}
