// Stand-in for the Spine runtime (namespace Spine): skeleton data read from Spine's JSON export (slots, default skin,
// animations with attachment timelines and events), the posed skeleton and the animation state that plays it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Spine
{
    public class Attachment
    {
        public Attachment(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class SlotData
    {
        public SlotData(int index, string name, string attachmentName)
        {
            Index = index;
            Name = name;
            AttachmentName = attachmentName;
        }

        public int Index { get; }

        public string Name { get; }

        public string AttachmentName { get; }
    }

    public class Slot
    {
        public readonly SlotData data;
        public float a = 1f;
        public Attachment attachment;

        public Slot(SlotData data)
        {
            this.data = data;
        }
    }

    public class Skin
    {
        private readonly Dictionary<int, List<Attachment>> _attachments = new Dictionary<int, List<Attachment>>();

        internal void AddAttachment(int slotIndex, Attachment attachment)
        {
            if (!_attachments.TryGetValue(slotIndex, out var list)) _attachments[slotIndex] = list = new List<Attachment>();
            list.Add(attachment);
        }

        // Null when the slot has no attachment of that name.
        public Attachment GetAttachment(int slotIndex, string name) =>
            _attachments.TryGetValue(slotIndex, out var list) ? list.FirstOrDefault(at => at.Name == name) : null;

        // Adds the slot's attachments to the list, in the order of the skeleton file.
        public void FindAttachmentsForSlot(int slotIndex, List<Attachment> attachments)
        {
            if (_attachments.TryGetValue(slotIndex, out var list)) attachments.AddRange(list);
        }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Event
    {
        public readonly EventData data;
        public readonly float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }
    }

    public class AttachmentTimeline
    {
        public int slotIndex;
        public float[] frames;

        public AttachmentTimeline(int frameCount)
        {
            frames = new float[frameCount];
            AttachmentNames = new string[frameCount];
        }

        public string[] AttachmentNames { get; set; }

        public int FrameCount => frames.Length;

        // Sets the attachment keyed last at or before time; before the first key the slot keeps what it has.
        internal void Apply(Skeleton skeleton, float time)
        {
            int frame = Array.FindLastIndex(frames, t => t <= time);
            if (frame >= 0) skeleton.slots[slotIndex].attachment = skeleton.skin.GetAttachment(slotIndex, AttachmentNames[frame]);
        }
    }

    public class Animation
    {
        public readonly string name;
        public readonly List<AttachmentTimeline> timelines;
        internal readonly Event[] events;

        // Lasts to its last key.
        public Animation(string name, List<AttachmentTimeline> timelines, Event[] events)
        {
            this.name = name;
            this.timelines = timelines;
            this.events = events;
            Duration = timelines.SelectMany(t => t.frames).Concat(events.Select(e => e.time)).DefaultIfEmpty().Max();
        }

        public string Name => name;

        public float Duration { get; }
    }

    public class SkeletonData
    {
        internal readonly List<SlotData> slots = new List<SlotData>();
        internal readonly List<Animation> animations = new List<Animation>();
        internal Skin defaultSkin;

        // Null for an unknown name.
        public Animation FindAnimation(string animationName) => animations.FirstOrDefault(a => a.name == animationName);
    }

    // Reads the part of Spine's JSON export the game uses: slots with their setup attachment, the default skin's
    // attachments per slot, events, and animations with slot attachment keys and event keys, each key with its time.
    internal static class SkeletonJson
    {
        public static SkeletonData ReadSkeletonData(string json)
        {
            var data = new SkeletonData { defaultSkin = new Skin() };
            using var doc = JsonDocument.Parse(json);
            JsonElement root = doc.RootElement;
            foreach (var slot in root.GetProperty("slots").EnumerateArray())
                data.slots.Add(new SlotData(data.slots.Count, Name(slot), slot.TryGetProperty("attachment", out var setup) ? setup.GetString() : null));

            foreach (var slot in root.GetProperty("skins").GetProperty("default").EnumerateObject())
                foreach (var attachment in slot.Value.EnumerateObject())
                    data.defaultSkin.AddAttachment(SlotIndex(data, slot.Name), new Attachment(attachment.Name));

            var events = root.GetProperty("events").EnumerateObject().ToDictionary(ev => ev.Name, ev => new EventData(ev.Name));

            foreach (var anim in root.GetProperty("animations").EnumerateObject())
            {
                var timelines = new List<AttachmentTimeline>();
                foreach (var slot in anim.Value.GetProperty("slots").EnumerateObject())
                {
                    var keys = slot.Value.GetProperty("attachment");
                    var timeline = new AttachmentTimeline(keys.GetArrayLength()) { slotIndex = SlotIndex(data, slot.Name) };
                    int i = 0;
                    foreach (var key in keys.EnumerateArray())
                    {
                        timeline.frames[i] = Time(key);
                        timeline.AttachmentNames[i++] = Name(key);
                    }
                    timelines.Add(timeline);
                }
                var eventKeys = anim.Value.TryGetProperty("events", out var keyList)
                    ? keyList.EnumerateArray().Select(key => new Event(Time(key), events[Name(key)])).ToArray() : new Event[0];
                data.animations.Add(new Animation(anim.Name, timelines, eventKeys));
            }
            return data;
        }

        private static int SlotIndex(SkeletonData data, string name) => data.slots.FindIndex(s => s.Name == name);

        private static string Name(JsonElement element) => element.GetProperty("name").GetString();

        private static float Time(JsonElement key) => key.GetProperty("time").GetSingle();
    }

    public class Skeleton
    {
        internal readonly List<Slot> slots;
        public Skin skin;

        // Slots start in the setup pose: their setup attachment from the default skin, opaque.
        public Skeleton(SkeletonData data)
        {
            skin = data.defaultSkin;
            slots = data.slots.Select(d => new Slot(d) { attachment = skin.GetAttachment(d.Index, d.AttachmentName) }).ToList();
        }

        // Null for an unknown name.
        public Slot FindSlot(string slotName) => slots.FirstOrDefault(s => s.data.Name == slotName);
    }

    public class TrackEntry
    {
        internal TrackEntry next;
        internal bool loop;
        internal float delay, lastTime = -1f, trackTime;

        internal TrackEntry(Animation animation, bool loop, float delay)
        {
            Animation = animation;
            this.loop = loop;
            this.delay = delay;
        }

        public Animation Animation { get; }

        // Seconds since the entry became current. Setting it skips the events keyed before the new time.
        public float TrackTime
        {
            get => trackTime;
            set => trackTime = lastTime = value;
        }
    }

    // One track, index 0: the only one the game plays on.
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private TrackEntry _current;

        public event TrackEntryDelegate Start, Complete;
        public event TrackEntryEventDelegate Event;

        // Null before the first animation.
        public TrackEntry GetCurrent(int trackIndex) => _current;

        // Queues the animation after the track's last entry; a delay of 0 or less starts it when that entry ends (for a
        // looping one, at the end of its loop then playing), a positive delay that many seconds after that entry began.
        // On an empty track the entry becomes current at once.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (_current == null) return SetCurrent(new TrackEntry(animation, loop, 0f));
            var last = _current;
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float d = last.Animation.Duration;
                delay = d <= 0 ? 0 : last.loop ? d * (1 + (int)(last.trackTime / d)) : d;
            }
            return last.next = new TrackEntry(animation, loop, delay);
        }

        // Advances the track; an entry fires its events and completions, and hands over to the next queued entry when
        // that one's delay has passed, the time left over going to the new entry.
        public void Update(float delta)
        {
            if (_current == null) return;
            float time = _current.trackTime + delta;
            while (_current.next != null && time >= _current.next.delay)
            {
                var next = _current.next;
                Advance(_current, next.delay);
                time -= next.delay;
                SetCurrent(next);
            }
            Advance(_current, time);
        }

        // Sets the keyed attachments of the current animation on the skeleton.
        public void Apply(Skeleton skeleton)
        {
            if (_current == null) return;
            float d = _current.Animation.Duration;
            float time = _current.loop && d > 0 ? _current.trackTime % d : Math.Min(_current.trackTime, d);
            foreach (var timeline in _current.Animation.timelines) timeline.Apply(skeleton, time);
        }

        private TrackEntry SetCurrent(TrackEntry entry)
        {
            _current = entry;
            entry.delay = 0;
            entry.trackTime = 0;
            entry.lastTime = -1f;
            Start?.Invoke(entry);
            return entry;
        }

        // Moves the entry to the track time, firing the events keyed on the way and Complete at each end of the
        // animation passed (once without loop).
        private void Advance(TrackEntry entry, float time)
        {
            float d = entry.Animation.Duration;
            float start = entry.loop && d > 0 && entry.lastTime > 0 ? (float)Math.Floor(entry.lastTime / d) * d : 0f;
            float from = entry.lastTime - start;
            entry.trackTime = entry.lastTime = time;
            while (true)
            {
                float to = Math.Min(time - start, d);
                foreach (var e in entry.Animation.events.Where(e => e.time > from && e.time <= to)) Event?.Invoke(entry, e);
                if (!(from < d && d <= time - start)) break;
                Complete?.Invoke(entry);
                if (!entry.loop || d <= 0) break;
                start += d;
                from = -1f;
            }
        }
    }
}
