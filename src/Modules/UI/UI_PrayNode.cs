/*
 * Shows a prayer story node window whose data arrives as a PrayNode in the window data. The title
 * is always set. A words-only node shows its content as given and hides the sprite. A sprite node
 * localizes its content, swaps the #### marker for blank space and moves spCurrency onto that gap
 * using NGUI's per-character positions. Other node types leave the content label untouched.
 */
using System;
using UnityEngine;
using Common;
using JallaRa;
using JallaRa.Network.Utility;


/** 祈福活动预发剧情节点页面 */
namespace Modules.UI
{
    public class PrayNode
    {
        public ePrayNodeType NodeType;                                                          //类型
        public string NodeContent;                                                              //内容
        public string Title;                                                                    //标题
    }
    public class UI_PrayNode : UIWndBase
    {
        [SerializeField]
        protected UITextureEx texBg;                                                             //大背景图
        [SerializeField]
        private GameObject btn_Back;                                                            //返回按钮
        [SerializeField]
        UILabel lblContent;                                                                     //花朵内容
        [SerializeField]
        private UILabel lblTitle;                                                               //标题显示
        [SerializeField]
        private UISprite spCurrency;                                                           //图片显示
        /// <summary>
        /// Added to the computed marker position before placing the sprite.
        /// </summary>
        public Vector2 offsetPos = new Vector2(20, 10);
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_activity_pray_node;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            UIEventListener.Get(btn_Back).onClick = OnClose;
            PrayNode data = (PrayNode)wndData.ExData;
            ShowContent(data);
        }
        void ShowContent(PrayNode node)
        {
            texBg.SetMainTexture("CommonTex", "panel_bg_new_big");
            lblTitle.text = node.Title;
            switch (node.NodeType)
            {
                case ePrayNodeType.OnlyWords:
                    // This path shows NodeContent as is, without the Localization lookup
                    // ShowSprite does.
                    lblContent.text = node.NodeContent;
                    spCurrency.gameObject.SetActive(false);
                    break;
                case ePrayNodeType.WithSprit:
                    ShowSprite(node);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Static scratch buffers shared by every instance; ShowSprite clears them on both exits so
        /// each call starts from empty lists.
        /// </summary>
        static BetterList<Vector3> mTempVerts = new BetterList<Vector3>();
        static BetterList<int> mTempIndices = new BetterList<int>();
        void ShowSprite(PrayNode node)
        {
            string contentStr = Localization.Get(node.NodeContent);
            string sprite = "    ";
            // The marker's index stays valid after the swap because the replacement is also four
            // characters long. LastIndexOf gives -1 when there is no marker, which matches no
            // character index below.
            int index = contentStr.LastIndexOf("####");
            contentStr = contentStr.Replace("####", sprite);
            lblContent.text = contentStr;

            string processedText = lblContent.processedText;
            //强制重构，感觉可以直接屏蔽了 - -
            lblContent.UpdateNGUIText();
            // UpdateNGUIText loads this label's font settings into NGUIText so the print call
            // measures the layout the label draws. The call then fills two vertices and one source
            // character index per printed character.
            NGUIText.PrintExactCharacterPositions(processedText, mTempVerts, mTempIndices);
            // Shifts the vertices by the label's pivot offset so they match the label's local
            // coordinates.
            lblContent.ApplyOffset(mTempVerts, 0);
            int found = -1;
            // The slot number found here, not the string index, selects the vertices, since
            // processed text can differ from the source string.
            for (int i = 0; i < mTempIndices.size; i++)
            {
                if (mTempIndices.buffer[i] == index)
                {
                    found = i;
                    break;
                }
            }
            if (found < 0)
            {
                spCurrency.gameObject.SetActive(false);
                mTempVerts.Clear();
                mTempIndices.Clear();
                return;
            }
            index = found;
            Vector2 spPos;
            // Index * 2 - 1 is the right edge of the character before the marker; an index of 0
            // uses the left edge of the marker itself.
            if (index == 0)
            {
                spPos.x = mTempVerts[0].x;
                spPos.y = (mTempVerts[0].y + mTempVerts[1].y) * 0.5f;
            }
            else
            {
                // Example: a marker found at slot 5 gives x from vertex 9, the far edge of slot 4,
                // and y halfway between vertices 8 and 9.
                spPos.x = mTempVerts[index * 2 - 1].x;//index是第一个字符，index-1则是最后一个字符
                spPos.y = (mTempVerts[index * 2 - 2].y + mTempVerts[index * 2 - 1].y) * 0.5f;
            }
            spCurrency.cachedTransform.localPosition = spPos + offsetPos;
            spCurrency.gameObject.SetActive(true);
            mTempVerts.Clear();
            mTempIndices.Clear();
        }

        protected virtual void OnClose(GameObject obj)
        {
            UIManager.HideUIWnd(this.UIID);
        }
    }
}
