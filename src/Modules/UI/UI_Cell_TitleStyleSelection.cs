/*
 * Clickable title-style cell. A click on an obtained title shows its highlight, stores the
 * TitleInfo in ClientHonor, and broadcasts two messages so other cells can hide their highlight
 * and listeners can react. A click on a title not yet obtained only shows a localized tip.
 */
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Cell_TitleStyleSelection : MonoBehaviour
    {
        public TitleInfo titleInfo { get; set; }

        [SerializeField] private GameObject selectedEffect; //已选中的特效

        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickCell;
        }

        private void OnClickCell(GameObject go)
        {
            // titleInfo must be assigned before the first click, because it is dereferenced here.
            if (titleInfo.IsGot)
            {
                selectedEffect.SetActive(true);
                CSingleton<ClientHonor>.Singleton.styleSelection_titleInfo = titleInfo;
                Messenger<UI_Cell_TitleStyleSelection>.Broadcast("HideOtherSelectedEffect", this);
                Messenger<TitleInfo>.Broadcast("TitleStyleSelectionBeClicked", titleInfo);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("款式未解锁"));
            }
        }
    }
}
