// Stand-in for the Spine runtime's Unity part (namespace Spine.Unity): SkeletonGraphic, the UI component that reads a
// skeleton from Resources and plays its animation state every frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        // Skeleton data by resource, read once and shared by every graphic of that resource, as Unity shares the asset.
        private static readonly Dictionary<string, SkeletonData> Loaded = new Dictionary<string, SkeletonData>();

        // The skeleton's resource path, without extension (set on the prefab).
        public string skeletonDataResource;

        public SkeletonData SkeletonData { get; private set; }

        public Skeleton Skeleton { get; private set; }

        public AnimationState AnimationState { get; private set; }

        // For the host's screen: the current animation's name (none before the first).
        public IEnumerable<string> CurrentAnimationNames =>
            AnimationState?.GetCurrent(0) is TrackEntry t ? new[] { t.Animation.Name } : Enumerable.Empty<string>();

        // For the host's screen: the slots that show something (an attachment and an alpha above 0).
        public IEnumerable<Slot> VisibleSlots =>
            Skeleton == null ? Enumerable.Empty<Slot>() : Skeleton.slots.Where(s => s.attachment != null && s.a > 0);

        private void Awake()
        {
            if (!Loaded.TryGetValue(skeletonDataResource, out var data))
                Loaded[skeletonDataResource] = data = SkeletonJson.ReadSkeletonData(Resources.Load<TextAsset>(skeletonDataResource).text);
            SkeletonData = data;
            Skeleton = new Skeleton(data);
            AnimationState = new AnimationState();
        }

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
            AnimationState.Apply(Skeleton);
        }
    }
}
