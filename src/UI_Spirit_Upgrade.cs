/*
 * Shows a spirit's level-up result. LoadInfo fills in the old and new levels, the attack, HP and
 * magic-point gains from the fight-level table for the spirit's group, and two skill icons. Show
 * then makes the object visible, and a click on the container hides it again. LoadInfo sets the
 * labels but does not activate the object, so Show is still needed.
 */
using System.Linq;

using Common;

using UnityEngine;
using JallaRa.Network.Utility;

public class UI_Spirit_Upgrade : MonoBehaviour
{
    [SerializeField] private UILabel lbl_OldLevel;
    [SerializeField] private UILabel lbl_NewLevel;
    [SerializeField] private UILabel lbl_ATK;
    [SerializeField] private UILabel lbl_HP;
    [SerializeField] private UILabel lbl_MP;

    [SerializeField] private UISprite skill1;
    [SerializeField] private UISprite skill2;

    [SerializeField] private UITextureEx bg;
    
    [SerializeField] private GameObject container;

    private ClientData.ClientSpiritData curSpirit;

    private void Awake()
    {
        UIEventListener.Get(container).onClick = OnClickScreen;
    }

    public void LoadInfo(ClientData.ClientSpiritData spirit, uint oldLevel, uint currentLevel)
    {
        curSpirit = spirit;
        
        uint spiritConfigGroupID = spirit.Config.f_Group;

        lbl_OldLevel.text = string.Format("Lv.{0}", oldLevel);
        lbl_NewLevel.text = string.Format("Lv.{0}", currentLevel);
        
        
        {
            // The texture is reloaded only when a different one is showing, so repeat loads reuse
            // the current background.
            if (bg.texName != "bg_Upgrade")
            {
                bg.SetMainTexture("SpiritImage/", "bg_Upgrade");
            }
        }


        // Both rows are matched on the group ID and the exact level, and FirstOrDefault gives null
        // when no row matches.
        var oldConfig = Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritConfigGroupID && x.f_Level == oldLevel);
        var currentConfig = Config_t_spirit_fight_monsterlevel.Singleton.Array.FirstOrDefault(x => x.f_SpiritID == spiritConfigGroupID && x.f_Level == currentLevel);
        // If either level has no row, all three stat labels show N/A rather than a partial result.
        if (oldConfig == null || currentConfig == null)
        {
            lbl_ATK.text = "N/A";
            lbl_HP.text = "N/A";
            lbl_MP.text = "N/A";
        }
        else
        {
            uint oldATK = oldConfig.f_Attack;
            uint newATK = currentConfig.f_Attack;
            // Each gain is the new value minus the old one, so attack 120 before and 150 after
            // shows +30.
            lbl_ATK.text = string.Format("+{0}", (newATK - oldATK).ToString());
            
            uint oldHP = oldConfig.f_HP;
            uint newHP = currentConfig.f_HP;
            lbl_HP.text = string.Format("+{0}", (newHP - oldHP).ToString());
            
            uint oldMP = oldConfig.f_MagicPoint;
            uint newMP = currentConfig.f_MagicPoint;
            lbl_MP.text = string.Format("+{0}", (newMP - oldMP).ToString());
        }
        
        

        // Icon names use the config's skill index plus one, so index 0 maps to sprite skill_1_1,
        // the same naming the skill cell uses.
        skill1.spriteName = string.Format("skill_1_{0}", curSpirit.Config.f_GainSkill + 1);
        skill2.spriteName = string.Format("skill_1_{0}", curSpirit.Config.f_PortabilitySkills + 1);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnClickScreen(GameObject go)
    {
        Close();
    }
}
