using System;
using UnityEngine;

/// <summary>
/// Holds the buildings placed on the wedding venue map.
/// </summary>
public class ChurchMapData : MonoBehaviour
{
    public enum BuildingType
    {
        Wedding,  //婚礼
        LoveTree, //爱情树
        Ring, //纪念戒指
        Task, //任务
        Diary,  //纪念日志
    }

    /// <summary>
    /// Serializable so Building lists can be edited in the Unity inspector.
    /// </summary>
    [Serializable]
    public class Building
    {
        public BuildingType Type;  //类型
        public UIAnimation.Actions.ActionRunner Obj;   //建筑物对象
        public BoxCollider Collider;  //碰撞器
    }
}
