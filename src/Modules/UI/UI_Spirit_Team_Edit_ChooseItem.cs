/*
 * Draws one spirit in the choose grid and turns clicks into pick or unpick requests on the owning
 * window. ShowUI reads the pick state from the window's static slot dictionary. A click asks
 * OnChooseSpiritChange for the result, updates only this cell's marks, and has the window redraw
 * its head row. The list is not re-sorted on click.
 */
using ClientData;
using UIAnimation;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// CF_Main_UI_Spirit_Team_Edit_ChooseItem的行为组件
    /// </summary>
    public class UI_Spirit_Team_Edit_ChooseItem : MonoBehaviour
    {
        [SerializeField] private UILabel m_Label_Name;
        [SerializeField] private UILabel m_Label_Level;
        [SerializeField] private UITextureEx m_Tex_Icon;
        [SerializeField] private GameObject m_Obj_BreakIcon;
        [SerializeField] private UISprite m_Sprite_Bg;
        [SerializeField] private GameObject m_Obj_AngleSign;
        [SerializeField] private UILabel m_Label_ChooseNum;
        [SerializeField] private GameObject m_Obj_ChooseCell;
        [SerializeField] private GameObject m_Btn_MoreInfo;

        [SerializeField] private GameObject[] stars = new GameObject[3];

        private ClientSpiritData spiritData;
        private UI_Spirit_Team_Edit_Choose chooseInterface;
        /// <summary>
        /// Cached pick state from the last ShowUI, flipped on each successful click; other cells
        /// are not updated when this one changes.
        /// </summary>
        private bool isChoosing;

        private void Start()
        {
            UIEventListener.Get(m_Sprite_Bg.gameObject).onClick = OnClickCell;
            UIEventListener.Get(m_Btn_MoreInfo.gameObject).onClick = OnClickMoreInfo;
        }

        public void ShowUI(ClientSpiritData data, UI_Spirit_Team_Edit_Choose inter)
        {
            this.gameObject.SetActive(true);
            spiritData = data;
            chooseInterface = inter;
            // Pick state is read fresh on every ShowUI, since wrap rows reuse cells for different
            // spirits.
            isChoosing = UI_Spirit_Team_Edit_Choose.CheckSpiritIsChoosing(data.SingleID);

            m_Label_Name.text = data.SpiritName;
            SpiritCommonDef.SetSpiritNameColor(m_Label_Name, (eSpiritQuality)data.Config.f_SpiritQuality);
            m_Label_Level.text = string.Format("Lv.{0}", data.CurrentLevel);
            m_Tex_Icon.SetMainTexture("ItemIcon/", Config_t_spirit.Singleton.GetConfigById(data.ConfigID).f_SpiritResources);
            m_Obj_BreakIcon.SetActive(data.m_bBreak);
            // The first starLevel star objects are shown: with 3 objects and star 2, objects 0 and
            // 1 show and object 2 hides.
            var starLevel = Config_t_spirit.Singleton.GetConfigById(data.ConfigID).f_SpiritStar;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i < starLevel);
            }
            m_Obj_AngleSign.SetActive(isChoosing);
            m_Obj_ChooseCell.SetActive(isChoosing);
            m_Sprite_Bg.spriteName = isChoosing ? "cell_choose" : "cell_bg";
            if (isChoosing) 
            {
                // The slot number shown is the dictionary key, 1 to 3.
                var index = UI_Spirit_Team_Edit_Choose.GetSpiritChoosingIndex(data.SingleID);
                m_Label_ChooseNum.text = string.Format("No.{0}", index);
            }
        }

        private void OnClickCell(GameObject go)
        {
            // The window has already changed the slots when this returns; the cell only mirrors
            // the result.
            var result = chooseInterface.OnChooseSpiritChange(spiritData);
            switch (result)
            {
                case UI_Spirit_Team_Edit_Choose.eSpiritTeamChooseRes.success:
                    // On success a spirit that was not picked has just been added, so its slot
                    // number is looked up after the change.
                    if (!isChoosing)
                    {
                        m_Obj_AngleSign.SetActive(true);
                        m_Obj_ChooseCell.SetActive(true);
                        m_Sprite_Bg.spriteName = "cell_choose";
                        var index = UI_Spirit_Team_Edit_Choose.GetSpiritChoosingIndex(spiritData.SingleID);
                        m_Label_ChooseNum.text = string.Format("No.{0}", index);
                    }
                    else 
                    {
                        m_Obj_AngleSign.SetActive(false);
                        m_Obj_ChooseCell.SetActive(false);
                        m_Sprite_Bg.spriteName = "cell_bg";
                    }
                    isChoosing = !isChoosing;
                    // Redraws the window's head row to match the changed slot.
                    chooseInterface.OnChangeChooseHead();
                    break;
                case UI_Spirit_Team_Edit_Choose.eSpiritTeamChooseRes.sameType:
                    // sameType and full leave every slot unchanged and only show a localized tip.
                    UIMessageMgr.ShowMessageTips(Localization.Get("同一编队中同一系列的精灵不能重复选择"));
                    break;
                case UI_Spirit_Team_Edit_Choose.eSpiritTeamChooseRes.full:
                    UIMessageMgr.ShowMessageTips(Localization.Get("队伍成员数已达上限"));
                    break;
            }
        }

        private void OnClickMoreInfo(GameObject go)
        {
            UI_Common_SpiritInfo.Create(spiritData);
        }

        public void HideUI()
        {
            this.gameObject.SetActive(false);
        }
    }
}
