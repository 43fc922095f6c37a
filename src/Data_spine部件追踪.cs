/*
 * Each frame, places this object on a named bone of the skeleton and mirrors it by the owning
 * unit's facing direction.
 */
using UnityEngine;

using Spine.Unity;
using Spine;

public class Data_spine部件追踪 : MonoBehaviour
{
    public SkeletonAnimation Data_Ske;
    public string 名字;
    public float 偏移x;
    public float 偏移y;
    public float 偏移旋转;
    void Start()
    {
        
    }

    void Update()
    {
        Bone 骨骼 = Data_Ske.Skeleton.FindBone(名字);

        // The skeleton's parent must carry Data_单位主属性.
        float 朝向 = Data_Ske.transform.parent.GetComponent<Data_单位主属性>().移动_当前方向;

        // Facing mirrors the bone X: WorldX 0.3 at facing -1 lands 0.3 to the left. 偏移x is not
        // mirrored.
        transform.position = new Vector3(Data_Ske.transform.parent.transform.position.x + 骨骼.WorldX * 朝向 + 偏移x, Data_Ske.transform.parent.transform.position.y + 骨骼.WorldY + 偏移y + Data_Ske.transform.parent.GetComponent<Data_单位主属性>().判断_高度);
        transform.rotation = Quaternion.Euler(0, 0, (骨骼.WorldRotationX * 朝向) + (偏移旋转 * 朝向));
    }
}
