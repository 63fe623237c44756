/*
 * Draws a top-down map of the spirit city room and lets the player move or jump from it. Each show
 * creates an orthographic camera that renders the Ground layer from above, sets the map textures,
 * and instantiates markers for the local player, every jump point and every NPC; Update then moves
 * only the player marker. A world position becomes a marker position by subtracting the city root
 * and dividing by mapWorldValue, with world x and z becoming map x and y. ClickMap runs the
 * reverse, raycasting onto the ground to start an auto move. A move or jump ends in
 * OnShowWndAnysic, which fades a blurred screenshot and closes the window, and OnHideWnd destroys
 * the camera and that screenshot.
 */
namespace Modules.UI
{
    using Common;
    using Common.Messenger;
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using JallaRa.Network.Utility;
    using Room;
    using ClientData;

    public class UI_SpiritCityMapWnd : UIWndBase
    {
        [SerializeField] private GameObject m_Btn_Close;
        [SerializeField] private UITextureEx m_Tex_MapShow;
        [SerializeField] private UITextureEx m_Tex_MapBG;

        [SerializeField] private GameObject m_PlayerPointPrefab;
        [SerializeField] private GameObject m_PlayerRoot;
        [SerializeField] private GameObject m_EndPoint;

        [SerializeField] private GameObject m_Obj_JumpPointPre;
        [SerializeField] private GameObject m_Obj_NpcPointPre;

        [SerializeField] private UITexture m_TexEffect;
        [SerializeField] private GameObject m_Obj_Root;

        Camera uiCamera;
        Camera mapViewCamera;

        SpiritCityRoom spiritRoom;

        /// <summary>
        /// Marker per NPC, filled in InitUI and read by ShowNpcPoint, so both must walk the same
        /// NPC list.
        /// </summary>
        private Dictionary<JapanNPC, GameObject> m_NpcObjList = new Dictionary<JapanNPC, GameObject>();

        /// <summary>
        /// Orthographic half-height of the map camera, in world units.
        /// </summary>
        [HideInInspector]
        public float CameraSize = 92f;
        /// <summary>
        /// Local offset of the map camera under the room root; the camera looks straight down from
        /// here.
        /// </summary>
        [HideInInspector]
        public Vector3 CameraPos = new Vector3(0, 10, 0);
        /// <summary>
        /// Markers keyed by role ID; only the local player's marker is added.
        /// </summary>
        Dictionary<uint, GameObject> mapPlayerPoints = new Dictionary<uint, GameObject>();

        GameObject selfPoint;

        /// <summary>
        /// World units per map unit: a player 10 world units east of the city root sits 40 map
        /// units to the right, and a map click is scaled by the same 0.25 on the way back.
        /// </summary>
        private float mapWorldValue = 0.25f;
        /// <summary>
        /// Jump markers keyed by the same byte ID as the room's jump points; that ID is what
        /// OnClickJump receives.
        /// </summary>
        private Dictionary<byte, GameObject> mapJumpPointDir = new Dictionary<byte, GameObject>();

