/*
 * Controls which parts of a five-room interior are active: rooms 0 to 4 each have a roomMesh set,
 * extra objects, hideRoom, hideMesh and per-wall rayHide groups, plus shared men, menkuang, chuang
 * and global groups. ShowRoom and ShowRoomAll switch these groups together, for one room or for
 * all rooms at once (roomId 255). UnlockMen, ShowTop and HideRayObj toggle smaller parts
 * afterwards. Floors and walls loaded at runtime are kept in loadFloor and loadWall, which
 * InitLoadData must create first. When a loaded model is set, the default object it replaces is
 * hidden and the new one takes over its layer, parent and position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Node
{
    public class CourtyardInternalScene : MonoBehaviour
    {
        #region ===============界面显示相关===============
        [Header("[lockMen]")]
        [SerializeField] private GameObject[] men0 = null;
        /// <summary>
        /// men1 to men4 each pair with one menkuang entry and two navMeshObstacles: group k uses
        /// obstacles k-1 and k+3, so men3 uses entries 2 and 6.
        /// </summary>
        [SerializeField] private GameObject[] men1 = null;
        [SerializeField] private GameObject[] men2 = null;
        [SerializeField] private GameObject[] men3 = null;
        [SerializeField] private GameObject[] men4 = null;
        /// <summary>
        /// Needs at least eight entries. Each obstacle's carving is switched together with its men
        /// group, so the NavMesh is only cut while that group is shown.
        /// </summary>
        [SerializeField] private NavMeshObstacle[] navMeshObstacles = null;

        [Header("[menchuang]")]
        [SerializeField] private GameObject[] menkuang = null;
        /// <summary>
        /// chuang0 to chuang4 are each active only for their own room or for the all-rooms view.
        /// </summary>
        [SerializeField] private GameObject[] chuang0 = null;
        [SerializeField] private GameObject[] chuang1 = null;
        [SerializeField] private GameObject[] chuang2 = null;
        [SerializeField] private GameObject[] chuang3 = null;
        [SerializeField] private GameObject[] chuang4 = null;

        [Header("[Keting]")]
        [SerializeField] private MeshRenderer[] roomMesh0 = null;
        /// <summary>
        /// Deactivated whenever a single room is shown and activated for the all-rooms view,
        /// whatever room is picked.
        /// </summary>
        [SerializeField] private MeshRenderer[] hideMesh0 = null;
        /// <summary>
        /// rayHideObj0_0 to rayHideObj0_3 are switched by HideRayObj together with wall slots 0 to
        /// 3 of room 0.
        /// </summary>
        [SerializeField] private GameObject[] rayHideObj0_0 = null;
        [SerializeField] private GameObject[] rayHideObj0_1 = null;
        [SerializeField] private GameObject[] rayHideObj0_2 = null;
        [SerializeField] private GameObject[] rayHideObj0_3 = null;
        /// <summary>
        /// Active only while room 0 or all rooms are shown.
        /// </summary>
        [SerializeField] private GameObject[] hideRoom0 = null;

        [Header("[chufang]")]
        [SerializeField] private MeshRenderer[] roomMesh1 = null;
        [SerializeField] private MeshRenderer[] hideMesh1 = null;
        [SerializeField] private GameObject[] rayHideObj1_0 = null;
        [SerializeField] private GameObject[] rayHideObj1_1 = null;
        [SerializeField] private GameObject[] rayHideObj1_2 = null;
        [SerializeField] private GameObject[] rayHideObj1_3 = null;
        [SerializeField] private GameObject[] hideRoom1 = null;
        [Header("[yushi]")]
        [SerializeField] private MeshRenderer[] roomMesh2 = null;
        [SerializeField] private MeshRenderer[] hideMesh2 = null;
        [SerializeField] private GameObject[] rayHideObj2_0 = null;
        [SerializeField] private GameObject[] rayHideObj2_1 = null;
        [SerializeField] private GameObject[] rayHideObj2_2 = null;
        [SerializeField] private GameObject[] rayHideObj2_3 = null;
        [SerializeField] private GameObject[] hideRoom2 = null;
        [Header("[woshi]")]
        [SerializeField] private MeshRenderer[] roomMesh3 = null;
        [SerializeField] private MeshRenderer[] hideMesh3 = null;
        [SerializeField] private GameObject[] rayHideObj3_0 = null;
        [SerializeField] private GameObject[] rayHideObj3_1 = null;
        [SerializeField] private GameObject[] rayHideObj3_2 = null;
        [SerializeField] private GameObject[] rayHideObj3_3 = null;
        [SerializeField] private GameObject[] hideRoom3 = null;
        [Header("[baobao]")]
        [SerializeField] private MeshRenderer[] roomMesh4 = null;
        [SerializeField] private MeshRenderer[] hideMesh4 = null;
        [SerializeField] private GameObject[] rayHideObj4_0 = null;
        [SerializeField] private GameObject[] rayHideObj4_1 = null;
        [SerializeField] private GameObject[] rayHideObj4_2 = null;
        [SerializeField] private GameObject[] rayHideObj4_3 = null;
        [SerializeField] private GameObject[] hideRoom4 = null;
        [Header("[GlobalHide]")]
        [SerializeField] private GameObject[] global = null;

        /// <summary>
        /// One slot per room, indexed by roomId. A null slot means the default floor in roomMesh[0]
        /// is in use.
        /// </summary>
        private MeshRenderer[] loadFloor;
        /// <summary>
        /// Keys 0 to 4, each a list of four wall slots. Slot k replaces roomMesh index k+1, and
        /// null means the default wall is in use.
        /// </summary>
        private Dictionary<byte, List<MeshRenderer>> loadWall;
        /// <summary>
        /// Must run before GetFloorName, GetWallObj, HideRayObj, SetFloorModel or SetWallModel,
        /// which all read these collections. Calling it again throws away any loaded models it
        /// held.
        /// </summary>
        public void InitLoadData()
        {
            loadFloor = new MeshRenderer[5];
            loadWall = new Dictionary<byte, List<MeshRenderer>>();
            for (byte i = 0; i < 5; i++)
            {
                List<MeshRenderer> l = new List<MeshRenderer>();
                for (byte j = 0; j < 4; j++)
                {
                    l.Add(null);
                }
                loadWall.Add(i, l);
            }
        }

        /// <summary>
        /// Prefers the loaded floor's name and falls back to the default floor for that room.
        /// </summary>
        public string GetFloorName(byte roomId)
        {
            if (loadFloor[roomId] != null)
            {
                return loadFloor[roomId].gameObject.name;
            }
            return GetFloorObj(roomId).name;
        }

        /// <summary>
        /// 获取地板
        /// </summary>
        /// <param name="roomId"></param>
        /// <returns></returns>
        public GameObject GetFloorObj(byte roomId)
        {
            // A roomId above 4 matches no case and returns null. This returns the default floor
            // even after a loaded floor replaced it, which SetFloorModel needs.
            GameObject obj = null;
            switch (roomId)
            {
                case 0:
                    obj = roomMesh0[0].gameObject;
                    break;
                case 1:
                    obj = roomMesh1[0].gameObject;
                    break;
                case 2:
                    obj = roomMesh2[0].gameObject;
                    break;
                case 3:
                    obj = roomMesh3[0].gameObject;
                    break;
                case 4:
                    obj = roomMesh4[0].gameObject;
                    break;
            }
            return obj;
        }

        /// <summary>
        /// mapIndex is a roomMesh index here (1 to 4 for walls), not a loadWall slot. The default
        /// object is returned even when a loaded wall replaced it.
        /// </summary>
        public GameObject GetDefaultWallObj(byte roomId, byte mapIndex)
        {
            GameObject obj = null;
            switch (roomId)
            {
                case 0:
                    obj = roomMesh0[mapIndex].gameObject;
                    break;
                case 1:
                    obj = roomMesh1[mapIndex].gameObject;
                    break;
                case 2:
                    obj = roomMesh2[mapIndex].gameObject;
                    break;
                case 3:
                    obj = roomMesh3[mapIndex].gameObject;
                    break;
                case 4:
                    obj = roomMesh4[mapIndex].gameObject;
                    break;
            }
            return obj;
        }
        public GameObject GetWallObj(byte roomId, byte mapIndex)
        {
            // mapIndex uses roomMesh numbering, so the loaded slot is mapIndex - 1. For mapIndex 2
            // it checks loadWall[room][1] and, if that is empty, returns roomMesh[2].
            if (loadWall.ContainsKey(roomId) && loadWall[roomId].Count > mapIndex - 1 && loadWall[roomId][mapIndex - 1] != null)
            {
                return loadWall[roomId][mapIndex - 1].gameObject;
            }

            GameObject obj = null;
            switch (roomId)
            {
                case 0:
                    obj = roomMesh0[mapIndex].gameObject;
                    break;
                case 1:
                    obj = roomMesh1[mapIndex].gameObject;
                    break;
                case 2:
                    obj = roomMesh2[mapIndex].gameObject;
                    break;
                case 3:
                    obj = roomMesh3[mapIndex].gameObject;
                    break;
                case 4:
                    obj = roomMesh4[mapIndex].gameObject;
                    break;
            }
            return obj;
        }

        /// <summary>
        /// Renderer.material gives the renderer its own material instance, so changes affect only
        /// that renderer. A roomId above 4 returns null.
        /// </summary>
        public Material GetRoomMat(byte roomId, int index)
        {
            Material mat = null;
            switch (roomId)
            {
                case 0:
                    mat = roomMesh0[index].material;
                    break;
                case 1:
                    mat = roomMesh1[index].material;
                    break;
                case 2:
                    mat = roomMesh2[index].material;
                    break;
                case 3:
                    mat = roomMesh3[index].material;
                    break;
                case 4:
                    mat = roomMesh4[index].material;
                    break;
            }
            return mat;
        }

        public void SetMaterialTexture(byte roomId, int index, Texture texture)
        {
            Material mat = GetRoomMat(roomId, index);
            // _BaseRGB is tried before _MainTex. If the shader has neither property, the texture
            // is not applied.
            if (mat.HasProperty("_BaseRGB"))
            {
                mat.SetTexture("_BaseRGB", texture);
            }
            else if (mat.HasProperty("_MainTex"))
            {
                mat.SetTexture("_MainTex", texture);
            }

        }

        /// <summary>
        /// Group k is shown when lv is at most k. With lv 3, men1 and men2 are hidden and men3 and
        /// men4 are shown, with their obstacles carving to match. A later ShowRoom or ShowRoomAll
        /// resets these groups through ShowMen.
        /// </summary>
        public void UnlockMen(byte lv)
        {
            ShowMenRoom1(lv <= 1);
            ShowMenRoom2(lv <= 2);
            ShowMenRoom3(lv <= 3);
            ShowMenRoom4(lv <= 4);
        }

        /// <summary>
        /// mapIndex here is a loadWall slot, 0 to 3. It toggles that wall (the loaded one if
        /// present, else roomMesh[mapIndex + 1]) and then the matching rayHideObj group. A roomId
        /// above 4 does nothing.
        /// </summary>
        public void HideRayObj(byte roomId, byte mapIndex, bool show)
        {
            switch (roomId)
            {
                case 0:
                    // The loaded wall takes priority, so its hidden default is not reactivated
                    // here. For mapIndex 1 with no loaded wall, roomMesh0[2] is toggled.
                    if (loadWall.ContainsKey(roomId) && loadWall[roomId].Count > mapIndex && loadWall[roomId][mapIndex] != null)
                    {
                        loadWall[roomId][mapIndex].gameObject.SetActive(show);
                    }
                    else if (roomMesh0.Length > mapIndex)
                    {
                        roomMesh0[mapIndex + 1].gameObject.SetActive(show);
                    }
                    // A mapIndex outside 0 to 3 toggles only the wall and no rayHide group. The
                    // cases for rooms 1 to 4 below repeat this pattern with their own arrays.
                    switch (mapIndex)
                    {
                        case 0:
                            for (int i = 0, l = rayHideObj0_0.Length; i < l; i++)
                            {
                                rayHideObj0_0[i].SetActive(show);
                            }
                            break;
                        case 1:
                            for (int i = 0, l = rayHideObj0_1.Length; i < l; i++)
                            {
                                rayHideObj0_1[i].SetActive(show);
                            }
                            break;
                        case 2:
                            for (int i = 0, l = rayHideObj0_2.Length; i < l; i++)
                            {
                                rayHideObj0_2[i].SetActive(show);
                            }
                            break;
                        case 3:
                            for (int i = 0, l = rayHideObj0_3.Length; i < l; i++)
                            {
                                rayHideObj0_3[i].SetActive(show);
                            }
                            break;
                    }
                    break;
                case 1:
                    if (loadWall.ContainsKey(roomId) && loadWall[roomId].Count > mapIndex && loadWall[roomId][mapIndex] != null)
                    {
                        loadWall[roomId][mapIndex].gameObject.SetActive(show);
                    }
                    else if (roomMesh1.Length > mapIndex)
                    {
                        roomMesh1[mapIndex + 1].gameObject.SetActive(show);
                    }
                    switch (mapIndex)
                    {
                        case 0:
                            for (int i = 0, l = rayHideObj1_0.Length; i < l; i++)
                            {
                                rayHideObj1_0[i].SetActive(show);
                            }
                            break;
                        case 1:
                            for (int i = 0, l = rayHideObj1_1.Length; i < l; i++)
                            {
                                rayHideObj1_1[i].SetActive(show);
                            }
                            break;
                        case 2:
                            for (int i = 0, l = rayHideObj1_2.Length; i < l; i++)
                            {
                                rayHideObj1_2[i].SetActive(show);
                            }
                            break;
                        case 3:
                            for (int i = 0, l = rayHideObj1_3.Length; i < l; i++)
                            {
                                rayHideObj1_3[i].SetActive(show);
                            }
                            break;
                    }
                    break;
                case 2:
                    if (loadWall.ContainsKey(roomId) && loadWall[roomId].Count > mapIndex && loadWall[roomId][mapIndex] != null)
                    {
                        loadWall[roomId][mapIndex].gameObject.SetActive(show);
                    }
                    else if (roomMesh2.Length > mapIndex)
                    {
                        roomMesh2[mapIndex + 1].gameObject.SetActive(show);
                    }
                    switch (mapIndex)
                    {
                        case 0:
                            for (int i = 0, l = rayHideObj2_0.Length; i < l; i++)
                            {
                                rayHideObj2_0[i].SetActive(show);
                            }
                            break;
                        case 1:
                            for (int i = 0, l = rayHideObj2_1.Length; i < l; i++)
                            {
                                rayHideObj2_1[i].SetActive(show);
                            }
                            break;
                        case 2:
                            for (int i = 0, l = rayHideObj2_2.Length; i < l; i++)
                            {
                                rayHideObj2_2[i].SetActive(show);
                            }
                            break;
                        case 3:
                            for (int i = 0, l = rayHideObj2_3.Length; i < l; i++)
                            {
                                rayHideObj2_3[i].SetActive(show);
                            }
                            break;
                    }
                    break;
                case 3:
                    if (loadWall.ContainsKey(roomId) && loadWall[roomId].Count > mapIndex && loadWall[roomId][mapIndex] != null)
                    {
                        loadWall[roomId][mapIndex].gameObject.SetActive(show);
                    }
                    else if (roomMesh3.Length > mapIndex)
                    {
                        roomMesh3[mapIndex + 1].gameObject.SetActive(show);
                    }
                    switch (mapIndex)
                    {
                        case 0:
                            for (int i = 0, l = rayHideObj3_0.Length; i < l; i++)
                            {
                                rayHideObj3_0[i].SetActive(show);
                            }
                            break;
                        case 1:
                            for (int i = 0, l = rayHideObj3_1.Length; i < l; i++)
                            {
                                rayHideObj3_1[i].SetActive(show);
                            }
                            break;
                        case 2:
                            for (int i = 0, l = rayHideObj3_2.Length; i < l; i++)
                            {
                                rayHideObj3_2[i].SetActive(show);
                            }
                            break;
                        case 3:
                            for (int i = 0, l = rayHideObj3_3.Length; i < l; i++)
                            {
                                rayHideObj3_3[i].SetActive(show);
                            }
                            break;
                    }
                    break;
                case 4:
                    if (loadWall.ContainsKey(roomId) && loadWall[roomId].Count > mapIndex && loadWall[roomId][mapIndex] != null)
                    {
                        loadWall[roomId][mapIndex].gameObject.SetActive(show);
                    }
                    else if (roomMesh4.Length > mapIndex)
                    {
                        roomMesh4[mapIndex + 1].gameObject.SetActive(show);
                    }
                    switch (mapIndex)
                    {
                        case 0:
                            for (int i = 0, l = rayHideObj4_0.Length; i < l; i++)
                            {
                                rayHideObj4_0[i].SetActive(show);
                            }
                            break;
                        case 1:
                            for (int i = 0, l = rayHideObj4_1.Length; i < l; i++)
                            {
                                rayHideObj4_1[i].SetActive(show);
                            }
                            break;
                        case 2:
                            for (int i = 0, l = rayHideObj4_2.Length; i < l; i++)
                            {
                                rayHideObj4_2[i].SetActive(show);
                            }
                            break;
                        case 3:
                            for (int i = 0, l = rayHideObj4_3.Length; i < l; i++)
                            {
                                rayHideObj4_3[i].SetActive(show);
                            }
                            break;
                    }
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// 显示某个房间
        /// </summary>
        /// <param name="roomId"></param>
        public void ShowRoom(byte roomId, bool showLouti = false)
        {
            // Each step sets its own separate groups. Together they show roomId's hideRoom, men
            // and chuang groups, hide all hideMesh groups and set global from showLouti. Passing
            // 255 here would show every room's groups but still hide hideMesh and global.
            HideRoom(roomId);
            ShowHideRoom(false);
            ShowMen(roomId);
            ShowChuangRoom(roomId);
            GlobalShow(roomId, false, showLouti);
        }

        /// <summary>
        /// 是否显示楼梯
        /// </summary>
        /// <param name="roomId"></param>
        /// <param name="show"></param>
        public void PosShowStairs(byte roomId, bool show)
        {
            // Only room 0 reacts. Entries 1 to 3 of global are switched and entry 0 is left as it
            // is.
            if (roomId == 0)
            {
                for (int i = 1; i < 4; i++)
                {
                    global[i].SetActive(show);
                }
            }
        }

        /// <summary>
        /// 显示所有房间
        /// </summary>
        public void ShowRoomAll()
        {
            // Same steps as ShowRoom with 255, except that hideMesh groups and every global entry
            // are turned on.
            HideRoom(255);
            ShowHideRoom(true);
            ShowMen(255);
            ShowChuangRoom(255);
            GlobalShow(0, true, true);
        }

        /// <summary>
        /// Despite the name, this activates the hideRoom group of the given room, or of every room
        /// for 255, and deactivates the rest.
        /// </summary>
        private void HideRoom(byte roomId)
        {
            ShowRoom0(roomId == 255 || roomId == 0);
            ShowRoom1(roomId == 255 || roomId == 1);
            ShowRoom2(roomId == 255 || roomId == 2);
            ShowRoom3(roomId == 255 || roomId == 3);
            ShowRoom4(roomId == 255 || roomId == 4);
        }

        private void GlobalShow(byte roomId, bool allShow, bool show)
        {
            //显示所有时，剔除楼梯口外侧白墙允许展示
            int i = 0;
            int l = global.Length;
            // For room 0, entry 0 follows show and the rest follow allShow. For any other room,
            // show is ignored, so from ShowRoom(2) every global entry goes inactive.
            if (roomId == 0)
            {
                global[i].SetActive(show);
                i = 1;
                for (; i < l; i++)
                {
                    global[i].SetActive(allShow);
                }
            }
            else
            {
                for (; i < l; i++)
                {
                    global[i].SetActive(allShow);
                }
            }

        }

        /// <summary>
        /// ShowRoom0 to ShowRoom4 only switch their hideRoom arrays. An empty array simply does
        /// nothing.
        /// </summary>
        private void ShowRoom0(bool show)
        {
            for (int i = 0, l = hideRoom0.Length; i < l; i++)
            {
                hideRoom0[i].SetActive(show);
            }
        }

        private void ShowRoom1(bool show)
        {
            for (int i = 0, l = hideRoom1.Length; i < l; i++)
            {
                hideRoom1[i].SetActive(show);
            }
        }

        private void ShowRoom2(bool show)
        {
            for (int i = 0, l = hideRoom2.Length; i < l; i++)
            {
                hideRoom2[i].SetActive(show);
            }
        }

        private void ShowRoom3(bool show)
        {
            for (int i = 0, l = hideRoom3.Length; i < l; i++)
            {
                hideRoom3[i].SetActive(show);
            }
        }

        private void ShowRoom4(bool show)
        {
            for (int i = 0, l = hideRoom4.Length; i < l; i++)
            {
                hideRoom4[i].SetActive(show);
            }
        }

        /// <summary>
        /// Toggles all five hideMesh groups with one flag; no room is singled out.
        /// </summary>
        private void ShowHideRoom(bool show)
        {
            ShowHideRoom0(show);
            ShowHideRoom1(show);
            ShowHideRoom2(show);
            ShowHideRoom3(show);
            ShowHideRoom4(show);
        }

        private void ShowHideRoom0(bool show)
        {
            for (int i = 0, l = hideMesh0.Length; i < l; i++)
            {
                hideMesh0[i].gameObject.SetActive(show);
            }
        }

        private void ShowHideRoom1(bool show)
        {
            for (int i = 0, l = hideMesh1.Length; i < l; i++)
            {
                hideMesh1[i].gameObject.SetActive(show);
            }
        }

        private void ShowHideRoom2(bool show)
        {
            for (int i = 0, l = hideMesh2.Length; i < l; i++)
            {
                hideMesh2[i].gameObject.SetActive(show);
            }
        }

        private void ShowHideRoom3(bool show)
        {
            for (int i = 0, l = hideMesh3.Length; i < l; i++)
            {
                hideMesh3[i].gameObject.SetActive(show);
            }
        }

        private void ShowHideRoom4(bool show)
        {
            for (int i = 0, l = hideMesh4.Length; i < l; i++)
            {
                hideMesh4[i].gameObject.SetActive(show);
            }
        }

        private void ShowMen(byte roomId)
        {
            // Each flag covers a pair of rooms. Showing room 3 makes show03 and show34 true, so
            // men3, men4 and menkuang 2 and 3 go active while men0, men1, men2 and menkuang 0 and
            // 1 go inactive.
            bool show01 = (roomId == 255 || roomId == 0 || roomId == 1);
            bool show12 = (roomId == 255 || roomId == 1 || roomId == 2);
            bool show03 = (roomId == 255 || roomId == 0 || roomId == 3);
            bool show34 = (roomId == 255 || roomId == 3 || roomId == 4);
            ShowMenRoom0(roomId == 255 || roomId == 0);
            ShowMenRoom1(show01);
            ShowMenRoom2(show12);
            ShowMenRoom3(show03);
            ShowMenRoom4(show34);
            ShowMenkuang(0, show01);
            ShowMenkuang(1, show12);
            ShowMenkuang(2, show03);
            ShowMenkuang(3, show34);
        }

        private void ShowMenRoom0(bool show)
        {
            for (int i = 0, l = men0.Length; i < l; i++)
            {
                men0[i].SetActive(show);
            }
        }

        private void ShowMenRoom1(bool show)
        {
            // Carving follows the group's visibility, so hidden groups stop cutting the NavMesh.
            // ShowMenRoom2 to ShowMenRoom4 use obstacle pairs 1/5, 2/6 and 3/7.
            navMeshObstacles[0].carving = show;
            navMeshObstacles[4].carving = show;
            for (int i = 0, l = men1.Length; i < l; i++)
            {
                men1[i].SetActive(show);
            }
        }

        private void ShowMenRoom2(bool show)
        {
            navMeshObstacles[1].carving = show;
            navMeshObstacles[5].carving = show;
            for (int i = 0, l = men2.Length; i < l; i++)
            {
                men2[i].SetActive(show);
            }
        }

        private void ShowMenRoom3(bool show)
        {
            navMeshObstacles[2].carving = show;
            navMeshObstacles[6].carving = show;
            for (int i = 0, l = men3.Length; i < l; i++)
            {
                men3[i].SetActive(show);
            }
        }

        private void ShowMenRoom4(bool show)
        {
            navMeshObstacles[3].carving = show;
            navMeshObstacles[7].carving = show;
            for (int i = 0, l = men4.Length; i < l; i++)
            {
                men4[i].SetActive(show);
            }
        }
        /// <summary>
        /// roomId is really an index 0 to 3 into menkuang, as ShowMen passes it, not a room number.
        /// </summary>
        private void ShowMenkuang(byte roomId, bool show)
        {
            menkuang[roomId].SetActive(show);
        }

        private void ShowChuangRoom(byte roomId)
        {
            // Only the chosen room's chuang group stays active, or all of them for 255.
            ShowChuangRoom0(roomId == 255 || roomId == 0);
            ShowChuangRoom1(roomId == 255 || roomId == 1);
            ShowChuangRoom2(roomId == 255 || roomId == 2);
            ShowChuangRoom3(roomId == 255 || roomId == 3);
            ShowChuangRoom4(roomId == 255 || roomId == 4);
        }

        private void ShowChuangRoom0(bool show)
        {
            for (int i = 0, l = chuang0.Length; i < l; i++)
            {
                chuang0[i].gameObject.SetActive(show);
            }
        }

        private void ShowChuangRoom1(bool show)
        {
            for (int i = 0, l = chuang1.Length; i < l; i++)
            {
                chuang1[i].gameObject.SetActive(show);
            }
        }

        private void ShowChuangRoom2(bool show)
        {
            for (int i = 0, l = chuang2.Length; i < l; i++)
            {
                chuang2[i].gameObject.SetActive(show);
            }
        }

        private void ShowChuangRoom3(bool show)
        {
            for (int i = 0, l = chuang3.Length; i < l; i++)
            {
                chuang3[i].gameObject.SetActive(show);
            }
        }

        private void ShowChuangRoom4(bool show)
        {
            for (int i = 0, l = chuang4.Length; i < l; i++)
            {
                chuang4[i].gameObject.SetActive(show);
            }
        }
        #endregion

        public void ShowTop(byte roomId, bool show)
        {
            // Index 5 of the room's roomMesh is toggled, so every roomMesh array needs six
            // entries. A roomId above 4 does nothing.
            switch (roomId)
            {
                case 0:
                    roomMesh0[5].gameObject.SetActive(show);
                    break;
                case 1:
                    roomMesh1[5].gameObject.SetActive(show);
                    break;
                case 2:
                    roomMesh2[5].gameObject.SetActive(show);
                    break;
                case 3:
                    roomMesh3[5].gameObject.SetActive(show);
                    break;
                case 4:
                    roomMesh4[5].gameObject.SetActive(show);
                    break;
            }
        }

        public void SetFloorModel(byte roomId, MeshRenderer mesh, Material mat)
        {
            // The slot is updated first, but GetFloorObj still returns the default floor, so old
            // is always roomMesh[0]. Passing a null mesh clears the slot and reactivates the
            // default floor.
            loadFloor[roomId] = mesh;
            GameObject old = GetFloorObj(roomId);
            if (mesh != null && mat != null)
            {
                mesh.material = mat;
            }
            SetOldActive(old, mesh);
        }

        /// <summary>
        /// mapIndex is a loadWall slot 0 to 3. The default it hides is roomMesh[mapIndex + 1], so
        /// slot 0 replaces roomMesh[1].
        /// </summary>
        public void SetWallModel(byte roomId, byte mapIndex, MeshRenderer mesh, Material mat)
        {
            // A mesh is stored only in an empty slot. If the slot is already filled, the existing
            // renderer stays, and it is the one that gets mat below.
            if (loadWall.ContainsKey(roomId) && loadWall[roomId][mapIndex] == null)
            {
                loadWall[roomId][mapIndex] = mesh;
            }

            if (mat != null)
            {
                loadWall[roomId][mapIndex].material = mat;
            }
            // Converts the slot back to roomMesh numbering, so slot 3 gives roomMesh index 4.
            GameObject old = GetDefaultWallObj(roomId, (byte)(mapIndex + 1));
            SetOldActive(old, mesh);
        }
        
        private void SetOldActive(GameObject obj, MeshRenderer mesh)
        {
            // The default object is active only when no replacement is given, so passing null
            // restores it.
            obj.SetActive(mesh == null);
            if(mesh != null)
            {
                mesh.gameObject.layer = obj.layer;
                // Setting transform.parent keeps the world position, so the next line is what
                // actually moves the loaded mesh onto the default's position.
                mesh.transform.parent = obj.transform.parent;
                mesh.transform.position = obj.transform.position;
            }
        }
    }
}
