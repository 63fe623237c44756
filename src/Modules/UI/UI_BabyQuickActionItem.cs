/*
 * Draws one button of the baby quick-action ring and decides whether its action is available right
 * now. The owning window calls Reset with a baby ID, an action type, a position and a handler.
 * Reset fills the label and icon from the type and tints the button cyan or white from IsOpen. A
 * click, wired in Start, runs IsOpen again against the current state. An open action is passed to
 * the handler; a closed one shows a message chosen by the NotOpenReason that IsOpen reported.
 */
using System;

using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    class UI_BabyQuickActionItem : UI_BaseWidget
    {
        /// <summary>
        /// Declaration order matters: the owning window lays out one button per value, in enum
        /// value order, around a circle, and these values run 0 to 7 in the order written.
        /// </summary>
        public enum Type
        {
            // 携带/休息
            TakeAndRest,
            // 喂养
            Feed,
            // 游戏
            Game,
            // 学习
            Study,
            // 物品
            ChildrenBag,
            // 宝宝旅行
            Travel,
            // 宝宝资料
            Data,
            // 亲子动作
            Action
        }

        /// <summary>
        /// Why an action is unavailable; IsOpen pairs None only with a true result.
        /// </summary>
        public enum NotOpenReason
        {
            None,
            // 等宝宝长大才开放
            OpenWhenChild,
            // 暂未开放
            NotImplement,
            // 亲子动作需要在室内才可用
            ActionEnableInRoom,
        }

        /// <summary>
        /// Implemented by the owning window, which receives the clicked item and reads ActionType
        /// from it.
        /// </summary>
        public interface IHanlder
        {
            void OnClick(UI_BabyQuickActionItem self);
        }

        [SerializeField] private GameObject m_button;
        [SerializeField] private UISprite m_sprite;
        [SerializeField] private UILabel m_label;
        [SerializeField] private BoxCollider m_boxCollider;
        private Type m_actionType;
        private IHanlder m_handler;
        /// <summary>
        /// Set by Reset and used to look up the baby whenever the label or availability is
        /// computed, so Reset must run before a click is handled.
        /// </summary>
        private uint m_babyID;

        public Type ActionType
        {
            get { return m_actionType; }
        }

        private string GetName(Type type)
        {
            switch (type)
            {
                case Type.TakeAndRest:
                    {
                        // The label follows carry state: a baby not carried by this player shows
                        // the carry text, and one carried by this player shows the rest text.
                        // GetName is only called from Reset, so the text stays as it was at that
                        // moment.
                        var isTake = !CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID).CarriedBySelf;
                        return Localization.Get(isTake ? "携带" : "休息");
                    }
                case Type.Feed:
                    return Localization.Get("喂养");
                case Type.Game:
                    return Localization.Get("游戏");
                case Type.Study:
                    return Localization.Get("学习");
                case Type.ChildrenBag:
                    return Localization.Get("儿童背包");
                case Type.Travel:
                    return Localization.Get("旅行");
                case Type.Data:
                    return Localization.Get("资料");
                case Type.Action:
                    return Localization.Get("亲子动作");
                default:
                    throw new InvalidOperationException("Unknown type: " + type);
            }
        }

        /// <summary>
        /// Maps each type to its icon sprite name; any value outside the enum throws instead of
        /// leaving the icon blank.
        /// </summary>
        private static string GetSpriteName(Type type)
        {
            switch (type)
            {
                case Type.TakeAndRest:
                    return "iconTake";
                case Type.Feed:
                    return "iconFed";
                case Type.Game:
                    return "iconGame";
                case Type.Study:
                    return "iconStudy";
                case Type.ChildrenBag:
                    return "iconChildBag";
                case Type.Travel:
                    return "iconTravel";
                case Type.Data:
                    return "iconData";
                case Type.Action:
                    return "iconDongZuo";
                default:
                    throw new InvalidOperationException("Unknown type: " + type);
            }
        }

        private void Start()
        {
            // Click wiring happens once per instance, and the click then works from whatever state
            // the latest Reset stored.
            UIEventListener.Get(m_button).onClick = OnClickButton;
        }

        public void Reset(uint babyID, Type actionType, Vector3 pos, IHanlder handler)
        {
            m_babyID = babyID;
            m_actionType = actionType;
            m_handler = handler;
            transform.localPosition = pos;
            gameObject.SetActive(true);
            // The GameObject is renamed after the type, for example Feed, so clones of the same
            // template can be told apart in the hierarchy.
            name = actionType.ToString();
            m_label.text = GetName(actionType);
            m_sprite.spriteName = GetSpriteName(actionType);
            var sprtie = m_button.GetComponent<UISprite>();

            NotOpenReason reason;
            // The tint shows availability only as of this Reset; OnClickButton calls IsOpen again,
            // so the colour never decides whether a click goes through.
            string colorName = this.IsOpen(out reason) ? "circleCyan" : "circleWhite";
            sprtie.spriteName = colorName;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match sets the reason. For example, Travel
        /// with the travel switch off reports NotImplement even at the Baby stage, because the
        /// stage check comes second. Travel, Study and ChildrenBag are closed at the Baby stage,
        /// and Action is closed while BabyHouseOpened is true.
        /// </summary>
        private bool IsOpen(out NotOpenReason reason)
        {
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_BabyTravel)
                && m_actionType == Type.Travel)
            {
                reason = NotOpenReason.NotImplement;
                return false;
            }
            if ((m_actionType == Type.ChildrenBag || m_actionType == Type.Study || m_actionType == Type.Travel)
                && CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID).EnumStage == BabyInfo.Stage.Baby)
            {
                reason = NotOpenReason.OpenWhenChild;
                return false;
            }
            if (m_actionType == Type.Action && CSingleton<ClientBaby>.Singleton.BabyHouseOpened)
            {
                reason = NotOpenReason.ActionEnableInRoom;
                return false;
            }
            reason = NotOpenReason.None;
            return true;
        }

        private void OnClickButton(GameObject go)
        {
            NotOpenReason reason;
            // Availability is checked again here instead of relying on the button colour set in
            // Reset.
            if (this.IsOpen(out reason))
            {
                m_handler.OnClick(this);
            }
            else
            {
                string msg;
                switch (reason)
                {
                    case NotOpenReason.OpenWhenChild:
                        msg = Localization.Get("喂养到儿童期后开放");
                        break;
                    case NotOpenReason.NotImplement:
                        msg = Localization.Get("暂未开放，敬请期待");
                        break;
                    case NotOpenReason.ActionEnableInRoom:
                        msg = Localization.Get("携带到房间（例如精灵城），才能使用亲子动作");
                        break;
                    // None cannot reach this switch, because IsOpen pairs None only with true.
                    default:
                        throw new InvalidOperationException("Unknown reason: " + reason);
                }

                UIMessageMgr.ShowMessageBoxOnlyOK(msg);
            }
        }
    }
}
