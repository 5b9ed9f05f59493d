/*
 * Queues animations on track 0 for this mood: idles until a count of three or four is reached,
 * then one action animation with its mouth set by the mood, after which the count restarts at
 * zero.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class MainScreenAnimSequence : MoodAnimSequence
{
	private int _idleCounter;

	public MainScreenAnimSequence(AnimMoodType moodType)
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
		// Random.Range(3, 5) gives 3 or 4. After the two idles StartAnim queues, the next call
		// adds a third idle, and the call after that adds the action only if it draws 3.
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
			// Angry and Happy have their own idles; every other mood uses the plain one.
			case AnimMoodType.Angry:
				return "Idle sad";
			case AnimMoodType.Happy:
				return "Idle normal";
			default:
				return "Idle plain";
		}
	}
}
