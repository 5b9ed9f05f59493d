/*
 * Keeps track 0 queued with mood-chosen idles and, every three or four idles, one action animation
 * whose mouth follows the mood; _idleCounter counts idles since the last action.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class GameAnimSequence : MoodAnimSequence
{
	private int _idleCounter;

	public GameAnimSequence(AnimMoodType moodType)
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
		// Int Random.Range excludes its maximum, so the threshold is 3 or 4, drawn anew on each
		// call; with the counter at 3, an action comes only if 3 is drawn.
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

	public void Reset()
	{
		_idleCounter = 0;
	}

	private string GetActionAnimName()
	{
		// Each check is a one-in-four roll; Scratch is the fallback.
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
