/*
 * Shows one honour quest: its description, the reward items for the player's sex, and one action
 * state chosen from the quest state. Show stores the quest and the owning UI_Master_HonourWnd,
 * which the goto and reward clicks use afterwards. Reward item controls are created under the grid
 * on demand and kept for reuse across Show calls.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Master_HonourQuest : MonoBehaviour
    {
        [SerializeField]
        UILabel labelContent;
        [SerializeField]
        GameObject btnGoto;
        [SerializeField]
        GameObject btnReward;
        [SerializeField]
        GameObject BtnNo;
        [SerializeField]
        GameObject BtnAlreadyGet;

        [SerializeField]
        UIScrollView scrollView;
        [SerializeField]
        UIGrid grid;
        List<GoodsItemCtrl> goodsItemCtrls = new List<GoodsItemCtrl>();

        UI_Master_HonourWnd baseHonourWnd;

        ClientQuestData quest;

        void Awake()
        {
            UIEventListener.Get(btnGoto).onClick = OnClickGoto;
            UIEventListener.Get(btnReward).onClick = OnClickReward;
        }

        public void Show(ClientQuestData quest,UI_Master_HonourWnd wnd)
        {
            baseHonourWnd = wnd;
            this.quest = quest;
            labelContent.text = quest.ConfigData.f_Describe;
            // An accepted quest shows the goto button only when f_JumpPanel is 1, and the
            // no-button marker otherwise. Completed shows the reward button and HasReward shows
            // the already-got marker. Any other state shows none of the four.
            bool isJump = quest.ConfigData != null && quest.ConfigData.f_JumpPanel == 1;
            btnGoto.SetActive(quest.EState == JallaRa.eQuestState.eQuestState_Accepted && isJump);
            btnReward.SetActive(quest.EState == JallaRa.eQuestState.eQuestState_Completed);
            BtnNo.SetActive(quest.EState == JallaRa.eQuestState.eQuestState_Accepted && !isJump);
            BtnAlreadyGet.SetActive(quest.EState == JallaRa.eQuestState.eQuestState_HasReward);

            List<ClientData.ClientItemData> items = GameHelper.ParseItemList((CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy) ?
                quest.ConfigData.f_MaleReward : quest.ConfigData.f_FemaleReward, true);

            // Hides every pooled control first, so controls left over from a quest with more
            // rewards do not stay on screen.
            for (int i = 0, max = goodsItemCtrls.Count; i < max; ++i)
            {
                goodsItemCtrls[i].Hide();
            }

            // Controls are reused by index, and new ones are created only past the pool size. For
            // example, a pool of 3 and 5 items reuses controls 0 to 2 and creates two more.
            for (int i = 0, max = items.Count; i < max; ++i)
            {
                if (goodsItemCtrls.Count > i)
                {
                    goodsItemCtrls[i].Show(items[i], false, false, true, false, 0, 
                        false, true, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
                }
                else
                {
                    GoodsItemCtrl ctrl = GoodsItemCtrl.Create(grid.gameObject);
                    ctrl.Show(items[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
                    ctrl.SetScale(0.5f);

                    ctrl.AddScrollView(scrollView);
                    goodsItemCtrls.Add(ctrl);
                }
            }

            grid.Reposition();

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void OnClickGoto(GameObject go)
        {
            // 跳出该窗口
            if(quest.ConfigData.f_Event == 93 || quest.ConfigData.f_Event == 99 || quest.ConfigData.f_Event == 107)
            {
                // Only events 93, 99 and 107 ask the honour window to jump; for any other event
                // value the click does nothing.
                baseHonourWnd.JumpToDirectory();
            }
        }

        void OnClickReward(GameObject go)
        {
            // Submits the quest by its config task ID. The click does not check the quest state
            // itself; Show activates this button only in the Completed state.
            CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(quest.ConfigData.f_TaskId);
        }
    }
}
