/*
 * Box entry in the daily treasure list. It exposes its treasure id, and when a claim result names
 * that id it switches the box and button sprites to their claimed look and greys the label
 * outline.
 */
using UnityEngine;
using Modules.UI;
namespace Modules.UI
{
    public class DailyTreasureItemCtrl : MonoBehaviour
    {
        [SerializeField]
        UISprite getRewardBtnSpr;

        [SerializeField]
        UILabel getLbl;

        [SerializeField]
        UILabel degreeLbl;

        [SerializeField]
        UISprite boxSpr;

        bool isCanGet;
        uint treasureId;

        public uint GetTreasureID
        {
            get { return treasureId; }
        }

        /// <summary>
        /// 领取宝箱奖励
        /// </summary>
        /// <param name="boxId"></param>
        public void GetRewardHandle(uint boxId)
        {
            if (boxId == treasureId)
            {
                boxSpr.spriteName = "lihedakai";
                getRewardBtnSpr.spriteName = "btn_gray";
                getLbl.effectColor = new Color(164F / 255, 164F / 255, 164F / 255);
            }
        }

    }
}
