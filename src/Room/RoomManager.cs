/*
 * Two plain data holders. One pairs an object due for destruction with its lookup key. The other
 * groups a center object, its surrounding walls, a distance and a vector used for room preview.
 */
using UnityEngine;
using Common;
using ClientData;
using Modules.UI;
using JallaRa.Network.Utility;

namespace Room
{
    public class ShouldDestroyCopyInfo
    {
        public GameObject obj; //需要销毁的副本
        public string keyValue;//sceneLoaderPath+/+locationName
    }
    public class RoomPreviewInfo
    {
        public GameObject centerObj; //场景需要调整透明度的中心物体
        public GameObject[] wallObjs; //其它墙面 
        public float distence;
        public Vector3 roomVector;
    }
}
