/*
 * Runs the baby mall's sort-order popup. Start builds the localized option texts, names each
 * option label by its index and marks the current ClientMall sort type. Picking a label stores its
 * index as the new sort type, asks the baby mall window to redisplay its goods and closes the
 * popup. Opening replays the popup's tweens from the start.
 */
using UnityEngine;
using ClientData;
using JallaRa.Network;
using JallaRa.Network.Utility;

//宝宝商城筛选

namespace Modules.UI
{
    public class UI_Popup_BabyMallFiltrate : MonoBehaviour
    {
        [SerializeField]
        private GameObject btn_Filtrate;
        [SerializeField]
        private GameObject btn_Close;
        [SerializeField]
        private UILabel lblCurrnetChoose;
        [SerializeField]
        private GameObject root;
        [SerializeField]
        private Transform cellRoot;
        [SerializeField]
        private Transform chooseSp;
        [SerializeField]
        private Transform tweenRoot;

        private UILabel[] lblCell;
        private UITweener[] tweens;

        /// <summary>
        /// Static and built on first Start, so every instance shares one array. Its order must
        /// match eMallGoodsSortType, because indices are cast to that enum.
        /// </summary>
        private static string[] ContentText =null;

        void Start()
        {
            if (ContentText == null)
            {
                ContentText = new string[] { Localization.Get("默认排序"), Localization.Get("打折优先"), Localization.Get("钻石优先"), Localization.Get("点券优先"), Localization.Get("金币优先"),
                Localization.Get("价格由高到低"), Localization.Get("价格由低到高"),
                     };
            }
            UIEventListener.Get(btn_Filtrate).onClick = OnClickOpen;
            UIEventListener.Get(btn_Close).onClick = OnClickClose;

            if (lblCell == null)
            {
                // Labels are found once and named "0", "1" and so on, so OnClickChooseOne can read
                // the index back from the name.
                lblCell = cellRoot.GetComponentsInChildren<UILabel>();
                for (int i = 0; i < lblCell.Length; i++)
                {
                    lblCell[i].name = i.ToString();
                    UIEventListener.Get(lblCell[i].cachedGameObject).onClick = OnClickChooseOne;
                    lblCell[i].text = Localization.Get(ContentText[i]);
                }
            }
            int currIndex = (int)CSingleton<ClientMall>.Singleton.CurrentSortType;
            lblCurrnetChoose.text = Localization.Get(ContentText[currIndex]);
            // The marker is moved onto the chosen label, then raised 17 local units.
            chooseSp.position = lblCell[currIndex].cachedTransform.position;
            chooseSp.localPosition += new Vector3(0, 17);
            tweens = tweenRoot.GetComponents<UITweener>();
            // Tweens stay off until OnClickOpen restarts them.
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].enabled = false;
            }
            root.SetActive(false);
        }
        /// <summary> 商城筛选按钮设置隐藏 </summary>
        public void SetMallFiltrateActive(bool isActive)
        {
            // Any open popup is closed first. The filter button is toggled only when its state
            // differs.
            if (root.activeSelf)
            {
                root.SetActive(false);
            }
            if (isActive && !btn_Filtrate.activeSelf)
            {
                btn_Filtrate.SetActive(isActive);
            }
            else if (!isActive && btn_Filtrate.activeSelf)
            {
                btn_Filtrate.SetActive(isActive);
            }
        }
        #region 回调方法
        public void OnClickOpen(GameObject go)
        {
            root.SetActive(true);
            for(int i = 0; i < tweens.Length; ++i)
            {
                tweens[i].ResetToBeginning();
                tweens[i].PlayForward();
            }
        }
        public void OnClickClose(GameObject go)
        {
            root.SetActive(false);
        }
        private void OnClickChooseOne(GameObject go)
        {
            // The name set in Start is the option index, so it doubles as the sort type.
            int index = int.Parse(go.name);
            lblCurrnetChoose.text = Localization.Get(ContentText[index]);
            chooseSp.position = lblCell[index].cachedTransform.position;
            chooseSp.localPosition += new Vector3(0, 17);
            // Goods are re-sorted only when the choice changes; the popup closes in either case.
            if ((int)CSingleton<ClientMall>.Singleton.CurrentSortType != index)
            {
                CSingleton<ClientMall>.Singleton.CurrentSortType = (eMallGoodsSortType)index;
                ((UI_BabyMallWnd)UIManager.GetUIWnd(UIFlag.ui_baby_mall)).ShowGoodsBySort();
            }
            OnClickClose(null);
        }
        #endregion
    }
}
