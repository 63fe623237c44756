/*
 * Shows one permission of a position as a labelled checkbox and reports whether it is ticked.
 * InitItem sets the label from the permission name and ticks the box from one bit of a permission
 * mask. The bit is chosen by the permission's enum value.
 */
using UnityEngine;
using ClientData;
namespace Modules.UI
{
    public class Cell_PosRightContent : MonoBehaviour
    {

        [SerializeField]
        UILabel conetentLbl;

        [SerializeField]
        UICheckBox checkBox;

        private ePosJurisdiction posJusisdiction;

        private GameObject mObj;

        private int currPosIndex;

        public bool isSelect
        {
            get
            {
                return checkBox.value;
            }
        }

        public ePosJurisdiction PosJusisdiction
        {
            get
            {
                return posJusisdiction;
            }
        }

        //显示上控制的GameObject
        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }

        public void InitItem(ePosJurisdiction posJus, uint right)
        {
            conetentLbl.text = Localization.Get(string.Format("DanceGroup_Right_{0}", posJus.ToString()));
            checkBox.value = false;
            posJusisdiction = posJus;
            // The enum value is the bit number tested in RefreshStatusByRight.
            currPosIndex = (int)posJus;

            RefreshStatusByRight(right);

            CachedGameObject.SetActive(true);
        }

        public void RefreshStatusByRight(uint right)
        {
            //校验对应bit的值 
            string tempStrRight = System.Convert.ToString(right, 2);
            int increaseCount = 7 - tempStrRight.Length;
            if (increaseCount > 0)
            {
                //补齐数据
                for (int i = 0; i < increaseCount; i++)
                {
                    tempStrRight = "0" + tempStrRight;
                }
            }
            // A mask of 0 clears the box without reading any digit.
            if (tempStrRight != null && right > 0)
            {
                int index = 6 - currPosIndex;
                checkBox.value = tempStrRight[index] == '1' ? true : false;
            }
            else
            {
                checkBox.value = false;
            }
        }

        /// <summary>
        /// 清空选中状态
        /// </summary>
        public void ResetState()
        {
            checkBox.value = false;
        }

        public void SelectState()
        {
            checkBox.value = true;
        }
    }
}
