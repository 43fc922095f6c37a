// Stand-in for spine-unity's SkeletonAnimation (namespace Spine.Unity): a component whose AnimationState
// advances in its own Update by Time.deltaTime × AnimationState.TimeScale. Its skeleton data comes from the
// placeholder file Art/Spine/<skeletonDataAsset>.json (see Spine.cs), read on first use and cached per file.
using System.IO;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string skeletonDataAsset;
        AnimationState state;
        Skeleton skeleton;

        SkeletonData Data => SkeletonData.Load(Path.Combine(Engine.ArtPath, "Spine", skeletonDataAsset + ".json"));
        public AnimationState AnimationState => state ??= new AnimationState(() => Data);
        public Skeleton Skeleton => skeleton ??= new Skeleton(Data);

        void Update() => state?.Update(Time.deltaTime);
    }
}
