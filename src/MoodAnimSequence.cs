/*
 * Gives animation sequences a fixed mood that controls the mouth attachments an animation shows.
 * SetupMood replaces the animation's attachment timeline for the mouth slot with a
 * MoodAttachmentTimeline the first time it is called. Later calls only change the mood, so the
 * replacement stays on the animation for every sequence that uses it.
 */
using System;
using Spine;
using Spine.Unity;

public abstract class MoodAnimSequence : AnimSequence
{
	protected readonly AnimMoodType _moodType;

	public MoodAnimSequence(AnimMoodType moodType)
	{
		_moodType = moodType;
	}

	protected void SetupMood(SkeletonGraphic graphic, Animation anim)
	{
		var mouthSlot = graphic.Skeleton.FindSlot("Mouth  (H)");
		var attachmentTimeline = SpineUtils.GetTimeline<AttachmentTimeline>(anim, mouthSlot);
		if (!(attachmentTimeline is MoodAttachmentTimeline))
		{
			var moodTimeline = new MoodAttachmentTimeline(attachmentTimeline);
			moodTimeline.SetMood(_moodType);
			// Inserting at the old index keeps the order of the animation's other timelines.
			int index = anim.timelines.IndexOf(attachmentTimeline);
			anim.timelines.RemoveAt(index);
			anim.timelines.Insert(index, moodTimeline);
		}
		else
		{
			((MoodAttachmentTimeline)attachmentTimeline).SetMood(_moodType);
		}
	}

	/// <summary>
	/// Shares the original frames array, keeps its own copy of the original names, and builds
	/// same-length arrays that name one fixed mouth attachment for every key. SetMood then points
	/// AttachmentNames at one of these arrays, and Happy restores the copied originals.
	/// </summary>
	private class MoodAttachmentTimeline : AttachmentTimeline
	{
		private readonly string[] _angryAttachmentNames;
		private readonly string[] _initialAttachmentNames;
		private readonly string[] _neutralAttachmentNames;

		public MoodAttachmentTimeline(AttachmentTimeline attachmentTimeline) : base(attachmentTimeline.FrameCount)
		{
			slotIndex = attachmentTimeline.slotIndex;
			frames = attachmentTimeline.frames;
			AttachmentNames = attachmentTimeline.AttachmentNames;
			_initialAttachmentNames = new string[attachmentTimeline.AttachmentNames.Length];
			Array.Copy(attachmentTimeline.AttachmentNames, _initialAttachmentNames, _initialAttachmentNames.Length);
			_angryAttachmentNames = new string[_initialAttachmentNames.Length];
			_neutralAttachmentNames = new string[_initialAttachmentNames.Length];
			for (var i = 0; i < _initialAttachmentNames.Length; i++)
			{
				_angryAttachmentNames[i] = "Mouth (A)";
				_neutralAttachmentNames[i] = "Mouth (P)";
			}
		}

		public void SetMood(AnimMoodType moodType)
		{
			switch (moodType)
			{
				case AnimMoodType.Angry:
					AttachmentNames = _angryAttachmentNames;
					break;
				case AnimMoodType.Neutral:
					AttachmentNames = _neutralAttachmentNames;
					break;
				case AnimMoodType.Happy:
					AttachmentNames = _initialAttachmentNames;
					break;
				default:
					// Any mood other than the three handled here throws.
					throw new ArgumentOutOfRangeException("moodType", moodType, null);
			}
		}
	}
}
