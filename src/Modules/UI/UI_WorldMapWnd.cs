/*
 * Drives the name tags drawn over the world map's buildings. Awake gives each tag its localized
 * label, click handler, lock text and optional bubble from level-lock config, and Reset places the
 * visible tags over their 3D buildings through the map camera. RefreshMapLockStatus runs on show
 * and on the level message; it switches each tag between locked and open and builds bubbles for
 * buildings opened since. Red dots follow data events added in OnShowWnd and removed in OnHideWnd,
 * keyed by each entry's hash string, which GetLittleRedPoint also uses. Update re-inits every
 * bubble about once a second.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common.Messenger;

namespace Modules.UI
{
    public sealed class UI_WorldMapWnd : UIWndBase, ILittleRedPointable
    {
        /// <summary>
        /// Per-building tag entries set in the inspector; every loop in this window walks this
        /// array in order.
        /// </summary>
        [SerializeField]
        Name[] m_names;
        [SerializeField]
        GameObject m_unlockObj;
        [SerializeField]
        GameObject m_paopaoObj;
        /// <summary>
        /// Button shown only while the dance ball is open; clicking it sends the enter-wait
        /// request.
        /// </summary>
        [SerializeField]
        GameObject danceBall;
        /// <summary>
        /// NGUI canvas size, read in Reset and used by ResetNamesPosition to turn screen pixels
        /// into local tag coordinates.
        /// </summary>
        Vector2 m_nguiSize;
        List<GameObject> m_unlockObjs = new List<GameObject>();

        /// <summary>
        /// One building's tag: its name object, lock overlay, optional bubble and unlock level.
        /// OpenLevel stays -1 when Awake finds no level-lock row, and RefreshMapLockStatus treats
        /// -1 as never locked.
        /// </summary>
        [System.Serializable]
        class Name
        {
            public WorldMapView.BuildingType Type;
            public GameObject Obj;
            public GameObject ObjLock;
            public GameObject paoObj;
            public int OpenLevel = -1;
        }

        /// <summary>
        /// Bubbles keyed by building type cast to byte, so there is at most one per type; the
        /// presence of a key is what stops CheckNewPaoPaoCreate from building a second bubble.
        /// </summary>
        Dictionary<byte, WorldMapPaoPao> worldMapPaoPaos = new Dictionary<byte, WorldMapPaoPao>();

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_world_map);
        }

        public static void Destroy()
        {
            UIManager.HideUIWnd(UIFlag.ui_world_map);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_world_map;
        }

        protected override void Awake()
        {
            base.Awake();

            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];
                // Entries with no lock overlay are skipped whole, so they get no label text, click
                // handler or bubble, and they keep OpenLevel -1.
                if (!name.ObjLock) continue;

                string Temp = "";
                // Maps each building type to the localization key for its tag text; a type with no
                // case keeps the empty key.
                switch (name.Type)
                {
                    case WorldMapView.BuildingType.Church:
                        Temp = "教堂";
                        break;
                    case WorldMapView.BuildingType.DanceRegiment:
                        Temp = "舞团";
                        break;
                    case WorldMapView.BuildingType.DanceHall:
                        Temp = "娱乐星天地";
                        break;
                    case WorldMapView.BuildingType.Arena:
                        Temp = "竞技场";
                        break;
                    case WorldMapView.BuildingType.Mall:
                        Temp = "商城";
                        break;
                    case WorldMapView.BuildingType.HallofFame:
                        Temp = "排行榜";
                        break;
                    case WorldMapView.BuildingType.WishingWell:
                        Temp = "WorldMap_WishingWell";
                        break;
                    case WorldMapView.BuildingType.Planetarium:
                        Temp = "天文馆";
                        break;
                    case WorldMapView.BuildingType.ElvenTown:
                        Temp = "精灵城";
                        break;
                    case WorldMapView.BuildingType.ImagingCenter:
                        Temp = "荣誉";
                        break;
                    case WorldMapView.BuildingType.Theatre:
                        Temp = "星光公演";
                        break;
                    case WorldMapView.BuildingType.Socity:
                        Temp = "社交";
                        break;
                    case WorldMapView.BuildingType.Idol:
                        Temp = "偶像练习生";
                        break;
                    case WorldMapView.BuildingType.BabyHouse:
                        Temp = "宝宝";
                        break;
                    case WorldMapView.BuildingType.Plane:
                        Temp = "环球之旅";
                        break;
                    case WorldMapView.BuildingType.Courtyard:
                        Temp = "家园";
                        break;
                    case WorldMapView.BuildingType.DreamIsLand:
                        Temp = "派对岛";
                        break;
                }


                UILabel label = Help.UI.GetComponent<UILabel>(name.Obj, "_@Label");
                string langString = Localization.Get(Temp);
                label.text = langString;

                UISprite Sprite = Help.UI.GetComponent<UISprite>(name.Obj, "Sprite");

                // The backing plate is resized to the width GetLblLength computes for the
                // localized text, so a longer name gets a wider plate.
                Sprite.width = Localization.GetLblLength(langString, 20);


                // The building's function key also serves as the level-lock config id; without a
                // config row the tag gets no click handler, lock text or bubble.
                eFuncOpenKey openKey = FuncOpenManager.Singleton.GetFunOpenKeyByMapType(name.Type);
                Item_t_levellock levelLock = Config_t_levellock.Singleton.GetConfig((uint)openKey);
                if (levelLock != null)
                {
                    uint preferenceLv = levelLock.f_UnlockLevel;
                  
                    // The lambda captures this iteration's entry and unlock level and reads the
                    // player's level again on each click. A click below the level does nothing,
                    // and the same tag starts working after a level-up without being rebound.
                    UIEventListener.Get(Sprite.gameObject).onClick = (GameObject go) =>
                    {
                        if (ClientData.ClientPlayer.Singleton.RoleInfo.Level >= preferenceLv)
                        {
                            WorldMapView.OpenBuilding(name.Type);
                        }
                    };


                    // Stored so that RefreshMapLockStatus can compare against it without reading
                    // the config again.
                    name.OpenLevel = (int)preferenceLv;
                    var lockText = name.ObjLock.GetComponentInChildren<UILabel>();
                    if (lockText)
                    {
                        lockText.text = string.Format(Localization.Get("MapFunUnlockLevel"), preferenceLv.ToString());
                    }


                    // A bubble is built here only when the row has a non-empty f_level and the
                    // player already meets the unlock level; buildings unlocked later get theirs
                    // through CheckNewPaoPaoCreate.
                    if (levelLock.f_level != "" && ClientData.ClientPlayer.Singleton.RoleInfo.Level >= preferenceLv)
                    {
                        // Made a child of the tag, placed 40 units above it at unit scale; it
                        // starts inactive when it has a label.
                        GameObject go = GameObject.Instantiate(m_paopaoObj, name.Obj.transform);
                        go.transform.localPosition = new Vector3(0, 40, 0);
                        go.transform.localScale = Vector3.one;
                        name.paoObj = go;
                        UILabel paoLabel = go.GetComponentInChildren<UILabel>();
                        if (paoLabel)
                        {
                            paoLabel.text = levelLock.f_content;
                            name.paoObj.SetActive(false);
                        }
                        WorldMapPaoPao paopao = go.GetComponent<WorldMapPaoPao>();
                        paopao.InitData(levelLock);
                        // Registering the bubble here is what Update's periodic pass and
                        // CheckNewPaoPaoCreate's duplicate check rely on.
                        worldMapPaoPaos[(byte)name.Type] = paopao;
                    }
                }
            }

            UIEventListener.Get(danceBall).onClick = OnClickDanceBall;
        }

        
        /// <summary>
        /// Passes the current game time to every registered bubble; Update calls this about once a
        /// second.
        /// </summary>
        private void TryToOpenWorldPaoPao()
        {
            foreach (var unlockItem in worldMapPaoPaos)
            {
                unlockItem.Value.Init(Time.time);
            }
        }

        /// <summary>
        /// Builds a bubble for a building that became unlocked after Awake. Unlike Awake, this path
        /// does not check levelLock for null. A new bubble forces a red-dot
        /// refresh for its type.
        /// </summary>
        private void CheckNewPaoPaoCreate(Name name)
        {
            // The type key is the only guard, so across any number of level-ups a bubble is
            // created at most once per type.
            if (!worldMapPaoPaos.ContainsKey((byte)name.Type))
            {
                eFuncOpenKey openKey = FuncOpenManager.Singleton.GetFunOpenKeyByMapType(name.Type);
                Item_t_levellock levelLock = Config_t_levellock.Singleton.GetConfig((uint)openKey);
                // An empty f_level returns before anything is registered, so the same config row
                // is read again on every later lock refresh.
                if (levelLock.f_level == "") return;

                GameObject go = GameObject.Instantiate(m_paopaoObj, name.Obj.transform);
                go.transform.localPosition = new Vector3(0, 40, 0);
                go.transform.localScale = Vector3.one;
                name.paoObj = go;
                UILabel paoLabel = go.GetComponentInChildren<UILabel>();
                if (paoLabel)
                {
                    paoLabel.text = levelLock.f_content;
                    name.paoObj.SetActive(false);
                }
                WorldMapPaoPao paopao = go.GetComponent<WorldMapPaoPao>();
                paopao.InitData(levelLock);
                worldMapPaoPaos[(byte)name.Type] = paopao;
                RefreshRedPoint(name.Type);
            }
        }

        /// <summary>
        /// Only two types have a refresh here. The wishing well is forced on with true, society
        /// asks its helper because the call passes no argument, and every other type does nothing.
        /// </summary>
        private void RefreshRedPoint(WorldMapView.BuildingType Type)
        {
            switch (Type)
            {
                case WorldMapView.BuildingType.WishingWell:
                    OnWishingWellChange(true);
                    break;
                case WorldMapView.BuildingType.Socity:
                    OnSocietyChange();
                    break;
            }
        }

        /// <summary>
        /// Seconds since the last bubble pass; it is set back to zero rather than reduced, so any
        /// overshoot past one second is dropped.
        /// </summary>
        float timer = 0f;

        

        void Update()
        {
            timer += Time.deltaTime;
            // The test is strictly greater than 1, so a bubble pass happens after roughly a
            // second's worth of frames, for example about 60 to 61 frames at a steady 60 frames
            // per second.
            if (timer > 1f)
            {
                TryToOpenWorldPaoPao();
                timer = 0f;
            }
        }
        /// <summary>
        /// Level changes arrive on OnRefreshNewFuncHandle and dance-ball open times on
        /// Str_RefreshNextOpenTime; the names and type parameters here must match RemoveMessage
        /// exactly, or the listener stays attached.
        /// </summary>
        public override void RegisterMessage()
        {
            Messenger<ushort, ushort>.AddListener("OnRefreshNewFuncHandle", PlayerLevelUpHandle);
            Messenger<int, string, string, string, string>.AddListener("Str_RefreshNextOpenTime", RefreshDanceBallNextOpenTime);
        }
        public override void RemoveMessage()
        {
            Messenger<ushort, ushort>.RemoveListener("OnRefreshNewFuncHandle", PlayerLevelUpHandle);
            Messenger<int, string, string, string, string>.RemoveListener("Str_RefreshNextOpenTime", RefreshDanceBallNextOpenTime);
            
        }   
        public override void OnShowWnd(UIWndData wndData)
        {
            // On every show, lock states and the dance ball are refreshed before the data events
            // are subscribed. Each += below has a matching -= in OnHideWnd, and friend and mail
            // events both drive the society dot.
            base.OnShowWnd(wndData);
            RefreshMapLockStatus();
            InitDanceBall();
            ClientData.ClientWishingWell.Singleton.WishingWellEvent += OnWishingWellChange;
            ClientData.ClientFriend.Singleton.FriendEvent += OnSocietyChange;
            ClientData.ClientMail.Singleton.MailEvent += OnSocietyChange;
            ClientData.ClientDanceRegiment.Singleton.DanceRegimentEvent += OnDanceGuild;
            ClientData.ClientSpirit.Singleton.SpiritEvent += OnElvenTown;
            ClientData.ClientIdol.Singleton.IdolEvent += OnIdolChange;
            ClientData.ClientStarlightTheatre.Singleton.StarlightTheatreEvent += OnStarlightThreatre;
            ClientData.ClientIdol.Singleton.ArenaEvent += OnArena;

        }
        public override void OnHideWnd()
        {
            // Unsubscribes the same handlers OnShowWnd added, then removes the red-dot drivers for
            // every entry's hash key.
            base.OnHideWnd();
            ClientData.ClientWishingWell.Singleton.WishingWellEvent -= OnWishingWellChange;
            ClientData.ClientFriend.Singleton.FriendEvent -= OnSocietyChange;
            ClientData.ClientMail.Singleton.MailEvent -= OnSocietyChange;
            ClientData.ClientDanceRegiment.Singleton.DanceRegimentEvent -= OnDanceGuild;
            ClientData.ClientSpirit.Singleton.SpiritEvent -= OnElvenTown;
            ClientData.ClientIdol.Singleton.IdolEvent -= OnIdolChange;
            ClientData.ClientStarlightTheatre.Singleton.StarlightTheatreEvent -= OnStarlightThreatre;
            ClientData.ClientIdol.Singleton.ArenaEvent -= OnArena;
            OnRemoveRedPoint();

        }

        void InitDanceBall()
        {
            // Sets the button's first state from the dance-ball data; after that,
            // RefreshDanceBallNextOpenTime updates it from the message.
            danceBall.SetActive(ClientData.ClientDanceBall.Singleton.IsCurOpenTime);
        }

        void RefreshDanceBallNextOpenTime(int isOpen, string openStart, string openEnd, string nextStart, string nextEnd)
        {
            // The button is shown exactly when isOpen is 1; the time strings have no effect here.
            danceBall.SetActive(isOpen == 1);
        }
        
        void OnClickDanceBall(GameObject go)
        {
            ClientData.ClientDanceBall.Singleton.SendMsgEnterWait();
        }

        public void Reset(Camera camera, List<WorldMapView.Building> buildings)
        {
            // For each tag that has an object, finds the first building of the same type whose
            // object still exists. A tag with no such building is hidden, and every other tag is
            // placed over its building.
            m_nguiSize = GameHelper.NGUISize;

            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];
                if (!name.Obj) continue;

                WorldMapView.Building building = null;

                int count = buildings.Count;
                for (int j = 0; j < count; ++j)
                {
                    WorldMapView.Building b = buildings[j];
                    if (b.Type == name.Type && b.Obj)
                    {
                        building = b;
                        break;
                    }
                }

                bool canSee = building != null && building.Obj;
                name.Obj.SetActive(canSee);
                if (canSee)
                {
                    ResetNamesPosition(camera, name.Obj.transform, building);
                }
            }
        }

        private void PlayerLevelUpHandle(ushort originLevel = 0, ushort newLevel = 0)
        {
            // Message handler that passes the old and new levels on to RefreshMapLockStatus.
            RefreshMapLockStatus(originLevel, newLevel);
        }

        public void RefreshMapLockStatus(ushort originLevel = 0, ushort newLevel = 0)
        {
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];
                // OpenLevel -1 means the tag has no lock, so only the overlay is hidden; otherwise
                // the player's current level decides between locked and open.
                if (name.OpenLevel < 0)
                {
                    name.ObjLock.SetActive(false);
                }
                else
                {
                    GameObject uiObj = name.Obj.transform.Find("Sprite").gameObject;

                    UILabel label = Help.UI.GetComponent<UILabel>(name.Obj, "_@Label");

                    // Example: with OpenLevel 10, a level 9 player sees the lock, the plate is
                    // hidden and the label turns white; at level 10 the lock hides, the plate
                    // shows, the label turns blue (31,110,213) and a bubble may be created.
                    if (ClientData.ClientPlayer.Singleton.RoleInfo.Level < name.OpenLevel)
                    {
                        name.ObjLock.SetActive(true);
                        if (null != uiObj)
                        {
                            uiObj.SetActive(false);
                        }
                        label.color = Color.white;
                    }
                    else
                    {
                        name.ObjLock.SetActive(false);
                        if (null != uiObj)
                        {
                            uiObj.SetActive(true);
                        }
                        label.color = new Color32(31, 110, 213, 255);

                        // Runs on every refresh for each open tag; the dictionary check inside
                        // keeps it from building a second bubble.
                        CheckNewPaoPaoCreate(name);
                    }
                }
            }
        }

        void ResetNamesPosition(Camera camera, Transform nameObj, WorldMapView.Building building)
        {
            // Anchors the tag at the top centre of the building's collider: the collider's
            // position moved up by half its height.
            Vector3 viewportPos = camera.WorldToViewportPoint(building.Collider.transform.position + Vector3.up * building.Collider.size.y * 0.5f);
            Vector3 screenPos = camera.ViewportToScreenPoint(viewportPos);
            // Turns screen pixels into NGUI coordinates centred on the screen. Example: a
            // 1920-wide screen, screenPos.x 1440 and m_nguiSize.x 1280 give (0.75 - 0.5) * 1280 =
            // 320.
            Vector3 nguiPos = new Vector3((screenPos.x / Screen.width - 0.5f) * m_nguiSize.x, (screenPos.y / Screen.height - 0.5f) * m_nguiSize.y);
            nameObj.localPosition = nguiPos;
        }

        //拉取数据刷新红点
        void OnWishingWellChange(bool add = false)
        {
            // Passing true forces the dot on without asking the helper; the default false asks
            // LittleRedPointHelper for the current state. The dot key is the entry's hash string,
            // the same one GetLittleRedPoint registers and OnRemoveRedPoint removes.
            if (!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_WishingWell();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.WishingWell)
                {
                    // Every entry of this type gets the same state.
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }   
            }
        }
        //拉取数据刷新红点
        void OnSocietyChange(bool add = false)
        {
            // Same pattern as the wishing-well handler, for Socity entries; both friend and mail
            // events land here.
            if (!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_Social();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.Socity)
                {
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }
            }
        }

        /// <summary>
        /// Same pattern, for the dance-group dot on DanceRegiment entries.
        /// </summary>
        void OnDanceGuild(bool add = false)
        {
            if (!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_DanceGroup();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.DanceRegiment)
                {
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }
            }
        }

        /// <summary>
        /// Same pattern, for the spirit dot on ElvenTown entries.
        /// </summary>
        void OnElvenTown(bool add = false)
        {
            if (!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_Spirit();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.ElvenTown)
                {
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }
            }
        }

        /// <summary>
        /// Same pattern, for the idol dot on Idol entries.
        /// </summary>
        void OnIdolChange(bool add = false)
        {
            if (!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_Idol();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.Idol)
                {
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }
            }
        }

        /// <summary>
        /// Same pattern, for the starlight-theatre dot on Theatre entries.
        /// </summary>
        void OnStarlightThreatre(bool add = false)
        {
            if (!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_StarlightTheatre();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.Theatre)
                {
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }
            }
        }
        /// <summary>
        /// Same pattern, for the challenge dot on Arena entries.
        /// </summary>
        void OnArena(bool add = false)
        {
            if(!add)
            {
                add = LittleRedPointHelper.ShowRedPoint_Challenge();
            }
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];

                if (name.Type == WorldMapView.BuildingType.Arena)
                {
                    LittleRedPointManager.Singleton.Show(name.GetHashCode().ToString(), add);
                }
            }
        }

        public IEnumerable<LittleRedPoint> GetLittleRedPoint()
        {
            // This is an iterator, so each dot is produced lazily. A handler call after a yield
            // runs only when the consumer asks for the next item, which means the dot's first
            // state is pushed after the consumer has taken that dot.
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];
                // Every entry needs a child named Sprite; each dot is anchored at that sprite's
                // right-top corner, moved by (-10.5, -3.5).
                UISprite sprite = name.Obj.transform.Find("Sprite").GetComponent<UISprite>();

                var modle = LittleRedPointWidget.Location.RightTop;
                var offset = new Vector3(-10.5f, -3.5f);

                switch (name.Type)
                {
                    case WorldMapView.BuildingType.DanceRegiment://舞团                     
                        yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, sprite, modle , offset, name.GetHashCode().ToString());
                        OnDanceGuild();
                        break;
                    case WorldMapView.BuildingType.Arena://竞技场
                        yield return new LittleRedPoint(eFuncOpenKey.Arena, sprite, modle, offset, name.GetHashCode().ToString());
                        break;
                    case WorldMapView.BuildingType.WishingWell://许愿池
                        yield return new LittleRedPoint(eFuncOpenKey.WishingWell, sprite, modle, offset, name.GetHashCode().ToString());
                        OnWishingWellChange();
                        break;
                    case WorldMapView.BuildingType.ElvenTown://精灵城                      
                        yield return new LittleRedPoint(eFuncOpenKey.Spirit, sprite, modle, offset, name.GetHashCode().ToString());
                        OnElvenTown();
                        break;
                    case WorldMapView.BuildingType.ImagingCenter://荣誉                     
                        // Honor passes LittleRedPointHelper.ShowRedPoint_Honor in place of the
                        // hash key, and no handler in this window pushes its state.
                        yield return new LittleRedPoint(eFuncOpenKey.Honor, sprite, modle, offset, LittleRedPointHelper.ShowRedPoint_Honor);
                        break;
                    case WorldMapView.BuildingType.Theatre://星光公演
                        yield return new LittleRedPoint(eFuncOpenKey.StarlightThreatre, sprite, modle, offset, name.GetHashCode().ToString());
                        break;
                    case WorldMapView.BuildingType.Socity://社交 
                        yield return new LittleRedPoint(eFuncOpenKey.Society, sprite, modle, offset, name.GetHashCode().ToString());
                        OnSocietyChange();
                        break;
                    case WorldMapView.BuildingType.Idol:
                        yield return new LittleRedPoint(eFuncOpenKey.Idol, sprite, modle, offset, name.GetHashCode().ToString());
                        break;

                    // Any type with no case throws when enumeration reaches it, so a new building
                    // type has to appear in one of these case lists.
                    default:
                        throw new System.InvalidOperationException("Unknown type: " + name.Type.ToString());
                    // These buildings have no dot; they are listed so that they do not fall
                    // through to default.
                    case WorldMapView.BuildingType.Church://教堂 
                    case WorldMapView.BuildingType.DanceHall://舞厅 
                    case WorldMapView.BuildingType.Mall://商城 
                    case WorldMapView.BuildingType.HallofFame://排行榜 
                    case WorldMapView.BuildingType.Planetarium://天文馆 
                    case WorldMapView.BuildingType.BabyHouse://宝宝屋 
                    case WorldMapView.BuildingType.Plane://环球旅行
                    case WorldMapView.BuildingType.Courtyard://家园
                    case WorldMapView.BuildingType.DreamIsLand://派对岛
                        break;
                }

            }

        }

        void OnRemoveRedPoint()
        {
            // Removes the event drive for each entry's hash key, the same keys used by the
            // handlers and by GetLittleRedPoint.
            int len = m_names.Length;
            for (int i = 0; i < len; ++i)
            {
                Name name = m_names[i];
                LittleRedPointManager.Singleton.RemoveEventDrive(name.GetHashCode().ToString());
            }
        }
    }

}
