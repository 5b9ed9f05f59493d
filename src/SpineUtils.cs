using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;

public static class SpineUtils
{
	/// <summary>
	/// The animation's first timeline of type T that keys the slot; null when none does or the slot
	/// is null.
	/// </summary>
	public static T GetTimeline<T>(Animation animation, Slot slot) where T : AttachmentTimeline
	{
		if (slot == null)
		{
			return null;
		}

		return animation.timelines.OfType<T>().FirstOrDefault(timeline => timeline.slotIndex == slot.data.Index);
	}

	/// <summary>
	/// The attachments of the graphic's current skin for the slot, in the order of the skeleton file.
	/// </summary>
	public static List<Attachment> GetAttachmentsForSlot(Slot slot, SkeletonGraphic graphic)
	{
		var attachments = new List<Attachment>();
		graphic.Skeleton.skin.FindAttachmentsForSlot(slot.data.Index, attachments);
		return attachments;
	}
}
