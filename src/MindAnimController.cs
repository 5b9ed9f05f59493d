/*
 * Drives a SkeletonGraphic's animations and upgrade slot visibility. Start hooks the Spine
 * animation state, and each completed entry asks the current AnimSequence to queue another, so the
 * track keeps running. Visibility is rebuilt when MindLevel is set or the inventory update message
 * fires: the level's upgrade slot entries are sorted into a map of visible slots with attachment
 * names and a set of hidden slots, and both are then applied. Start and event callbacks also play
 * sounds unless SoundEnabled is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;

public class MindAnimController : MonoBehaviour
{
	private SkeletonGraphic _graphic;
	private AnimSequence    _animSequence;
	private MindLevel       _mindLevel;
	/// <summary>
	/// Counts Scratch events so that the two scratching sounds alternate.
	/// </summary>
	private int             _scratchSoundIndex;
	private bool            _soundEnabled = true;

	public AnimSequence AnimSequence
	{
		get { return _animSequence; }
		// Setting a sequence starts it at once if Start has already run; before that, Start starts
		// it. Entries are queued behind any already on the track, which are not cleared.
		set
		{
			_animSequence = value;
			StartAnim();
		}
	}

	public MindLevel MindLevel
	{
		get { return _mindLevel; }
		// The value must not be null, because its Number is logged before the update.
		set
		{
			_mindLevel = value;
			Debug.Log("[MindAnimController] MindLevel number: " + _mindLevel.Number);
			UpdateUpgradeVisibility();
		}
	}

	public bool SoundEnabled
	{
		get { return _soundEnabled; }
		set { _soundEnabled = value; }
	}

	private void Start()
	{
		_graphic = GetComponent<SkeletonGraphic>();
		// Each completed entry queues one more, so the queue stays one entry ahead of the one
		// playing.
		_graphic.AnimationState.Complete += entry => OnAnimCompleted(entry);
		_graphic.AnimationState.Event += OnEvent;
		_graphic.AnimationState.Start += OnAnimStarted;

		// HACK fix wrong animation
		GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 0f, 0f);

		UpdateUpgradeVisibility();

		// Runs here because the AnimSequence setter's call returned early while _graphic was null.
		StartAnim();

		Messenger.AddListener("InventoryUpdated", UpdateUpgradeVisibility);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("InventoryUpdated", UpdateUpgradeVisibility);
	}

	private void StartAnim()
	{
		if (_graphic != null && _animSequence != null)
		{
			Debug.Log("[MindAnimController] start anim: " + _animSequence);
			_animSequence.SetupMix(_graphic);
			_animSequence.StartAnim(_graphic);
		}
	}

	private void OnAnimCompleted(TrackEntry entry)
	{
		_animSequence.AddNextAnim(_graphic);
	}

	public void UpdateUpgradeVisibility()
	{
		// Does nothing until Start has found the graphic and MindLevel has been set.
		if (_graphic == null || _mindLevel == null)
			return;

		var activeUpgradeTypes = new List<UpgradeType>();
		foreach (var upgrade in InventoryHelper.GetActiveUpgrades())
		{
			activeUpgradeTypes.Add(upgrade.Type);
		}

		// collect all slot attachment names to show
		var visibleSlotAttachmentNames = new Dictionary<string, string>();
		var hiddenSlotNames = new HashSet<string>();
		var upgradeAnimSlots = UpgradeAnimSlotContainer.GetUpgradeAnimSlots(_mindLevel);
		// Entries are handled in list order, and an earlier entry for a slot decides how later
		// entries for that slot are treated.
		foreach (var animSlot in upgradeAnimSlots)
		{
			// Which of the three names are set picks the handler: none, attachment only,
			// attachment with default, or all three. Any other mix, such as a compound without a
			// default, is only logged.
			if (string.IsNullOrEmpty(animSlot.AttachmentName) &&
			    string.IsNullOrEmpty(animSlot.CompoundAttachmentName) &&
			    string.IsNullOrEmpty(animSlot.DefaultAttachmentName))
			{
				PrepareSimpleAttachmentSlot(activeUpgradeTypes, animSlot, visibleSlotAttachmentNames, hiddenSlotNames);
			}
			else if (!string.IsNullOrEmpty(animSlot.AttachmentName) &&
			         string.IsNullOrEmpty(animSlot.CompoundAttachmentName) &&
			         string.IsNullOrEmpty(animSlot.DefaultAttachmentName))
			{
				PrepareAttachmentSlotWithoutDefault(activeUpgradeTypes, animSlot, visibleSlotAttachmentNames, hiddenSlotNames);
			}
			else if (!string.IsNullOrEmpty(animSlot.AttachmentName) &&
			         string.IsNullOrEmpty(animSlot.CompoundAttachmentName) &&
			         !string.IsNullOrEmpty(animSlot.DefaultAttachmentName))
			{
				PrepareAttachmentSlotWithDefault(activeUpgradeTypes, animSlot, visibleSlotAttachmentNames);
			}
			else if (!string.IsNullOrEmpty(animSlot.AttachmentName) &&
			         !string.IsNullOrEmpty(animSlot.CompoundAttachmentName) &&
			         !string.IsNullOrEmpty(animSlot.DefaultAttachmentName))
			{
				PrepareAttachmentSlotWithCompound(activeUpgradeTypes, animSlot, visibleSlotAttachmentNames);
			}
			else
			{
				Debug.LogError("[MindAnimController] unprocessed case for slot: " + animSlot.UpgradeType
				               + "; " + string.IsNullOrEmpty(animSlot.AttachmentName)
				               + "; " + string.IsNullOrEmpty(animSlot.CompoundAttachmentName)
				               + "; " + string.IsNullOrEmpty(animSlot.DefaultAttachmentName));
			}
		}

		// set attachments for visible slots
		foreach (var slotName in visibleSlotAttachmentNames.Keys)
		{
			// Visible slots are applied first, so a slot that also ended up hidden finishes with
			// zero alpha.
			SetupVisibleSlot(slotName, visibleSlotAttachmentNames);
		}
		// hide other slots
		foreach (var slotName in hiddenSlotNames)
		{
			SetupHiddenSlot(visibleSlotAttachmentNames, slotName);
		}
	}

	private void PrepareSimpleAttachmentSlot(List<UpgradeType> activeUpgradeTypes, UpgradeAnimSlot animSlot,
	                                         Dictionary<string, string> visibleSlotAttachmentNames,
	                                         HashSet<string> hiddenSlotNames)
	{
		if (activeUpgradeTypes.Contains(animSlot.UpgradeType))
		{
			// Dictionary.Add throws if an earlier entry already mapped this slot. A null name
			// makes SetupVisibleSlot use the slot's first attachment.
			visibleSlotAttachmentNames.Add(animSlot.SlotName, null);
		}
		else
		{
			hiddenSlotNames.Add(animSlot.SlotName);
		}
	}

	/// <summary>
	/// An active upgrade replaces the slot's default with its own attachment, but logs a conflict
	/// if another upgrade already set a different name. An inactive upgrade adds its default only
	/// to an unmapped slot, so it never displaces an active attachment. This handler never hides a
	/// slot.
	/// </summary>
	private void PrepareAttachmentSlotWithDefault(List<UpgradeType> activeUpgradeTypes, UpgradeAnimSlot animSlot,
	                                               Dictionary<string, string> visibleSlotAttachmentNames)
	{
		if (activeUpgradeTypes.Contains(animSlot.UpgradeType))
		{
			if (visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName) &&
			    !visibleSlotAttachmentNames[animSlot.SlotName].Equals(animSlot.DefaultAttachmentName))
			{
				Debug.LogError("[MindAnimController] conflicting upgrade slot with default: " + animSlot.UpgradeType);
			}
			else
			{
				visibleSlotAttachmentNames[animSlot.SlotName] = animSlot.AttachmentName;
			}
		}
		else if (!visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName))
		{
			visibleSlotAttachmentNames.Add(animSlot.SlotName, animSlot.DefaultAttachmentName);
		}
	}

	private void PrepareAttachmentSlotWithoutDefault(List<UpgradeType> activeUpgradeTypes, UpgradeAnimSlot animSlot,
	                                                 Dictionary<string, string> visibleSlotAttachmentNames,
	                                                 HashSet<string> hiddenSlotNames)
	{
		// An active upgrade claims the slot only if nothing has mapped it yet, and removes it from
		// the hidden set an earlier inactive entry may have filled. An inactive upgrade hides the
		// slot only while nothing has made it visible.
		if (activeUpgradeTypes.Contains(animSlot.UpgradeType))
		{
			if (visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName))
			{
				Debug.LogError("[MindAnimController] conflicting upgrade slot: " + animSlot.UpgradeType);
			}
			else
			{
				visibleSlotAttachmentNames.Add(animSlot.SlotName, animSlot.AttachmentName);
				if (hiddenSlotNames.Contains(animSlot.SlotName)) hiddenSlotNames.Remove(animSlot.SlotName);
			}
		}
		else if (!visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName))
		{
			hiddenSlotNames.Add(animSlot.SlotName);
		}
	}

	/// <summary>
	/// Upgrades that share a slot and a compound name show the compound when at least two of them
	/// are active. Example: A and B share slot S with compound C. If both are active, A finds B
	/// active and maps S to C, and B then sees C and leaves it. If only A is active, S gets A's
	/// attachment and B adds no default.
	/// </summary>
	private void PrepareAttachmentSlotWithCompound(List<UpgradeType> activeUpgradeTypes, UpgradeAnimSlot animSlot,
	                                              Dictionary<string, string> visibleSlotAttachmentNames)
	{
		if (activeUpgradeTypes.Contains(animSlot.UpgradeType))
		{
			// Any name other than the compound or the default means another upgrade owns the slot.
			if (visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName) &&
			    !visibleSlotAttachmentNames[animSlot.SlotName].Equals(animSlot.CompoundAttachmentName) &&
			    !visibleSlotAttachmentNames[animSlot.SlotName].Equals(animSlot.DefaultAttachmentName))
			{
				Debug.LogError("[MindAnimController] conflicting upgrade slot with compound: " + animSlot.UpgradeType);
			}
			else if (!visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName) ||
			         visibleSlotAttachmentNames[animSlot.SlotName].Equals(animSlot.DefaultAttachmentName))
			{
				bool compoundApplied = false;
				var upgradeAnimSlots = UpgradeAnimSlotContainer.GetUpgradeAnimSlots(_mindLevel);
				foreach (var slot in upgradeAnimSlots)
				{
					if (string.IsNullOrEmpty(slot.CompoundAttachmentName)) continue;
					// Reference comparison skips this entry, so only other upgrades count toward
					// the compound.
					if (slot==animSlot) continue;
					if (!slot.SlotName.Equals(animSlot.SlotName)) continue;
					if (!slot.CompoundAttachmentName.Equals(animSlot.CompoundAttachmentName)) continue;
					if (!activeUpgradeTypes.Contains(slot.UpgradeType)) continue;
					visibleSlotAttachmentNames[animSlot.SlotName] = animSlot.CompoundAttachmentName;
					compoundApplied = true;
				}

				if (!compoundApplied)
				{
					visibleSlotAttachmentNames[animSlot.SlotName] = animSlot.AttachmentName;
				}
			}
		}
		else if (!visibleSlotAttachmentNames.ContainsKey(animSlot.SlotName))
		{
			visibleSlotAttachmentNames.Add(animSlot.SlotName, animSlot.DefaultAttachmentName);
		}
	}

	private void SetupVisibleSlot(string slotName, Dictionary<string, string> visibleSlotAttachmentNames)
	{
		Slot slot = _graphic.Skeleton.FindSlot(slotName);
		if (slot != null)
		{
			// Alpha 1 undoes a hide from an earlier update.
			slot.a = 1f;
			// A null or empty name takes the first attachment that
			// SpineUtils.GetAttachmentsForSlot returns; otherwise the name is looked up in the
			// current skin at this slot's index.
			if (string.IsNullOrEmpty(visibleSlotAttachmentNames[slotName]))
			{
				slot.attachment = SpineUtils.GetAttachmentsForSlot(slot, _graphic)[0];
			}
			else
			{
				slot.attachment = _graphic.Skeleton.skin.GetAttachment(slot.data.Index, visibleSlotAttachmentNames[slotName]);
			}
		}
	}

	private void SetupHiddenSlot(Dictionary<string, string> visibleSlotAttachmentNames, string slotName)
	{
		// This only logs; the slot is still hidden, and only its alpha changes.
		if (visibleSlotAttachmentNames.ContainsKey(slotName))
			Debug.LogError("[MindAnimController] visible and hidden slot: " + slotName);
		Slot slot = _graphic.Skeleton.FindSlot(slotName);
		if (slot != null)
		{
			slot.a = 0f;
		}
	}

	private void OnAnimStarted(TrackEntry trackEntry)
	{
		// The flag is read only when an entry starts, so a sound already waiting still plays after
		// sound is turned off.
		if (!_soundEnabled) return;
		// Each listed idle or action animation plays one of two breath sounds after one second,
		// each equally likely because the int range excludes 2; Happy instead plays the jump sound
		// after 2.2 seconds.
		switch (trackEntry.Animation.name)
		{
			case "Idle normal":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Idle sad":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Idle plain":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Scratch":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Muscle":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Prism":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Shrug":
				StartCoroutine(PlayDelayedSound(UnityEngine.Random.Range(0, 2) == 1 ? "sound_breath1" : "sound_breath2", 1f));
				break;
			case "Happy":
				StartCoroutine(PlayDelayedSound("sound_jump", 2.2f));
				break;
		}
	}

	private IEnumerator<WaitForSeconds> PlayDelayedSound(string soundName, float delay)
	{
		yield return new WaitForSeconds(delay);
		SoundPlayer.Instance.PlaySound(soundName, 0.1f);
	}

	private void OnEvent(TrackEntry trackEntry, Spine.Event e)
	{
		if (!_soundEnabled) return;
		switch (e.data.Name)
		{
			case "Scratch":
				// Even counts play the first scratching sound and odd counts the second, so
				// consecutive Scratch events alternate.
				SoundPlayer.Instance.PlaySound(_scratchSoundIndex % 2 == 0 ? "sound_scratching1" : "sound_scratching2", 0.05f);
				_scratchSoundIndex++;
				break;
			case "Stomp":
				SoundPlayer.Instance.PlaySound("sound_stomping1", 0.2f);
				break;
			case "Jump":
				SoundPlayer.Instance.PlaySound("sound_jump", 0.5f);
				break;
		}
	}
}
