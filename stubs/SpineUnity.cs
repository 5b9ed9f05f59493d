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

        // For the host's screen: the current animation's name per track (null for an empty track).
        public IEnumerable<string> CurrentAnimationNames =>
            AnimationState == null ? Enumerable.Empty<string>() : AnimationState.Tracks.Select(t => t?.Animation.Name);

        // For the host's screen: the slots that show something (an attachment and an alpha above 0).
        public IEnumerable<Slot> VisibleSlots =>
            Skeleton == null ? Enumerable.Empty<Slot>() : Skeleton.slots.Where(s => s.attachment != null && s.a > 0);

        // For tests: forget the shared skeleton data, so the next graphic reads it afresh.
        public static void ClearLoaded() => Loaded.Clear();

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
