/*
 * Shows an outfit on a 3D character over a blurred screenshot background. OnShowWnd reads the
 * ClothsShowParam, counts how many outfit items are default fashion, and shows the detail button
 * only when at least one item is not a default. The button opens UI_ClothsShowDetailWnd with the
 * same parameter object, and OnHideWnd destroys the character.
 */
namespace Modules.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using ClientData;
    using Common;
    using NewPlayer;
    using UnityEngine;
    public class UI_ClothsShowRoughlyWnd : UIWndBase
    {
        [SerializeField]
        private UICharacterTextureCtrl m_TxCtrl;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnShowDetail;
        [SerializeField]
        private UITexture textureBG;

        private UIPlayer m_PlayerMode;

        private ClothsShowParam m_CurClothsShowParam;

        private byte m_ModelID;

        private List<ClientItemData> m_CurShowClothsData;

        private List<uint> m_defaultCloths = new List<uint>();

        private int m_defaultClothCount;

        /// <summary>
        /// Passed between windows as ExData; modelID defaults to 1 and the outfit list starts
        /// empty.
        /// </summary>
        public class ClothsShowParam
        {
            public byte modelID = 1;
            public List<ClientItemData> curShowClothsData = new List<ClientItemData>();
        }

        public static void CreateUI(ClothsShowParam clothsShowParam)
        {
            UIManager.ShowUISync(Modules.UI.UIFlag.ui_world, Modules.UI.UIFlag.ui_cloths_show_roughly, Modules.UI.UIFlag.none, false, clothsShowParam, Modules.UI.UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_cloths_show_roughly;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_BtnClose).onClick = this.OnClickClose; 
            UIEventListener.Get(this.m_BtnShowDetail).onClick = this.OnClickShowDetail;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            RapidBlurEffect.RenderStart();
            // The capture happens right after blur rendering starts and is stored as this window's
            // background.
            this.textureBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(this.gameObject.layer), new Rect(0f, 0f, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();

            if (wndData != null)
            {
                this.m_CurClothsShowParam = (ClothsShowParam)wndData.ExData;
                this.m_ModelID = m_CurClothsShowParam.modelID;
                
                //展示服装列表
                this.m_CurShowClothsData = m_CurClothsShowParam.curShowClothsData;
            }

            //当前默认服装数量
            m_defaultClothCount = 0;
            GetDefaultClothCount();
            // Example: an outfit of 3 items, 2 of them default, gives 2 ≠ 3, so the detail button
            // is shown; when every item is default, it is hidden.
            if (m_defaultClothCount != m_CurShowClothsData.Count)
            {
                m_BtnShowDetail.SetActive(true);
            }
            else
            {
                m_BtnShowDetail.SetActive(false);
            }

            SetActiveByRoot(true);

            this.StartCoroutine(AysncShowModel());
        }

        /// <summary>
        /// Starts the character load and yields one frame without waiting for the callback, so
        /// m_PlayerMode can still be null after the coroutine ends.
        /// </summary>
        IEnumerator AysncShowModel()
        {
            AppInterface.GUIModule.ShowUIPlayer(m_ModelID, m_CurShowClothsData, delegate (UIPlayer result)
                {
                    m_PlayerMode = result;
                    // The role camera is created with an explicit size here, unlike the detail
                    // window.
                    m_PlayerMode.CreateRoleCamera(1296,720);
                    m_TxCtrl.TargetPlayer = m_PlayerMode;
                });
            yield return null;
        }

        private void OnClickShowDetail(GameObject go)
        {
            // Checks the unfiltered outfit list; removing default items happens inside the detail
            // window.
            if (m_CurClothsShowParam.curShowClothsData.Count > 0)
            {
                UI_ClothsShowDetailWnd.Create(this.m_CurClothsShowParam);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("当前没有需要详情展示的装备"));
            }
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The character is destroyed only if the load callback has already run, but the
            // controller's target is cleared in every case.
            if (m_PlayerMode != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_PlayerMode.number);
                m_PlayerMode = null;
            }
            m_TxCtrl.TargetPlayer = null;
        }

        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(this.UIID);
        }

        private void GetDefaultClothCount()
        { 
            Dictionary<uint, Item_t_default_fashion> localConfig = Config_t_default_fashion.Singleton.configDic;
            // The default-ID list is built from config only the first time and reused after that,
            // because it stays on the window.
            if (m_defaultCloths.Count==0)
            {
                for (uint i = 1; i <= localConfig.Count; i++)
                {
                    for (int j = 0; j < localConfig[i].ClothesID.Length; j++)
                    {
                        m_defaultCloths.Add(localConfig[i].ClothesID[j]);
                    }
                }
            }

            for (int i = 0; i < m_CurShowClothsData.Count; i++)
            { 
                for (int j = 0; j < m_defaultCloths.Count; j++)
                {
                    // The break counts each outfit item at most once, even if its ID appears more
                    // than once in the defaults.
                    if (m_CurShowClothsData[i].ItemID == m_defaultCloths[j])
                    {
                        m_defaultClothCount++;
                        break;
                    }
                }
            }
        }
    }
}
