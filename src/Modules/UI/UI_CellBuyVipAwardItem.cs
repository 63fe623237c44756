/*
 * Shows one reward in the goods-item control and appends "x" and the reward's count to the name
 * label's existing text.
 */
using UnityEngine; using GameHelper = JallaRa.GameHelper;

namespace Modules.UI
{
    public class UI_CellBuyVipAwardItem : MonoBehaviour
    {
        [SerializeField] public GoodsItemCtrl m_goodItemCtrl;
        [SerializeField] private UILabel m_LabelName;

        public void InitAward(GameHelper.RewardItem reward)
        {
            m_goodItemCtrl.Show(reward, false, true, false);
            m_LabelName.text = string.Format("{0}x{1}", m_LabelName.text, reward.ItemCount);
        }
    }
}
