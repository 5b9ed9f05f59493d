/*
 * Cycles mood-based idle animations on track 0 and slips in an action animation with a mood-set
 * mouth after three or four idles in a row. StartAnim queues two entries, and each later
 * AddNextAnim call adds one.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class InventoryAnimSequence : MoodAnimSequence
{
	private int _idleCounter;

	public InventoryAnimSequence(AnimMoodType moodType)
		: base(moodType)
	{
	}

	public override void StartAnim(SkeletonGraphic graphic)
	{
		graphic.AnimationState.AddAnimation(0, GetAnimation(graphic, GetIdleAnimName()), false, 0f);
		_idleCounter++;
		AddNextAnim(graphic);
	}

	public override void AddNextAnim(SkeletonGraphic graphic)
	{
		// The bound is 3 or 4, re-rolled on every call because the int maximum of Random.Range is
		// exclusive.
		if (_idleCounter >= Random.Range(3, 5))
		{
			_idleCounter = 0;
			var anim = GetAnimation(graphic, GetActionAnimName());
			SetupMood(graphic, anim);
			graphic.AnimationState.AddAnimation(0, anim, false, 0f);
		}
		else
		{
			graphic.AnimationState.AddAnimation(0, GetAnimation(graphic, GetIdleAnimName()), false, 0f);
			_idleCounter++;
		}
	}

	public override void Reset()
	{
		_idleCounter = 0;
	}

	private string GetActionAnimName()
	{
		// Prism requires a lens upgrade and Muscle a mind level of 4 or higher, each then passing
		// a one-in-four roll; otherwise the result is Scratch.
		if (InventoryHelper.GetActiveUpgrade(InventorySlotType.LensSlot) != null && Random.Range(0, 4) == 0)
		{
			return "Prism";
		}

		if (MindLevelHelper.GetCurrentLevel().Number >= 4 && Random.Range(0, 4) == 0)
		{
			return "Muscle";
		}

		return "Scratch";
	}

	private string GetIdleAnimName()
	{
		switch (_moodType)
		{
			case AnimMoodType.Angry:
				return "Idle sad";
			case AnimMoodType.Happy:
				return "Idle normal";
			default:
				return "Idle plain";
		}
	}
}
