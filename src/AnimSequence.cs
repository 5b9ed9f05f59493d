/*
 * Base class for sequences that queue Spine animations on a SkeletonGraphic. Subclasses implement
 * StartAnim and AddNextAnim, and GetAnimation finds an animation by name for them.
 */
using Spine;
using Spine.Unity;

public abstract class AnimSequence
{
	public virtual void SetupMix(SkeletonGraphic skeletonGraphic)
	{
	}

	public virtual void Reset()
	{
	}

	public abstract void StartAnim(SkeletonGraphic graphic);

	public abstract void AddNextAnim(SkeletonGraphic graphic);

	protected AnimSequence()
	{
	}

	public Animation GetAnimation(SkeletonGraphic graphic, string animName)
	{
		var anim = graphic.SkeletonData.FindAnimation(animName);

		// HACK always take magnifier_first
		if (anim != null)
		{
			var magnifierSlot = graphic.Skeleton.FindSlot("magnifier_first");
			var timeline = SpineUtils.GetTimeline<AttachmentTimeline>(anim, magnifierSlot);
			// The timeline is removed from the animation object itself, so the change stays for
			// every later use of that animation.
			if (timeline != null) anim.timelines.Remove(timeline);
		}

		return anim;
	}
}
