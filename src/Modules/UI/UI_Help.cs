/*
 * Shows a paged picture help window. OnShowWnd reads a HelpType from the extra data, loads its
 * config, and adds one page-indicator toggle per page when there is more than one page. refreshUI
 * draws the current page: one localized tip, arrows suited to the page position, and up to three
 * images. Each image loads from "Help/" as the type name plus a 1-based image number. The left and
 * right buttons move the page within bounds and redraw it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Modules.UI
{
    public class UI_Help : UIWndBase
    {
        [SerializeField]
        private GameObject BtnClose;

        [SerializeField]
        private Transform BtnLeft;

        [SerializeField]
        private Transform BtnRight;

        [SerializeField]
        private UITexture texture1;

        [SerializeField]
        private UITexture texture2;

        [SerializeField]
        private UITexture texture3;

        [SerializeField]
        private UILabel TipLabel;

        [SerializeField]
        UIGrid RedPointGrid;

        [SerializeField]
        private GameObject RedPointPrefab;

        /// <summary>
        /// The page number is 1-based; page 1 shows images 1 to 3.
        /// </summary>
        int curPageCount=1;
        Item_t_help config;
        HelpType type;
        List<UIToggle> redPointToggleList=new List<UIToggle>();

        [SerializeField]
        private UITextureEx m_Bg;

        /// <summary>
        /// 打开弹窗
        /// </summary>
        public static void Create(HelpType helpType, UIFlag hideFlag = UIFlag.none)
        {
                UIManager.ShowUISync(UIFlag.ui_help,UIFlag.ui_help,UIFlag.none,false,helpType,UIFlag.none);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_help;
        }

        protected override void Start()
        {
            base.Start();
            UIEventListener.Get(BtnClose).onClick = OnCloseClick;
            UIEventListener.Get(BtnLeft.gameObject).onClick = OnLeftClick;
            UIEventListener.Get(BtnRight.gameObject).onClick = OnRightClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null && wndData.ExData != null)
            {
                // The extra data must be a boxed HelpType, as passed by Create and
                // UI_FunctionHelpListening; any other boxed type makes the unboxing cast throw.
                type = (HelpType) wndData.ExData;
                config = Config_t_help.Singleton.GetItemByType(type);

               
                // The indicator grid appears only for help with more than one page.
                RedPointGrid.gameObject.SetActive(config.PageCount > 1);
                if (config.PageCount>1)
                {
                    for (var i = 0; i < config.PageCount; i++)
                    {
                        var chid= NGUITools.AddChild(RedPointGrid.gameObject, RedPointPrefab);
                        chid.SetActive(true);
                        redPointToggleList.Add(chid.GetComponent<UIToggle>());
                    }
                   
                }
                

                refreshUI();
            }

            m_Bg.SetMainTexture("CommonTex/","panel_bg_new_big");
        }

        void refreshUI()
        {
            //提示
            if (config.TextArray.Length >= curPageCount)
            {
                TipLabel.text = Localization.Get(config.TextArray[curPageCount - 1]);
            }
            else
            {
                TipLabel.text = "";
            }
            
            //左右箭头
            if(config.PageCount<=1){
                BtnLeft.gameObject.SetActive(false);
                BtnRight.gameObject.SetActive(false);
            }
            else
            {
                // The first page hides the left arrow, the last page hides the right arrow, and
                // middle pages show both.
                if( curPageCount == 1 ){
                    BtnLeft.gameObject.SetActive(false);
                    BtnRight.gameObject.SetActive(true);
                }else if(curPageCount == config.PageCount){
                    BtnLeft.gameObject.SetActive(true);
                    BtnRight.gameObject.SetActive(false);
                }else{
                    BtnLeft.gameObject.SetActive(true);
                    BtnRight.gameObject.SetActive(true);
                }

                for(int i=0;i<config.PageCount;i++)
                {
                    // Exactly one indicator, the one for the current page, is switched on.
                    redPointToggleList[i].value = i == curPageCount - 1;
                }
            }


            // All three slots are hidden first, so slots with no image on this page stay hidden.
            texture1.gameObject.SetActive(false);
            texture2.gameObject.SetActive(false);
            texture3.gameObject.SetActive(false);

            
            
            // Example: page 2 gives start_index 3, so the loop fills images 4, 5 and 6 into slots
            // 0, 1 and 2, then stops at 6. With only 5 images, just the first two slots show.
            int start_index = (curPageCount - 1) * 3;
            UITexture[] textures = new UITexture[] { texture1, texture2, texture3 };


            for (int i = start_index + 1; i <= config.ImageArray.Length; i++)
            {
                textures[(i - 1) % 3].gameObject.SetActive(true);
                getTexture(type, i, textures[(i - 1) % 3]);

                // A multiple of 3 is the last slot of the page, so the loop stops there.
                if (i % 3 == 0)
                {
                    break;
                }
            }
           
        }

        void getTexture(HelpType type, int index, UITexture texture)
        {
            // For example, image 4 of a type loads the asset named after that type followed by
            // "_4".
            string PrefabPath = type.ToString() + "_" + index.ToString();

            Common.MainImageAssetItem asset = new Common.MainImageAssetItem("Help/", PrefabPath);
            // The texture is assigned only when the asynchronous load finishes.
            asset.Load(() => {
                texture.mainTexture = asset.TexObject;
            });
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Only the background asset is unloaded on hide.
            m_Bg.UnloadAsset();
        }



        void OnCloseClick(GameObject go)
        {
            Close();
        }

        void OnLeftClick(GameObject go)
        {
            // The page stays at 1 when already on the first page; refreshUI still redraws it.
            if (curPageCount > 1)
            {
                curPageCount--;
            }

            refreshUI();
        }

        void OnRightClick(GameObject go)
        {
            // The page cannot pass the configured page count.
            if (curPageCount < config.PageCount)
            {
                curPageCount++;
            }

           

            refreshUI();
        }
    }
}
