/*
 * Fills one reward row with a challenge icon loaded from the ChallengeIcon folder, a difficulty
 * range label, and two fixed sets of BulimRewardItemCtrl slots for season and dan rewards. Init
 * rebuilds the whole row from a row cell, and Hide releases the row icon and every slot's icon.
 */
using UnityEngine;
using Common;
using ClientData;

namespace Modules.UI
{
    public class BulimRewardRowCellCtrl : MonoBehaviour
    {
        [SerializeField]
        UITexture iconTex;
        [SerializeField]
        UILabel diffRangeLbl;
        [SerializeField]
        BulimRewardItemCtrl[] seasonRewards;
        [SerializeField]
        BulimRewardItemCtrl[] danGradeRewards;


        MainImageAssetItem iconAsset = null;

        public void Init(BulimGatherRewardRowCell cell)
        {
            // Releasing first means each Init loads a fresh asset for this cell's icon name, and
            // the null check after ClearIcon always passes.
            ClearIcon();

            if (iconAsset == null)
            {
                iconAsset = new MainImageAssetItem("ChallengeIcon/",cell.iconName,true,false);
            }
            iconAsset.Load(() => { iconTex.mainTexture = iconAsset.TexObject; });
            
            diffRangeLbl.text = cell.diffRange;

            for (int i = 0;i<seasonRewards.Length;++i)
            {
                if (null == seasonRewards[i]) continue;
                // Each slot is hidden before the check, so a slot whose list entry is null stays
                // hidden, while BulimRewardItemCtrl.Init shows it again. Slots match list entries
                // by position, so slot i shows seasonList[i].
                seasonRewards[i].gameObject.SetActive(false);
                if (cell.seasonList[i] != null)
                {
                    seasonRewards[i].Init(cell.seasonList[i]);
                }
            }

            for (int i = 0; i < danGradeRewards.Length; ++i)
            {
                if (null == danGradeRewards[i]) continue;
                danGradeRewards[i].gameObject.SetActive(false);
                if (cell.danList[i] != null)
                {
                    danGradeRewards[i].Init(cell.danList[i]);
                }
            }


        }

        private void ClearIcon()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                iconTex.mainTexture = null;
            }
        }
        public void Hide()
        {
            ClearIcon();
            if (seasonRewards != null)
            {
                for (int i = 0; i < seasonRewards.Length; ++i)
                {
                    seasonRewards[i].ClearTex();
                }
            }

            if (danGradeRewards != null)
            {
                for (int i = 0; i < danGradeRewards.Length; ++i)
                {
                    danGradeRewards[i].ClearTex();
                }
            }
        }
    }
}
