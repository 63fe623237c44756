/*
 * Full-screen preview of one clothing item worn by a player model inside a 3D scene. OnShowWnd
 * reads the Payload, falling back to the player's own model id and equipped cloth; Start then runs
 * loadModel, which builds the model with the previewed item put on. Only after the model is ready
 * is the scene loaded; its callback parents scene, model and camera under one root and loads a
 * camera animation chosen by the model's gender. The camera renders into a temporary RenderTexture
 * shown on ui_Tx, and a share button is added once the animation ends. OnHideWnd releases the
 * texture and destroys the scene, assets and UI character.
 */
using Common;
using Modules.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_ClothSceneWnd : UI_AutoSortDepthWnd
{
    /// <summary>
    /// 玩家模型图片
    /// </summary>
    public UITexture ui_Tx;
    /// <summary>
    /// 玩家模型对应的相机对象
    /// </summary>
    public Camera camera;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public GameObject btnBack;

    /// <summary>
    /// 展示面板
    /// </summary>
    public GameObject m_Panel;

    /// <summary>
    /// 服装展示场景项
    /// </summary>
    private ClothSceneItem clothScene;
    /// <summary>
    /// 摄像机动画项
    /// </summary>
    private AnimAssetItem aniAssetItem;
    /// <summary>
    /// 服装场景的父节点
    /// </summary>
    private GameObject sceneRoot;
    /// <summary>
    /// 玩家模型数据
    /// </summary>
    private NewPlayer.UIPlayer uiPlayer;

    /// <summary>
    /// 场景数据
    /// </summary>
    private Item_t_cloth_scene clothSceneItem;
    /// <summary>
    /// 衣服物品数据
    /// </summary>
    private ClientItemData clientItemData;

    /// <summary>
    /// Objects the share flow should hide; OnShowWnd clears it and re-adds the back button, so
    /// repeated shows do not add duplicates.
    /// </summary>
    private List<GameObject> gameObjectsNeedHide = new List<GameObject>();

    private List<ClientItemData> currentEquipedCloth;

    private uint modelId;

    protected override UIFlag UIFlag
    {
        get
        {
            return UIFlag.ui_clothscene;
        }
    }

    /// <summary>
    /// Set as the window data's ExData; a modelId of 0 or a null currentEquipedCloth makes
    /// OnShowWnd fill in the player's own values.
    /// </summary>
    public class Payload
    {
        public NewPlayer.UIPlayer uiPlayer;
        public Item_t_cloth_scene clothSceneItem;
        public ClientItemData clientItemData;
        public List<ClientItemData> currentEquipedCloth;
        public uint modelId;
    }


    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();
        UIEventListener.Get(btnBack).onClick = ClickGoBack;
    }

    protected override void Start()
    {
        // The coroutine is started on UICoroutine.uiCoroutine, not on this window; it needs
        // modelId, currentEquipedCloth and clientItemData already set by OnShowWnd.
        UICoroutine.uiCoroutine.StartCoroutine(loadModel());
        base.Start();
    }

    IEnumerator loadModel()
    {
        bool isLoad = false;
        List<ClientItemData> clothList = null;
        // The equipped outfit is split into separate clothes before the model is built from them.
        CSingleton<ClientItem>.Singleton.IdolCombinationSplitClothList(currentEquipedCloth,
            ref clothList);
        AppInterface.GUIModule.ShowUIPlayer(modelId,
            clothList,
            result =>
            {
                isLoad = true;
                uiPlayer = result;

                // Removes a worn piece with the same item id before the previewed item is put on
                // with its colour variant.
                var clothData = clothList.Find(x => x.ItemID == clientItemData.ItemID);
                if (clothData != null)
                {
                    uiPlayer.PutOffOneCostumes(clothData);
                }

                uiPlayer.PutOnOneCostumesWithDiscolor(clientItemData);
            },
            JallaRa.Network.Utility.CSingleton<ClientSpirit>.Singleton.LeadingSpirit,
            false,
            true,
            true);
        // Waits one frame at a time until the ShowUIPlayer callback has stored the model.
        while (!isLoad)
            yield return null;

        //模型创建以后，才可以开始创建场景，以免挡了视线
        sceneRoot = new GameObject("ClothScene");
        clothScene = new ClothSceneItem(clothSceneItem.f_ScenePath + @"/", clothSceneItem.f_SceneName);
        clothScene.Load(LoadClothSceneComplete);
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);

        if (gameObjectsNeedHide != null)
            gameObjectsNeedHide.Clear();

        Payload payload = (Payload)wndData.ExData;
        clothSceneItem = payload.clothSceneItem;
        clientItemData = payload.clientItemData;
        modelId = payload.modelId;
        currentEquipedCloth = payload.currentEquipedCloth;
        // Zero means no model was given, so the player's own model is used.
        if (modelId == 0)
        {
            modelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
        }
        if (currentEquipedCloth == null)
        {
            currentEquipedCloth = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
        }
        gameObjectsNeedHide.Add(btnBack);
    }

    protected void LoadClothSceneComplete()
    {
        GameObject scenePrefab = UnityEngine.Object.Instantiate(clothScene.Prefab, new Vector3(0f, 0f, 0f), Quaternion.identity, this.transform) as GameObject;
        scenePrefab.transform.parent = sceneRoot.transform;
        scenePrefab.transform.localScale = new Vector3(1, 1, 1);

        // Model and camera move under the same root as the scene, so the whole group keeps its
        // layout when the root is moved.
        uiPlayer.model.transform.parent = sceneRoot.transform;
        uiPlayer.model.ResetModelScale();
        uiPlayer.model.transform.position = new Vector3(0f, 0f, 0f);
        uiPlayer.model.transform.rotation = Quaternion.Euler(0f,0f, 0f);
        camera.transform.parent = sceneRoot.transform;

        // A gender value of 0 in the default-fashion config picks Boy and the male animation
        // folder; any other value picks Girl and the female folder.
        ClientData.Sex_Type sex = Config_t_default_fashion.Singleton.GetConfig(modelId).f_Gender == 0 ? ClientData.Sex_Type.Boy : ClientData.Sex_Type.Girl;
        aniAssetItem = new AnimAssetItem(sex == ClientData.Sex_Type.Girl ? AnimAssetHelp.SubFolder_Female : AnimAssetHelp.SubFolder_Male, clothSceneItem.f_CameraAni, false);
        aniAssetItem.Load(LoadCameraAniComplete);
      
        // The root is placed at x = 5000 only after its children are attached, carrying the scene,
        // model and camera together.
        sceneRoot.transform.position = new Vector3(5000f, 0, 0);
    }

    protected void LoadCameraAniComplete()
    {
        camera.gameObject.SetActive(true);
        camera.fieldOfView = 30; // 摄像机的初始化偏转角度设置
        camera.farClipPlane = 35;

        Debug.Log(camera.gameObject.transform.localPosition.x);

        string clipName = "cameramove";
        AnimationClip clip = aniAssetItem.AnimClip;
        ui_Tx.enabled = true;

        // A screen-sized temporary texture is taken here and must be handed back with
        // ReleaseTemporary, which OnHideWnd does.
        RenderTexture rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);// 使用屏幕大小
        rt.antiAliasing = 2; // 设置反走样
        rt.filterMode = FilterMode.Bilinear; // 设置纹理的读取模式
        rt.wrapMode = TextureWrapMode.Clamp; // 设置纹理的空间模式
        camera.targetTexture = rt; // 设置摄像机目标纹理，将摄像机的渲染目标设置为创建的rt纹理

        ui_Tx.mainTexture = camera.targetTexture; // 设置UITexture的纹理为摄像机的渲染目标纹理

        Animation animation = camera.gameObject.AddComponent<Animation>();// 给摄像机添加一个Animation组件
        // The loaded clip is added under the fixed name "cameramove" so Play can find it.
        animation.AddClip(clip, clipName);
        animation.Play(clipName);

        StartCoroutine(WaitAnimationEnd(animation));
    }

    private IEnumerator WaitAnimationEnd(Animation animation)
    {
        // Polls every frame until the camera animation stops playing.
        while (animation.isPlaying)
        {
            yield return null;
        }

        //播放完动画，重新刷新相机下的偏转值
        if (camera != null)
        {
            var localPosition = camera.gameObject.transform.localPosition;
            // After the animation only the camera's local x is reset to -0.08; y and z stay where
            // the animation left them.
            camera.gameObject.transform.localPosition = new Vector3(-0.08f, localPosition.y, localPosition.z);
        }

        //子显示
        if (PreUIID != UIFlag.ui_bag_preview)
        {
            var share = BtnShare.Create(m_Panel);
            share.gameObject.transform.localPosition = new Vector3(550, 300, 0);
            // The two callbacks hide the back button for the share capture and show it again
            // afterwards.
            share.LoadInfo(BtnShare.ShareStyle.FengXiang, UIFlag, () =>
            {
                btnBack.gameObject.SetActive(false);
            }, () =>
            {
                btnBack.gameObject.SetActive(true);
            }, gameObjectsNeedHide);
        }
    }

    public override void OnHideWnd()
    {
        base.OnHideWnd();
        // The texture is unlinked from the camera and the UITexture, the latter only when it still
        // points at it, before being returned to the temporary pool.
        if (camera != null && camera.targetTexture != null)
        {
            RenderTexture rt = camera.targetTexture;
            camera.targetTexture = null;
            if (ui_Tx != null && ui_Tx.mainTexture == rt)
                ui_Tx.mainTexture = null;
            RenderTexture.ReleaseTemporary(rt);
        }
        UnityEngine.Object.Destroy(sceneRoot);
        UI_CommonShareWnd.HideUI();

        if (aniAssetItem != null)
        {
            aniAssetItem.Destroy();
            aniAssetItem = null;
        }

        if (clothScene != null)
        {
            clothScene.Destroy();
            clothScene = null;
        }

        
        // The UI character created in loadModel is destroyed by its number through the player
        // manager.
        if (uiPlayer != null)
        {
            AppInterface.GUIModule.PlayerManager.DestroyUICharacter(uiPlayer.number);
        }
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    /// <param name="go"></param>
    void ClickGoBack(GameObject go)
    {
        this.Close();
    }
    private void ShowShare()
    {
        UI_CommonShareWnd.CreateUI(UIID, () =>
        {
            btnBack.gameObject.SetActive(false);
        }, () =>
        {
            btnBack.gameObject.SetActive(true);
        }, true);
    }

}
