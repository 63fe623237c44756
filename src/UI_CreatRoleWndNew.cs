/*
 * Character-creation window. On awake it wires the sex tags, head icons, drag rotation and
 * buttons. On show it loads the head icon textures, the UI effect model, the gift window, a random
 * nickname and a directional light. Selecting a head icon (clicked directly, chosen through a sex
 * tag, or defaulted when loading finishes or the gift window closes) highlights it, tweens the
 * icons, renders the selected role into the character texture and broadcasts the 1-based choice.
 * Confirm validates the nickname and sends the create request. Success or failure arrives through
 * the messenger. OnHideWnd and RemoveMessage undo what the show and register steps set up.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

public class UI_CreatRoleWndNew : UIWndBase {
    [SerializeField]
    private GameObject m_CharacterCtrl;

    [SerializeField]
    private GameObject m_BtnSure;
    [SerializeField]
    private GameObject m_BtnRandomName;
    [SerializeField]
    private UIInput m_InputName;
    [SerializeField]
    private UI_TagManager tagManager;

    [SerializeField]
    private List<UITexture> AllHeadIcon;
    [SerializeField]
    private List<GameObject> AllSelect;

    private GameObject stagePlayerRoot;
    private GameObject uiModelLight;

    private int currentIndex;
    private TweenPosition tempTween;

    private ClientData.Sex_Type playerSex;

    private string SensitiveWords = "";

    private MainImageAssetItem m_IconElem;
    private EffectAssetItem m_ModelAsset;
    private GameObject m_ModelRoot;
    private UITexture tempRender;

    protected override void SetWndFlag() {
        m_UIID = UIFlag.ui_create_role_new;
    }

    public override void InitWndOnAwake() {
        base.InitWndOnAwake();

        // The player stage root is looked up by name in the scene. Drag rotation and the rotation
        // reset on selection both act on it.
        stagePlayerRoot = GameObject.Find("PlayerRoot");

        tagManager.onChooseHandle += OnChangeTag;
        UIEventListener.Get(m_BtnSure).onClick += OnClickMakeSure;

        UIEventListener.Get(m_BtnRandomName).onClick = OnClickRandomBtn;

        for (int i = 0; i < AllHeadIcon.Count; i++) {
            UIEventListener.Get(AllHeadIcon[i].gameObject).onClick = OnClickSelectRole;
        }
        UIEventListener.Get(m_CharacterCtrl).onDrag += OnDragCharacter;

        // The character control's texture receives the selected role's render in GetRoleCamera.
        tempRender = m_CharacterCtrl.GetComponent<UITexture>();

        SafeArea.AddComponent(transform.Find("Panel/Anchor_Left"), ESafeArea.Left);
        SafeArea.AddComponent(transform.Find("Panel/Anchor_BR"), ESafeArea.Right);
    }

    public override void RegisterMessage() {
        base.RegisterMessage();

        // Every listener added here has a matching removal in RemoveMessage.
        Messenger.AddListener("OnCreateRoleSuc", OnCreateSuc);
        Messenger<string>.AddListener("OnCreateRoleFailed", OnCreateFailed);
        EventDelegate.Add(m_InputName.onSubmit, OnNameChange);
        Common.Messenger.Messenger.AddListener("ItemRewardWndClose", this.OnShowCollectRewardEnd);
        Common.Messenger.Messenger.AddListener("FinishLoading", this.FinishLoading);

    }

    public override void OnShowWnd(UIWndData wndData) {
        base.OnShowWnd(wndData);
        Analysis.AnalysisManager.TrackCommonEvent(Analysis.AnalysisEventType.CLICK_CREATE_ROLE_START);
        for (int i = 0; i < AllHeadIcon.Count; i++) {
            // A per-iteration copy is taken so each load callback writes to its own icon slot.
            int index = i;
            OnLoadTexture(index, m_IconElem);
        }

        LoadModel();
        ShowGift();
        SetPlayerNickName();

        GetUIModelLight();
    }


    private void FinishLoading() {
        OnClickSelectRole(AllHeadIcon[0].gameObject);
    }

    public void OnLoadTexture(int m_Index, MainImageAssetItem m_IconElem) {
        // The config ID is the icon position + 5, so icon 0 uses default fashion 5 and icon 3 uses
        // 8.
        Item_t_default_fashion m_Data = Config_t_default_fashion.Singleton.GetConfig((uint)(m_Index + 5));
        m_IconElem = new MainImageAssetItem("CreatRole/", m_Data.f_SetIcon);
        m_IconElem.Load(() => {
            AllHeadIcon[m_Index].mainTexture = m_IconElem.TexObject;
        });
    }

    public void LoadModel() {
        // The guard prevents a second load while this window still holds the asset item.
        if (m_ModelAsset == null) {
            m_ModelAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Character_001");
            m_ModelAsset.Load(OnLoadModelHandel);
        }
    }

    private void OnLoadModelHandel() {
        // The effect is parented to the window and reset to an identity local transform.
        m_ModelRoot = GameObject.Instantiate(m_ModelAsset.Prefab) as GameObject;
        m_ModelRoot.transform.parent = this.transform;
        m_ModelRoot.transform.localPosition = Vector3.zero;
        m_ModelRoot.transform.localRotation = Quaternion.identity;
        m_ModelRoot.transform.localScale = Vector3.one;
        m_ModelRoot.SetActive(true);

        Debug.Log("=======m_IsLoadModelFinished==========");
    }
    /// <summary>
    /// 截屏获取玩家动态头像
    /// </summary>

    private void GetRoleCamera() {
        // Assigns the selected role's render texture only while none is set, so the first texture
        // obtained is kept.
        if (tempRender.mainTexture == null && AppInterface.SelectRoleModule.GetSelectRole() != null) {
            tempRender.mainTexture = AppInterface.SelectRoleModule.GetSelectRole().TempRender;
        }
    }

    /// <summary>
    /// The light hangs on the window's parent rather than the window itself. Each show creates a
    /// new one, and OnHideWnd destroys it.
    /// </summary>
    private void GetUIModelLight(float intensity = 0.75f) {
        uiModelLight = new GameObject("UILight");
        uiModelLight.transform.parent = transform.parent;
        uiModelLight.transform.localEulerAngles = new Vector3(8, 155, 180);

        Light lightComponent = uiModelLight.AddComponent<Light>();
        lightComponent.color = Color.white;
        lightComponent.intensity = intensity;
        lightComponent.type = LightType.Directional;
        lightComponent.shadows = LightShadows.None;
    }

    private void ShowGift() {
        UI_CreatReward.ShowItemRewardWnd(Config_t_default_fashion.Singleton.GetGift());
    }

    private void OnShowCollectRewardEnd() {
        OnClickSelectRole(AllHeadIcon[0].gameObject);
    }

    //	旋转玩家
    private void OnDragCharacter(GameObject go, Vector2 delta) {
        float speed = 10;
        // Horizontal drag is negated and scaled by 10 and the frame time. A 30-pixel drag in a
        // 0.02 s frame turns the stage by -6 degrees about the up axis.
        float delt = -delta.x * speed * Time.deltaTime;
        stagePlayerRoot.transform.Rotate(Vector3.up * delt);
    }

    //	点击头像选择角色
    private void OnClickSelectRole(GameObject go = null) {
        if (go == null) {
            return;
        }

        stagePlayerRoot.transform.localEulerAngles = new Vector3(0, 0, 0);
        // next is the 1-based position of the clicked icon. An unknown object gives FindIndex -1,
        // so next is 0 and every highlight is turned off.
        int next = AllHeadIcon.FindIndex(item => item.gameObject.Equals(go)) + 1;
        for (int i = 0; i < AllSelect.Count; i++) {
            AllSelect[i].SetActive(next - 1 == i);
            // The selected slot shows its highlight and hides its sibling "box". All other slots
            // do the reverse.
            AllSelect[i].transform.parent.Find("box").gameObject.SetActive(!(next - 1 == i));
        }

        // currentIndex starts at 0, meaning no selection, so the tweens run only when the choice
        // changes.
        if (currentIndex != next) {
            PlayIconTween(currentIndex, next);
        }
        currentIndex = next;
        AppInterface.SelectRoleModule.CameraRenderTexture();

        GetRoleCamera();

        Messenger<uint>.Broadcast("RaySelectRoleUI", (uint)next);
    }

    //	切换漫舞--英气
    private void OnChangeTag(int index) {
        // The tag index is cast to a sex. Girl selects the first icon, and any other value selects
        // the fifth (position 4).
        playerSex = (ClientData.Sex_Type)(byte)index;
        if (playerSex == ClientData.Sex_Type.Girl) {
            OnClickSelectRole(AllHeadIcon[0].gameObject);
        } else {
            OnClickSelectRole(AllHeadIcon[4].gameObject);
        }
    }

    /// <summary>
    /// Both indices are 1-based. An old index of 0 means no icon is raised, so only the forward
    /// tween plays.
    /// </summary>
    private void PlayIconTween(int OldIndex, int newIndex) {
        if (OldIndex != 0) {
            tempTween = AllHeadIcon[OldIndex - 1].GetComponent<TweenPosition>();
            tempTween.PlayReverse();
        }

        tempTween = AllHeadIcon[newIndex - 1].GetComponent<TweenPosition>();
        tempTween.PlayForward();

    }

    private void OnClickMakeSure(GameObject go) {
        // Creation is refused with a tip when SelectRole.isIndexCurrent() returns true.
        if (SelectRole.SelectRole.isIndexCurrent()) {
            UIMessageMgr.ShowMessageTipsById("SelectRole_MakeSureChracterRight");
            return;
        }

        string strNickName = m_InputName.value;

        // Validation runs in this order: blank name, sensitive words, then length. The
        // sensitive-word check receives the name by reference and fills SensitiveWords with the
        // matches used in the tip.
        if (strNickName.Trim() == string.Empty) {
            UIMessageMgr.ShowMessageTipsById("CreateRole_EmptyNick");
            return;
        }
        if (FilterSensitiveWords.IsContainSensitiveWords(ref strNickName, out SensitiveWords)) {
            UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), SensitiveWords));
            return;
        }
        if (strNickName.Length > ClientPlayer.NickNameLengthLimit) {
            UIMessageMgr.ShowMessageTips(Localization.Get("昵称过长"));
            return;
        }
        // currentIndex is 1-based, so currentIndex + 4 gives icon 1 the value 5. That matches the
        // config ID used when its icon was loaded.
        CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgCreateRole(strNickName, (byte)(currentIndex + 4));
    }

    private void OnCreateSuc() {
        // On success the window hides itself and the world UI is loaded.
        UIManager.HideUIWnd(UIID);
        CSingleton<GameLogic>.Singleton.LoadWorldUI(true);
    }

    private void OnCreateFailed(string strError) {
        UIMessageMgr.ShowMessageTips(Localization.Get(strError));
    }

    private void SetPlayerNickName() {
        m_InputName.value =
        Config_t_name.Singleton.GetRandomName();
    }

    private void OnNameChange() {
        // On submit, the typed name is cut to the nickname length limit.
        m_InputName.value = Common.CommonFunc.GetStringByLength(m_InputName.value, ClientPlayer.NickNameLengthLimit);
    }

    private void OnClickRandomBtn(GameObject go) {
        string spriteName = m_BtnRandomName.GetComponent<UISprite>().spriteName;
        SetPlayerNickName();
    }

    /// <summary>
    /// Removes the tag and drag handlers added on awake, disposes the role-selection module, and
    /// destroys the light and model created on show.
    /// </summary>
    public override void OnHideWnd() {
        base.OnHideWnd();

        tagManager.onChooseHandle -= OnChangeTag;
        UIEventListener.Get(m_CharacterCtrl).onDrag -= OnDragCharacter;

        AppInterface.SelectRoleModule.Dispose();

        if (uiModelLight != null) {
            GameObject.Destroy(uiModelLight);
        }
        uiModelLight = null;
        stagePlayerRoot = null;

        if (m_ModelAsset != null) {
            m_ModelAsset.Destroy();
        }
        if (m_ModelRoot != null) {
            GameObject.Destroy(m_ModelRoot);
        }
    }

    /// <summary>
    /// Mirrors RegisterMessage, removing each listener it added.
    /// </summary>
    public override void RemoveMessage() {
        base.RemoveMessage();

        Messenger.RemoveListener("OnCreateRoleSuc", OnCreateSuc);
        Messenger<string>.RemoveListener("OnCreateRoleFailed", OnCreateFailed);
        EventDelegate.Remove(m_InputName.onSubmit, OnNameChange);
        Common.Messenger.Messenger.RemoveListener("ItemRewardWndClose", this.OnShowCollectRewardEnd);
        Common.Messenger.Messenger.RemoveListener("FinishLoading", this.FinishLoading);
    }
}
