// Stand-in for the Spine runtime (namespace Spine): skeleton data read from Spine's JSON export (slots, default skin,
// animations with attachment and event timelines), the posed skeleton and the animation state that plays it.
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

        public override string ToString() => Name;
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

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }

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

    public abstract class Timeline
    {
        // Poses the skeleton at time, or adds to firedEvents what was keyed after lastTime up to time.
        public abstract void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents);
    }

    public class AttachmentTimeline : Timeline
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

        // Before the first key the slot keeps what it has.
        public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents)
        {
            if (frames.Length == 0 || time < frames[0]) return;
            int frame = Array.FindLastIndex(frames, t => t <= time);
            string name = AttachmentNames[frame];
            skeleton.slots[slotIndex].attachment = name == null ? null : skeleton.skin.GetAttachment(slotIndex, name);
        }
    }

    public class EventTimeline : Timeline
    {
        public readonly Event[] events;

        public EventTimeline(Event[] events)
        {
            this.events = events;
        }

        public override void Apply(Skeleton skeleton, float lastTime, float time, List<Event> firedEvents) =>
            firedEvents.AddRange(events.Where(e => e.time > lastTime && e.time <= time));
    }

    public class Animation
    {
        public readonly string name;
        public List<Timeline> timelines;

        public Animation(string name, List<Timeline> timelines, float duration)
        {
            this.name = name;
            this.timelines = timelines;
            Duration = duration;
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
    // attachments per slot, events, and animations with slot attachment keys and event keys.
    internal static class SkeletonJson
    {
        public static SkeletonData ReadSkeletonData(string json)
        {
            var data = new SkeletonData();
            using var doc = JsonDocument.Parse(json);
            JsonElement root = doc.RootElement, e;
            if (root.TryGetProperty("slots", out e))
                foreach (var slot in e.EnumerateArray())
                    data.slots.Add(new SlotData(data.slots.Count, slot.GetProperty("name").GetString(), Str(slot, "attachment")));

            data.defaultSkin = new Skin("default");
            if (root.TryGetProperty("skins", out e) && e.TryGetProperty("default", out e))
                foreach (var slot in e.EnumerateObject())
                    foreach (var attachment in slot.Value.EnumerateObject())
                        data.defaultSkin.AddAttachment(SlotIndex(data, slot.Name), new Attachment(attachment.Name));

            var events = new Dictionary<string, EventData>();
            if (root.TryGetProperty("events", out e))
                foreach (var ev in e.EnumerateObject()) events[ev.Name] = new EventData(ev.Name);

            if (root.TryGetProperty("animations", out e))
                foreach (var anim in e.EnumerateObject())
                {
                    var timelines = new List<Timeline>();
                    float duration = 0;
                    if (anim.Value.TryGetProperty("slots", out var slots))
                        foreach (var slot in slots.EnumerateObject())
                        {
                            if (!slot.Value.TryGetProperty("attachment", out var keys)) continue;
                            var timeline = new AttachmentTimeline(keys.GetArrayLength()) { slotIndex = SlotIndex(data, slot.Name) };
                            int i = 0;
                            foreach (var key in keys.EnumerateArray())
                            {
                                duration = Math.Max(duration, timeline.frames[i] = Time(key));
                                timeline.AttachmentNames[i++] = Str(key, "name");
                            }
                            timelines.Add(timeline);
                        }
                    if (anim.Value.TryGetProperty("events", out var eventKeys))
                    {
                        var keys = eventKeys.EnumerateArray()
                            .Select(key => new Event(Time(key), events[key.GetProperty("name").GetString()])).ToArray();
                        timelines.Add(new EventTimeline(keys));
                        duration = keys.Aggregate(duration, (d, ev) => Math.Max(d, ev.time));
                    }
                    data.animations.Add(new Animation(anim.Name, timelines, duration));
                }
            return data;
        }

        private static int SlotIndex(SkeletonData data, string name) =>
            data.slots.FindIndex(s => s.Name == name) is var i && i >= 0 ? i : throw new FormatException("unknown slot: " + name);

        private static string Str(JsonElement element, string property) =>
            element.TryGetProperty(property, out var value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;

        private static float Time(JsonElement key) => key.TryGetProperty("time", out var t) ? t.GetSingle() : 0f;
    }

    public class Skeleton
    {
        public readonly SkeletonData data;
        internal readonly List<Slot> slots;
        public Skin skin;

        // Slots start in the setup pose: their setup attachment from the default skin, opaque.
        public Skeleton(SkeletonData data)
        {
            this.data = data;
            skin = data.defaultSkin;
            slots = data.slots.Select(d => new Slot(d)
                { attachment = d.AttachmentName == null ? null : skin.GetAttachment(d.Index, d.AttachmentName) }).ToList();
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

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        private readonly List<Event> _firedEvents = new List<Event>();

        public event TrackEntryDelegate Start, Complete;
        public event TrackEntryEventDelegate Event;

        // The current entry of each track (null for an empty one).
        internal IReadOnlyList<TrackEntry> Tracks => _tracks;

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < _tracks.Count ? _tracks[trackIndex] : null;

        // Queues the animation after the track's last entry; a delay of 0 or less starts it when that entry ends (for a
        // looping one, at the end of its loop then playing), a positive delay that many seconds after that entry began.
        // On an empty track the entry becomes current at once.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            while (_tracks.Count <= trackIndex) _tracks.Add(null);
            var last = _tracks[trackIndex];
            if (last == null)
            {
                var entry = new TrackEntry(animation, loop, 0f);
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0)
            {
                float d = last.Animation.Duration;
                delay = d <= 0 ? 0 : last.loop ? d * (1 + (int)(last.trackTime / d)) : d;
            }
            return last.next = new TrackEntry(animation, loop, delay);
        }

        // Advances every track; an entry fires its events and completions, and hands over to the next queued entry when
        // that one's delay has passed, the time left over going to the new entry.
        public void Update(float delta)
        {
            for (int i = 0; i < _tracks.Count; i++)
            {
                var current = _tracks[i];
                if (current == null) continue;
                float time = current.trackTime + delta;
                while (current.next != null && time >= current.next.delay)
                {
                    var next = current.next;
                    Advance(current, next.delay);
                    time -= next.delay;
                    SetCurrent(i, next);
                    current = next;
                }
                Advance(current, time);
            }
        }

        // Sets the keyed attachments of each track's current animation on the skeleton.
        public void Apply(Skeleton skeleton)
        {
            foreach (var entry in _tracks)
            {
                if (entry == null) continue;
                float d = entry.Animation.Duration;
                float time = entry.loop && d > 0 ? entry.trackTime % d : Math.Min(entry.trackTime, d);
                foreach (var timeline in entry.Animation.timelines)
                    if (!(timeline is EventTimeline)) timeline.Apply(skeleton, time, time, null);
            }
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            _tracks[trackIndex] = entry;
            entry.delay = 0;
            entry.trackTime = 0;
            entry.lastTime = -1f;
            Start?.Invoke(entry);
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
                _firedEvents.Clear();
                foreach (var timeline in entry.Animation.timelines)
                    if (timeline is EventTimeline) timeline.Apply(null, from, Math.Min(time - start, d), _firedEvents);
                foreach (var e in _firedEvents) Event?.Invoke(entry, e);
                if (!(from < d && d <= time - start)) break;
                Complete?.Invoke(entry);
                if (!entry.loop || d <= 0) break;
                start += d;
                from = -1f;
            }
        }
    }
}
