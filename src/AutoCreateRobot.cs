/*
 * A debug panel that adds robot players to the current room, dresses them in random equipment by
 * quality tier, and moves them between three fixed points. Create buttons give each robot an id,
 * register it with the room, broadcast its entry and add a list cell whose delete icon removes it
 * again. SelectCloth refills the two shared equipment lists that new robots are given. Update
 * waits a random 5 to 9 seconds (about 1 second after any add or remove), then MovePlay picks a
 * point for each robot and broadcasts the move.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using System.Linq;
using UnityEngine;
using Common;
using JallaRa.Network.Utility;
using Common.Messenger;

public class AutoCreateRobot : MonoBehaviour
{
    /// <summary>
    /// Toggles soundObj on and off through ClickSoundObjOpen.
    /// </summary>
    [SerializeField] private GameObject btnSoundObjOpen;
    [SerializeField] private GameObject soundObj;

    [SerializeField] private GameObject btnQualityLow;
    [SerializeField] private GameObject btnQualityMed;
    [SerializeField] private GameObject btnQualityHigh;
    [SerializeField] private GameObject btnQualityMax;

    /// <summary>
    /// Template for the per-robot list cell; it is cloned under gridBoy or gridGirl and needs
    /// "_@Label" and "Sprite" children.
    /// </summary>
    [SerializeField] private GameObject cellInfo;

    [SerializeField] private GameObject btnCreateBoy;
    [SerializeField] private UILabel labelBoy;
    [SerializeField] private UIGrid gridBoy;

    [SerializeField] private GameObject btnCreateGirl;
    [SerializeField] private UILabel labelGirl;
    [SerializeField] private UIGrid gridGirl;

    /// <summary>
    /// Ids of the robots now alive, used for the count labels and the forced move pass in Update.
    /// </summary>
    private List<uint> listBoy = new List<uint>();
    private List<uint> listGirl = new List<uint>();

    /// <summary>
    /// Next boy id; boys count up from 100 and girls from 500, and the id also serves as the room
    /// position and the cell name.
    /// </summary>
    private uint boyIndex = 100;
    private uint gridIndex = 500;

    //角色的停留
    private float time = 0;
    /// <summary>
    /// Whole seconds to wait before the next move pass; Random.Range(5, 10) on ints gives 5 to 9.
    /// </summary>
    private int randonTime;

    /// <summary>
    /// Set after any add or remove so that the next pass runs after about one second and covers
    /// every robot in both lists.
    /// </summary>
    private bool refreshAuto = false;
    /// <summary>
    /// Maps robot id to an index into movePos (0 to 2); only robots moved at least once are in it,
    /// and the timed pass walks these keys.
    /// </summary>
    private Dictionary<uint, int> dicMove = new Dictionary<uint, int>();

    private Vector3[] movePos = new Vector3[3]
    {
        new Vector3(0, 0.09f, 6.5f),
        new Vector3(13.4f, -0.17f, -3.71f),
        new Vector3(-13.3f, 0.04f, -3.57f),
    };

    /// <summary>
    /// Item configs with f_Type1 of 0 and f_Type2 below 30 but not 28, filled in Start and searched
    /// by SelectCloth.
    /// </summary>
    private List<Item_t_item> lstConfig;
    /// <summary>
    /// Both equipment lists stay empty until a quality button is pressed, so robots made before
    /// that get no equipment.
    /// </summary>
    private List<uint> boyEquips = new List<uint>();
    private List<uint> girlEquips = new List<uint>();

    private bool isOpenUI;

    private GameObject light;
    private bool showLight = true;

    private void Start()
    {
        UIEventListener.Get(btnSoundObjOpen).onClick = ClickSoundObjOpen;
        UIEventListener.Get(btnQualityLow).onClick = ClickLow;
        UIEventListener.Get(btnQualityMed).onClick = ClickMed;
        UIEventListener.Get(btnQualityHigh).onClick = ClickHigh;
        UIEventListener.Get(btnQualityMax).onClick = ClickMax;

        UIEventListener.Get(btnCreateBoy).onClick = ClickCreateBoy;
        UIEventListener.Get(btnCreateGirl).onClick = ClickCreateGirl;

        light = AppInterface.RoomModule.GetRoomLight();

        // The light toggle button is a copy of the boy create button with its position and label
        // changed; showLight starts true, so the first click hides the room light.
        GameObject lightBtn = Instantiate(btnCreateBoy, btnCreateBoy.transform.parent);
        lightBtn.transform.localPosition = new Vector3(132, -103.7f, 0);
        lightBtn.transform.Find("Label").GetComponent<UILabel>().text = "灯光";
        UIEventListener.Get(lightBtn).onClick = (GameObject g) =>
        {
            showLight = !showLight;
            light.SetActive(showLight);
        };

        randonTime = Random.Range(5, 10);
        // This filter must run before any quality click, because SelectCloth searches lstConfig.
        lstConfig = Config_t_item.Singleton.configDic.Values.ToList().FindAll(s => s.f_Type1 == 0 && s.f_Type2 < 30 && s.f_Type2 != 28);
    }

    private void ClickSoundObjOpen(GameObject go)
    {
        isOpenUI = !isOpenUI;
        soundObj.SetActive(isOpenUI);
    }

    private void ClickLow(GameObject go)
    {
        SelectCloth(RobotClothQuality.Low);
    }

    private void ClickMed(GameObject go)
    {
        SelectCloth(RobotClothQuality.Medium);
    }

    private void ClickHigh(GameObject go)
    {
        SelectCloth(RobotClothQuality.High);
    }

    private void ClickMax(GameObject go)
    {
        SelectCloth(RobotClothQuality.Max);
    }

    private void ClickCreateBoy(GameObject go)
    {
        // The id is added to listBoy before CreateRole so that the forced move pass it triggers
        // already includes the new robot.
        listBoy.Add(boyIndex);
        CreateRole(true, boyIndex);
        boyIndex++;
        labelBoy.text = string.Format("数量:{0}", listBoy.Count);
    }

    private void ClickCreateGirl(GameObject go)
    {
        listGirl.Add(gridIndex);
        CreateRole(false, gridIndex);
        gridIndex++;
        labelGirl.text = string.Format("数量:{0}", listGirl.Count);
    }

    private void Update()
    {
        if (listBoy.Count == 0 && listGirl.Count == 0)
        {
            return;
        }

        // While refreshAuto is set, the wait is cut to 1 second; an elapsed time already past that
        // fires on the next frame.
        if (refreshAuto)
        {
            randonTime = 1;
        }

        if (time < randonTime)
        {
            time += Time.deltaTime;
            return;
        }
        else
        {
            time = 0;
            // A new 5 to 9 second wait is drawn here, before the branch, so the forced pass is
            // followed by a normal wait.
            randonTime = Random.Range(5, 10);
        }

        if (refreshAuto)
        {
            refreshAuto = false;

            // The forced pass uses the live lists, so a robot that is not yet in dicMove gets its
            // first position here.
            foreach (uint item in listBoy)
            {
                MovePlay(item);
            }

            foreach (uint item in listGirl)
            {
                MovePlay(item);
            }
        }
        else
        {
            // Keys are copied because MovePlay writes to dicMove while the loop runs.
            List<uint> keyList = dicMove.Keys.ToList();
            for (int i = 0; i < keyList.Count; i++)
            {
                MovePlay(keyList[i]);
            }
        }
    }

    //移动
    private void MovePlay(uint roleId)
    {
        int randScene = 0;
        // Every id these buttons make is below 1000 as long as fewer than 900 are made, so robots
        // from this panel take the random branch.
        if (roleId < 1000)
        {
            // Picks point 0, 1 or 2 independently each time, so a robot may be sent to the point
            // it already stands on.
            randScene = Random.Range(0, 3);

            Debug.Log(string.Format("rand:{0}", randScene));

            if (!dicMove.ContainsKey(roleId))
            {
                dicMove.Add(roleId, randScene);
            }
            else
            {
                dicMove[roleId] = randScene;
            }
        }
        else
        {
            // Ids of 1000 or more are not randomized: a new one starts at point 0, and an existing
            // one whose index is 2 is reset to 0.
            if (!dicMove.ContainsKey(roleId))
            {
                dicMove.Add(roleId, 0);
            }
            else
            {
                if (dicMove[roleId] + 1 > 2)
                {
                    dicMove[roleId] = 0;
                }
            }
        }
     
        Vector3 pos = movePos[dicMove[roleId]];
        // The room's stored spawn position is updated as well as broadcast, so the player data
        // matches the move.
        ClientData.RoomPlayerData player = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.GetPlayerById(roleId);
        if (player != null)
        {
            player.spwanPosition = new Vector3(pos.x, pos.y, pos.z);
        }
        Messenger<uint, Vector3>.Broadcast("RoomPlayerMove", roleId, new Vector3(pos.x, pos.y, pos.z));
    }

    private void CreateRole(bool isBoy, uint index)
    {
        // Every robot starts at the coordinates set in the DreamIsLand scene config.
        Item_t_scene model = Config_t_scene.Singleton.GetSceneByType(ClientData.SceneType.DreamIsLand);

        //创建一个机器人角色
        ClientData.RoomPlayerData data = new ClientData.RoomPlayerData();
        // Boys use model 9 and girls model 5; names are 男 or 女 followed by the id, e.g. boy id 100
        // becomes 男100.
        data.modelIndex = isBoy ? (byte)9 : (byte)5;
        data.sextype = isBoy ? ClientData.Sex_Type.Boy : ClientData.Sex_Type.Girl;
        data.roleName = isBoy ? (string.Format("男{0}", index)) : (string.Format("女{0}", index));
        // rolePos is set to the id, which lets the delete handler pass the id to QuitPlayer as the
        // position.
        data.rolePos = (int)index;
        data.roleId = index;
        // The field is given the shared list object itself, which SelectCloth clears and refills
        // in place.
        data.equipIdList = isBoy ? boyEquips : girlEquips;
        GameHelper.Parse3DPos(model.f_Coordinates, ref data.spwanPosition);
        CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.EnterPlayer(data);

        Messenger<ClientData.RoomPlayerData>.Broadcast(ClientData.ClientRoom.str_NotifyEnterPlayer, data);

        // Triggers a fast move pass about one second later so the new robot walks from the spawn
        // point.
        refreshAuto = true;

        GameObject cell = Instantiate(cellInfo, (isBoy ? gridBoy.transform : gridGirl.transform));
        cell.gameObject.SetActive(true);
        // The id is kept in the cell name and read back in the delete handler.
        cell.name = index.ToString();
        cell.transform.Find("_@Label").GetComponent<UILabel>().text = data.roleName;
        UIEventListener.Get(cell.transform.Find("Sprite").gameObject).onClick = delegate (GameObject go)
        {
            // Removal order: quit the room, drop the move entry, destroy the cell, then update the
            // list, grid layout and count label.
            int id = int.Parse(cell.name);
            RemoveRole(id);
            dicMove.Remove((uint)id);
            Destroy(cell);
            if (isBoy)
            {
                listBoy.Remove((uint)id);
                gridBoy.Reposition();
                labelBoy.text = string.Format("数量:{0}", listBoy.Count);
            }
            else
            {
                listGirl.Remove((uint)id);
                gridGirl.Reposition();
                labelGirl.text = string.Format("数量:{0}", listGirl.Count);
            }
        };

        if (isBoy)
        {
            gridBoy.Reposition();
        }
        else
        {
            gridGirl.Reposition();
        }
    }

    //删除角色
    private void RemoveRole(int pos)
    {
        // The id is passed as the position because CreateRole sets rolePos equal to roleId.
        var roleId = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo.QuitPlayer(pos);

        Messenger<uint>.Broadcast(ClientData.ClientRoom.str_NotifyQuitPlayerSuc, roleId);

        // Forces a fast move pass for the robots that remain.
        refreshAuto = true;
    }

    /// <summary>
    /// 更换角色的装备
    /// </summary>
    /// <param name="roleId">角色身份ID</param>
    private void ChangeEquip(uint roleId)
    {
        // Gives the player the current boy or girl equipment list by its sex type and then
        // broadcasts a refresh even when no room or player is found.
        var curRoosInfo = CSingleton<ClientData.ClientRoom>.Singleton.CurrRoomInfo;
        if (curRoosInfo != null)
        {
            var player = curRoosInfo.GetPlayerById(roleId);
            if (player != null)
            {
                player.equipIdList = player.sextype == (byte)ClientData.Sex_Type.Boy ? boyEquips : girlEquips; ;
            }
        }
        Messenger<uint>.Broadcast("RefreshRoomRoleEquip", roleId);
    }

    private void SelectCloth(RobotClothQuality quality)
    {
        // The lists are cleared in place rather than replaced, since robots were given these same
        // list objects.
        boyEquips.Clear();
        girlEquips.Clear();

        //男性不能穿戴的装备
        List<int> boyOnlyNoWear = new List<int> { 7, 8, 9, 10, 13, 14, 15, 16, 17, 21, 22, 25, 26, 27, 29,28 };
        // 0 or 1; 1 selects the left set (with type 4, without 1 and 2) and 0 the right set (with
        // 1 and 2, without 4).
        int randRight = UnityEngine.Random.Range(0, 2);
        List<int> randType = new List<int>();
        // Each higher tier is the one below plus more types: Medium adds 8 to 10, 12, 14 to 19;
        // High adds 25; Max adds 26, 27 and 29.
        switch (quality)
        {
            case RobotClothQuality.Low:
                if (randRight != 0)
                {
                    //arrow left
                    randType = new List<int> { 0, 3, 4, 7, 11, 13, 21 };
                    break;
                }
                else
                {
                    //arrow right
                    randType = new List<int> { 0, 1, 2, 3, 7, 11, 13, 21 };
                    break;
                }
            case RobotClothQuality.Medium:
                if (randRight != 0)
                {
                    //arrow left
                    randType = new List<int> { 0, 3, 4, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21 };
                    break;
                }
                else
                {
                    //arrow right
                    randType = new List<int> { 0, 1, 2, 3, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21 };
                    break;
                }
            case RobotClothQuality.High:
                if (randRight != 0)
                {
                    //arrow left
                    randType = new List<int> { 0, 3, 4, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21, 25 };
                    break;
                }
                else
                {
                    //arrow right
                    randType = new List<int> { 0, 1, 2, 3, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21, 25 };
                    break;
                }
            case RobotClothQuality.Max:
                if (randRight != 0)
                {
                    //arrow left
                    randType = new List<int> { 0, 3, 4, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21, 25, 26, 27, 29};
                    break;
                }
                else
                {
                    //arrow right
                    randType = new List<int> { 0, 1, 2, 3, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 21, 25, 26, 27, 29 };
                    break;
                }
        }

        // The enum value (Low 1 up to Max 4) is matched against f_LabelType, so items are drawn
        // only from the chosen tier.
        int labelType = 0;
        switch (quality)
        {
            case RobotClothQuality.Low:
                labelType = (int)RobotClothQuality.Low;
                break;
            case RobotClothQuality.Medium:
                labelType = (int)RobotClothQuality.Medium;
                break;
            case RobotClothQuality.High:
                labelType = (int)RobotClothQuality.High;
                break;
            case RobotClothQuality.Max:
                labelType = (int)RobotClothQuality.Max;
                break;
                 
        }

        int len = randType.Count;
        // Example with Low and randRight 1: types 7, 13 and 21 take one random Boy item for both
        // lists, while 0, 3, 4 and 11 take a Both item for boys and a Girl item for girls.
        for (int i = 0; i < len; i++)
        {
            int type = randType[i];
            if (boyOnlyNoWear.Contains(type))
            {
                //男装
                List<Item_t_item> boy = lstConfig.FindAll(s => s.f_SexNeed == (int)ClientData.Sex_Type.Boy && s.f_Type2 == type && s.f_LabelType == labelType);
                // A type with no matching item for this tier is left out, so the lists can be
                // shorter than randType.
                if (boy.Count > 0)
                {
                    int randBoyCloth = UnityEngine.Random.Range(0, boy.Count);
                    boyEquips.Add(boy[randBoyCloth].f_ItemID);
                    girlEquips.Add(boy[randBoyCloth].f_ItemID);
                }
            }
            else
            {
                //公用装备和女用装备
                List<Item_t_item> public_cloth = lstConfig.FindAll(s => s.f_SexNeed == (int)ClientData.Sex_Type.Both && s.f_Type2 == type && s.f_LabelType == labelType);
                List<Item_t_item> woman = lstConfig.FindAll(s => s.f_SexNeed == (int)ClientData.Sex_Type.Girl && s.f_Type2 == type && s.f_LabelType == labelType);
                if (public_cloth.Count > 0)
                {
                    // Boys draw from Both-sex items and girls from Girl-sex items, chosen
                    // independently of each other.
                    int rand = UnityEngine.Random.Range(0, public_cloth.Count);
                    boyEquips.Add(public_cloth[rand].f_ItemID);
                }
                if (woman.Count > 0)
                {
                    int rand = UnityEngine.Random.Range(0, woman.Count);
                    girlEquips.Add(woman[rand].f_ItemID);
                }
            }
        }
    }

    /// <summary>
    /// Values 1 to 4 double as f_LabelType filters in SelectCloth; None has no case in either
    /// switch and gives empty lists.
    /// </summary>
    public enum RobotClothQuality
    {
        None = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Max = 4,
    }
}