        private Vector3 EndPointPos;
        /// <summary>
        /// Time the skill-in-use tip was last shown, used to show it at most once every 3 seconds.
        /// </summary>
        private float displayTipsTime;
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spiritmapwnd);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(this.m_Btn_Close).onClick = (x) => { this.Close(); };
            UIEventListener.Get(this.m_Tex_MapShow.gameObject).onClick = ClickMap;
            uiCamera = GameObject.Find("UI Root").transform.Find("Camera").GetComponent<Camera>();
            // The room is fetched once at awake; camera parenting, markers and jumps all go
            // through this reference.
            spiritRoom = AppInterface.RoomModule.GetRoom() as SpiritCityRoom;
            SafeArea.AddComponent(transform.Find("Panel_20/Root/TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_20/Root/BL"), ESafeArea.Left);
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_spiritmapwnd;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            this.CreateCamera();
            this.InitUI();
        }

        protected virtual void CreateCamera()
        {
            if (this.mapViewCamera == null)
            {
                var go = new GameObject("SpiritMapViewCamera");
                this.mapViewCamera = go.AddComponent<Camera>();
                // Parented to the room root, so CameraPos is relative to the room.
                this.mapViewCamera.transform.parent = spiritRoom.RoomRoot;
                this.mapViewCamera.transform.localPosition = CameraPos;
                // A pitch of 90 degrees points the camera straight down, giving the top-down view.
                this.mapViewCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
                if (this.mapViewCamera.GetComponent<AudioListener>() != null)
                {
                    this.mapViewCamera.GetComponent<AudioListener>().enabled = false;
                }
                // Clearing only depth keeps whatever was already drawn behind the map view.
                this.mapViewCamera.clearFlags = CameraClearFlags.Depth;
                this.mapViewCamera.cullingMask = 1 << LayerMask.NameToLayer("Ground");
                this.mapViewCamera.orthographic = true;
                this.mapViewCamera.orthographicSize = this.CameraSize;
                this.mapViewCamera.farClipPlane = 100;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (this.mapViewCamera != null)
            {
                // CreateCamera rebuilds the camera on the next show, so it exists only while the
                // window is visible.
                UnityEngine.Object.Destroy(this.mapViewCamera.gameObject);
                this.mapViewCamera = null;
            }
            if (m_TexEffect.mainTexture != null)
            {
                // Frees the screenshot texture captured by OnShowWndAnysic.
                UnityEngine.Object.Destroy(m_TexEffect.mainTexture);
                m_TexEffect.mainTexture = null;
            }
        }

        private void ClickMap(GameObject go)
        {
            RaycastHit hit;
            // Click position in the world space of the UI camera that received the click.
            Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition);

            m_EndPoint.transform.position = pos;
            // Moving the end marker there and reading its local position turns the click into map
            // units, and the 0.25 scale turns those into world units; map y becomes world z in the
            // ray below.
            Vector2 spritePos = (m_EndPoint.transform.localPosition) * mapWorldValue;

            // Casts down from height 5 for up to 100 units onto the Ground layer; when nothing is
            // hit, the click is ignored and the end marker stays as it was.
            if (Physics.Raycast(new Vector3(spritePos.x + 200, 5, spritePos.y), Vector3.down, out hit, 100, 1 << (int)CameraLayer.Ground))
            {
                m_EndPoint.SetActive(true);
                EndPointPos = hit.point;
                AppInterface.RoomModule.GetRoom().AutoMoveToTargetPos(hit);

                // Once the auto move starts, the window fades out and closes.
                StartCoroutine(OnShowWndAnysic());

            }
        }

        void OnClickJump(byte id)
        {
            // When the room forbids jumping at this moment, the click does nothing.
            if (!this.spiritRoom.CheckPlayerCanJumpArea())
            {
                return;
            }
            else
            {

                // Jump area 5 is refused while the leading spirit has a skill in use; the tip
                // appears at most once per 3 seconds, so repeated clicks do not stack messages.
                if (id == 5 && CSingleton<ClientSpirit>.Singleton.LeadingSpirit != null && CSingleton<ClientSpirit>.Singleton.LeadingSpirit.isUseSkill)
                {

                    if ((Time.time - displayTipsTime) > 3f)
                    {
                        displayTipsTime = Time.time;
                        UIMessageMgr.ShowMessageTips(Localization.Get("请先取消已使用的精灵技能!"));
                    }
                    return;
                }
            }

            string name = CSingleton<ClientSpirit>.Singleton.GetSpiritAreaNameByArea((ClientSpirit.eSpiritCityJumpArea)id);
            UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("是否前往{0}区域"), name),
                () =>
                {
                    // Being within 5 world units of the chosen jump point counts as already there,
                    // and no jump happens.
                    if ((this.spiritRoom.JumpingPointObj[id].transform.position - this.spiritRoom.LocalPlayer.player.transform.position).magnitude < 5f)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("已在此区域"));
                        return;
                    }

                    if (this.spiritRoom.LocalPlayer.agent.enabled)
                    {
                        // Clears any navigation path first, so an earlier map-click move does not
                        // carry on after the jump.
                        this.spiritRoom.LocalPlayer.agent.ResetPath();
                    }

                    this.spiritRoom.JumpAreaByID(id);
                    UIMessageMgr.ShowMessageTips(name);
                    StartCoroutine(OnShowWndAnysic());
                }
            );
        }

        void OnClickNpc(uint id)
        {
        }

        void Update()
        {
            // Only the player marker tracks every frame; jump and NPC markers are placed once, in
            // InitUI.
            this.ShowPlayerPoint();
        }

        void InitUI()
        {
            m_Tex_MapShow.SetMainTexture("SpiritImage/", "Spirit_Map_Main");
            m_Tex_MapBG.SetMainTexture("SpiritImage/", "Spirit_Map_Bg");

            // player pos;
            selfPoint = GameObject.Instantiate(m_PlayerPointPrefab, this.m_PlayerRoot.transform);
            // The self marker is stored under the local role ID.
            selfPoint.SetActive(true);
            mapPlayerPoints.Add(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, selfPoint);

            foreach (KeyValuePair<byte, GameObject> p in spiritRoom.JumpingPointObj)
            {
                GameObject go = GameObject.Instantiate(m_Obj_JumpPointPre, this.m_PlayerRoot.transform);
                go.SetActive(true);
                go.name = p.Key.ToString();
                mapJumpPointDir[p.Key] = go;
                // Each jump marker's label shows the area name for its key.
                go.transform.GetChild(0).GetComponent<UILabel>().text = CSingleton<ClientSpirit>.Singleton.GetSpiritAreaNameByArea((ClientSpirit.eSpiritCityJumpArea)p.Key);
                UIEventListener.Get(go).onClick = (gobj) =>
                {
                    // The foreach variable is scoped per iteration, so each marker's handler
                    // passes its own key.
                    this.OnClickJump(p.Key);
                };
            }

            var npcList = spiritRoom.GetNpcList();
            for (int i = 0; i < npcList.Count; i++)
            {
                GameObject go = GameObject.Instantiate(m_Obj_NpcPointPre, this.m_PlayerRoot.transform);
                go.SetActive(true);
                // The ID is declared inside the loop, so each handler captures its own NPC's ID.
                var id = npcList[i].Config.f_NpcID;
                go.name = id.ToString();
                go.transform.GetChild(0).GetComponent<UILabel>().text = npcList[i].Config.f_NpcName;
                this.m_NpcObjList[npcList[i]] = go;
                UIEventListener.Get(go).onClick = (gobj) =>
                {
                    this.OnClickNpc(id);
                };
            }

            // Positions are set once the marker dictionaries are filled, since both methods look
            // markers up there.
            this.ShowJumpPoint();
            this.ShowNpcPoint();
        }

        void ShowPlayerPoint()
        {
            Vector3 pos = (this.spiritRoom.LocalPlayer.player.transform.position - spiritRoom.SpriteCityRoot.transform.position) / mapWorldValue;
            selfPoint.transform.localPosition = new Vector3(pos.x, pos.z, 0);

            // Hides the destination marker when the player marker comes within 5 map units of it,
            // which at the 0.25 scale is 1.25 world units.
            if ((m_EndPoint.transform.localPosition - selfPoint.transform.localPosition).magnitude < 5f)
            {
                m_EndPoint.SetActive(false);
            }
        }

        void ShowJumpPoint()
        {
            foreach (KeyValuePair<byte, GameObject> p in spiritRoom.JumpingPointObj)
            {
                Vector3 pos = (p.Value.transform.position - spiritRoom.SpriteCityRoot.transform.position) / mapWorldValue;
                mapJumpPointDir[p.Key].transform.localPosition = new Vector3(pos.x, pos.z, 0);
            }
        }

        void ShowNpcPoint()
        {
            var npcList = spiritRoom.GetNpcList();

            for (int i = 0; i < npcList.Count; i++)
            {
                Vector3 pos = (npcList[i].transform.position - spiritRoom.SpriteCityRoot.transform.position) / mapWorldValue;
                this.m_NpcObjList[npcList[i]].transform.localPosition = new Vector3(pos.x, pos.z, 0);
            }
        }

        IEnumerator OnShowWndAnysic()
        {
            this.m_TexEffect.gameObject.SetActive(true);
            UIMessageMgr.ShowMsgEmptyMask(true, null);
            RapidBlurEffect.RenderStart();
            // Waits until the frame has rendered with the blur active, so the capture includes the
            // blur.
            yield return new WaitForEndOfFrame();
            m_TexEffect.mainTexture = CommonFunc.CaptureScreenshotNormal(Screen.width, Screen.height, TextureFormat.RGBA32);
            RapidBlurEffect.RenderEnd();
            // Hiding the map content leaves only the captured image on screen for the fade.
            m_Obj_Root.SetActive(false);

            // play ani
            WaitForSeconds wait = new WaitForSeconds(0.1f);
            float t = 0;
            // Alpha falls as 1 - t, with t rising 0.1 every 0.1 seconds, so the loop ends after
            // about nine steps (near 0.9 seconds) once alpha reaches 0.2.
            while (m_TexEffect.color.a > 0.2f)
            {
                m_TexEffect.color = Color.Lerp(Color.white, Color.clear, t);
                t += 0.1f;
                yield return wait;
            }

            // The mask stays up for the whole fade and is removed only after closing.
            this.Close();
            UIMessageMgr.ShowMsgEmptyMask(false, null);
        }
    }
}
