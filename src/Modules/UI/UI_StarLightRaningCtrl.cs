/*
 * Shows a ranking list together with a 3D model of one ranked player. Row data and the row count
 * come from UI_StarLightWnd (RankItemDataList, NowDataCount). UIWrapContentHelper recycles a fixed
 * set of UI_CellRankItem cells, which ResetPanel creates once, and calls OnInitializeItem to bind
 * each one. ShowCharacterImage removes the current model through Hide before loading the next one,
 * and both record the shown role in m_wnd.CurrShowRoleId.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_StarLightRaningCtrl : MonoBehaviour
    {
        [SerializeField] private UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField] private UILabel m_LabelMyRank;
        [SerializeField] private UIWrapContentHelper contentHelper;
        [SerializeField] private GameObject itemPrefab;
        [SerializeField] private UI_StarLightWnd m_wnd;
        private List<UI_CellRankItem> rankItemList = new List<UI_CellRankItem>();
        NewPlayer.UIPlayer mSelfCharacter = null;
        private ClientData.Sex_Type m_SelectedSex;

        public void Awake()
        {
            contentHelper.onInitItem = OnInitializeItem;
        }

        /// <summary>
        /// wrapIndex picks the pooled cell and minIndex picks the data row; a row at or past
        /// NowDataCount hides the cell. Example: with 12 rows, minIndex 12 hides that cell.
        /// </summary>
        private void OnInitializeItem(GameObject go,int wrapIndex,int minIndex,int maxIndex)
        {
            if(m_wnd.NowDataCount > minIndex)
            {
                this.rankItemList[wrapIndex].gameObject.SetActive(true);
                this.rankItemList[wrapIndex].InitInfo(m_wnd.RankItemDataList[minIndex]);
            }
            else
            {
                this.rankItemList[wrapIndex].gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            // A rank of 0 shows the not-ranked text instead of a number.
            bool isOnRank = ClientActivity.Singleton.MyRank != 0 ? true : false;
            string myRank = ClientActivity.Singleton.MyRank.ToString();
            string notOnRank = Localization.Get("未上榜");
            m_LabelMyRank.text = isOnRank ?  myRank : notOnRank;
            // Resets paging to the first page and makes the first role current before the list is
            // rebuilt.
            ClientActivity.Singleton.CurrPage = 0;
            m_wnd.CurrShowRoleId = ClientActivity.Singleton.GetFirstRoleID();
            UICoroutine.uiCoroutine.StartCoroutine(ResetPanel(true));
        }

        public IEnumerator ResetPanel(bool isResetPanel)
        {
            // A wait indicator covers the rebuild and is cleared at the end.
            UIMessageMgr.ShowMsgWait(true, "");
            // Cells are created from itemPrefab only once; later calls reuse the cells already in
            // rankItemList.
            if(!this.contentHelper.WasInitPrefab)
            {
                List<GameObject> newObjList = this.contentHelper.PrepareCell(itemPrefab);
                for(int i = 0, count = newObjList.Count; i < count; i++)
                {
                    UI_CellRankItem itemRaning = newObjList[i].GetComponent<UI_CellRankItem>();
                    this.rankItemList.Add(itemRaning);
                }
            }
            // Waits one frame after preparing the cells before setting the scroll value and the
            // item range.
            yield return null;
            contentHelper.SetScrollBarValue(0);
            contentHelper.SetItemRange(m_wnd.NowDataCount);
            // true resets the panel as well as the child positions; false only repositions the
            // children.
            if (isResetPanel)
                contentHelper.ResetPanelAndClildPos();
            else
                contentHelper.ResetChildPositions();
            UIMessageMgr.ShowMsgWait(false, "");
            yield break;
        }

        public void ShowCharacterImage(ClientData.OtherPlayerInfo info)
        {
            // Hide runs first, even for null info, so a null argument only removes the current
            // model and clears the role id.
            Hide();
            if(info != null)
            {
                for(int i = 0, count = rankItemList.Count; i < count; i++)
                {
                    if(rankItemList[i] != null)
                    {
                        rankItemList[i].RefreshState();
                    }
                }
                m_wnd.CurrShowRoleId = info.RoleID;
                UICoroutine.uiCoroutine.StartCoroutine(ShowSingleModel(info));
            }
        }

        IEnumerator ShowSingleModel(ClientData.OtherPlayerInfo data)
        {
            if (data != null)
            {
                bool isLoad = false;
                List<ClientData.ClientItemData> itemList = new List<ClientData.ClientItemData>();
                itemList.Clear();
                itemList = data.Equip;
                Common.AppInterface.GUIModule.ShowUIPlayer(data.ModelID, itemList,
                    (imagePlayer) =>
                    {
                        isLoad = true;
                        mSelfCharacter = imagePlayer;
                        // The model's parent is scaled to 90% and the model gets its own camera
                        // before it is handed to m_CharacterCtr.
                        imagePlayer.model.transform.parent.localScale =Vector3.one * 0.9f;
                        mSelfCharacter.CreateRoleCamera();
                        m_CharacterCtr.TargetPlayer = mSelfCharacter;
                        m_wnd.CurrShowRoleId = data.RoleID;
                    },
                     null, true, true,true);
                // Polls once per frame until the load callback sets isLoad, then waits one more
                // frame.
                while (!isLoad)
                {
                    yield return null;
                }
                yield return null;
            }
            yield break;
        }

        public void Hide()
        {
            // The texture control is detached first, then the model, its camera and its manager
            // entry (looked up by number) are destroyed and the reference is cleared.
            m_CharacterCtr.TargetPlayer = null;
            if (mSelfCharacter != null)
            {
                mSelfCharacter.Destroy();
                mSelfCharacter.DestroyRoleCamera();
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
                mSelfCharacter = null;
            }

            m_wnd.CurrShowRoleId = 0;
        }
    }
}
