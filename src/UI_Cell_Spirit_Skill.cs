/*
 * Drives one skill cell in a spirit panel, and has two LoadInfo entry points. The battle-skill
 * LoadInfo shows a skill's name, description and icon. When the skill config allows levelling, it
 * also lists the upgrade materials and the currency cost, and enables the confirm button only if
 * every cost is covered. The other LoadInfo shows a carry, gain or full-skill description built
 * from the spirit's level config. Confirming an upgrade sends a request and sets a flag that the
 * next battle-skill LoadInfo reads to pick which of Train and Detail to show, and a broadcast
 * close message plays the tween back.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_Cell_Spirit_Skill : MonoBehaviour
{
    [SerializeField] private GameObject btn_Train;

    [SerializeField] private GameObject btn_Detail;

    [SerializeField] private UITweener tweener;

    [SerializeField] private UILabel lbl_Level;

    [SerializeField] private UISprite sprite_Skill;
    [SerializeField] private UITextureEx sprite_BattleSkill;

    [SerializeField] private UILabel lbl_SkillName;

    [SerializeField] private UILabel lbl_SkillDesc;

    [SerializeField] private UIScrollView scrollView;



    [SerializeField] private UISprite sprite_CostCurrency;

    [SerializeField] private UILabel lbl_CostAmount;

    [SerializeField] private GameObject btn_Confirm;

    [SerializeField] private UILabel lbl_Confirm;

    /// <summary>
    /// Material slots, filled in the order of the config's material list. In each slot, child 0
    /// holds the icon texture, child 1 the count label and child 2 the click target.
    /// </summary>
    [SerializeField] private List<GameObject> consumables;

    /// <summary>
    /// Maps each slot's click target to the item it shows, so OnClickConsumable can look the item
    /// up. Entries are overwritten on each load, never cleared.
    /// </summary>
    Dictionary<GameObject, ClientData.ClientItemData> dic_Consumables = new Dictionary<GameObject, ClientData.ClientItemData>();

    [SerializeField] private UILabel lbl_BattleSkillLevelMax_Hint;
    [SerializeField] private GameObject root_SkillUpgrade;
    
    
    
    private ClientData.ClientSpiritData spirit;
    private JallaRa.SpriteSkill spriteSkill;
    /// <summary>
    /// Set when an upgrade is confirmed, and read then reset to false by the next battle-skill
    /// LoadInfo.
    /// </summary>
    private bool isSkillUpgrade = false;

    private void Awake()
    {
        UIEventListener.Get(btn_Train).onClick = OnClickBtnTrain;
        UIEventListener.Get(btn_Detail).onClick = OnClickBtnDetail;
        foreach (var item in consumables)
        {
            // Child 2 is the click target here, and LoadInfo uses that same child as the key in
            // dic_Consumables.
            UIEventListener.Get(item.transform.GetChild(2).gameObject).onClick = OnClickConsumable;
        }

        UIEventListener.Get(btn_Confirm).onClick = OnClickSkillUpgrade;
        
        UIEventListener.Get(sprite_BattleSkill.gameObject).onClick = OnClickBattleSkillIcon;
        
        // Added in Awake and removed in OnDestroy, so the listener stays registered while the
        // object is inactive.
        Common.Messenger.Messenger.AddListener("Str_OnCloseSpiritLevelUpWnd", SetToDefault);
    }

    private void OnDestroy()
    {
        Common.Messenger.Messenger.RemoveListener("Str_OnCloseSpiritLevelUpWnd", SetToDefault);
    }

    public void LoadInfo(JallaRa.SpriteSkill skill, ClientData.ClientSpiritData spiritData)
    {
        spriteSkill = skill;
        
        sprite_Skill.gameObject.SetActive(false);
        sprite_BattleSkill.gameObject.SetActive(true);
        gameObject.SetActive(true);

        // The flag is read before it is cleared. Right after a confirmed upgrade the cell loads
        // with Detail showing; otherwise it loads with Train showing.
        if (isSkillUpgrade)
        {
            btn_Train.SetActive(false);
            btn_Detail.SetActive(true);
        }
        else
        {
            btn_Train.SetActive(true);
            btn_Detail.SetActive(false);
        }

        isSkillUpgrade = false;
        
        spirit = spiritData;

        lbl_Level.text = string.Format("Lv:{0}/{1}", skill.m_nSkillLevel, "10");
        lbl_SkillName.text = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritBattleSkillName(skill.m_nSkillID);
        lbl_SkillDesc.text = string.Format("[40528C]{0}[-]", CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritBattleSkillDESC(skill.m_nSkillID));

        string iconName = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritBattleSkillSpriteName(skill.m_nSkillID);
        sprite_BattleSkill.SetMainTexture("SpriteBattleSkillIcon/", iconName);
        
        // A skill with no config row hides both the max-level hint and the upgrade area, logs the
        // skill ID and stops here.
        var configSpiritBattleSkill = Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skill.m_nSkillID);
        if (configSpiritBattleSkill == null)
        {
            lbl_BattleSkillLevelMax_Hint.gameObject.SetActive(false);
            root_SkillUpgrade.SetActive(false);
            
            UnityEngine.Debug.Log("sth wrong with UI_Cell_Spirit_Skill.LoadInfo");
            UnityEngine.Debug.Log("skillID: " + skill.m_nSkillID);
            return;
        }


        // The material and price row is matched by both the skill ID and the spirit's config
        // group.
        Item_t_spirit_chara chara = Config_t_spirit_chara.Singleton.Array.FirstOrDefault(x =>
            x.f_SpiritSkill == skill.m_nSkillID && x.f_SpiritID == spiritData.Config.f_Group);
        // When f_LevelLimited is 1, only the max-level hint shows and the method returns before
        // any cost is filled in.
        if (Config_t_spirit_skill.Singleton.Array.FirstOrDefault(x => x.f_SkillID == skill.m_nSkillID)
                .f_LevelLimited == 1)
        {
            lbl_BattleSkillLevelMax_Hint.gameObject.SetActive(true);
            root_SkillUpgrade.SetActive(false);
            return;
        }
        lbl_BattleSkillLevelMax_Hint.gameObject.SetActive(false);
        root_SkillUpgrade.SetActive(true);



        List<ClientData.ClientItemData> list_ConsumableItem = new List<ClientData.ClientItemData>();
        // f_MaterialItem holds '|'-separated entries, each made of three comma-separated numbers
        // passed to CreateItem as two uints and an int. For example, "a,b,c|d,e,f" yields two
        // items.
        foreach (var material in chara.f_MaterialItem.Split('|'))
        {
            var array = material.Split(',');
            var item = ClientData.ClientItemData.CreateItem(uint.Parse(array[0]), uint.Parse(array[1]), int.Parse(array[2]));

            list_ConsumableItem.Add(item);
        }

        List<bool> list_OwnEnough = new List<bool>();
        // Material i fills slot i, so the config must not list more materials than there are
        // slots.
        for (int i = 0; i < list_ConsumableItem.Count; i++)
        {
            string spriteName = Config_t_item.Singleton.GetConfig(list_ConsumableItem[i].ItemID).f_IconName;
            consumables[i].transform.GetChild(0).GetComponent<UITextureEx>().SetMainTexture("ItemIcon/", spriteName);

            // Despite the names, ownCount is the amount the config requires and costCount is how
            // many the player holds. The label below shows held/required.
            uint ownCount = list_ConsumableItem[i].Count;
            uint costCount = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(list_ConsumableItem[i].ItemID);

            list_OwnEnough.Add(costCount >= ownCount);

            string costCountKStr;
            // Held counts of 1000 or more are shortened and rounded to one decimal, so 1500 shows
            // as 1.5K and 999 stays 999.
            if (costCount >= 1000)
            {
                costCountKStr = string.Format("{0}K", System.Math.Round(costCount / 1000.0f, 1));
            }
            else
            {
                costCountKStr = costCount.ToString();
            }
            
            consumables[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Format("{0}/{1}", costCountKStr, ownCount.ToString());



            dic_Consumables[consumables[i].transform.GetChild(2).gameObject] = list_ConsumableItem[i];
        }

        // The currency type comes from a string column and is narrowed to ushort for the sprite
        // lookup. The coin check adds one more entry to list_OwnEnough.
        uint currencyType = uint.Parse(chara.f_CoinPriceCurrency);
        sprite_CostCurrency.spriteName = Common.CommonFunc.GetCurrencySpriteName((ushort)currencyType);
        lbl_CostAmount.text = chara.f_CoinPriceNum;
        list_OwnEnough.Add(CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough((ClientData.MallCurrencyType)currencyType, uint.Parse(chara.f_CoinPriceNum)));

        // Enabled only if no entry is false, meaning every material and the coin price are
        // covered. With no materials listed, the coin check alone decides.
        bool isOwnEnough = !list_OwnEnough.Contains(false);
        Color enableBgColor = new Color(1f, 0.7647059f, 0.3764706f);
        Color disableColor = new Color(0.49019608f, 0.49019608f, 0.49019608f);
        // Turning off the BoxCollider is what blocks clicks; the sprite tint and label outline
        // colour only signal the state.
        btn_Confirm.GetComponent<BoxCollider>().enabled = isOwnEnough;
        btn_Confirm.GetComponent<UISprite>().color = isOwnEnough ? Color.white : Color.black;
        lbl_Confirm.effectColor = isOwnEnough ? enableBgColor : disableColor;
    }

    /// <summary>
    /// Non-battle view: shows the plain skill sprite, hides both Train and Detail, and leaves
    /// spriteSkill untouched.
    /// </summary>
    public void LoadInfo(ClientData.eSpiritTotalSkillStyle style, ClientData.ClientSpiritData spiritData)
    {
        spirit = spiritData;

        sprite_Skill.gameObject.SetActive(true);
        sprite_BattleSkill.gameObject.SetActive(false);
        gameObject.SetActive(true);
        btn_Train.SetActive(false);
        btn_Detail.SetActive(false);

        // The level config row for the current level supplies every chance and amount used below.
        var config = Config_t_spirit_level.Singleton.GetConfig(spiritData.CurrentLevel);
        switch (style)
        {
            case ClientData.eSpiritTotalSkillStyle.Carry:
                lbl_SkillName.text = Localization.Get("携带");
                lbl_Level.text = string.Format("Lv:{0}/{1}", spiritData.CurrentLevel, CSingleton<ClientData.ClientSpirit>.Singleton.max_SpiritLevel);
                sprite_Skill.spriteName = string.Format("skill_1_{0}", spiritData.Config.f_PortabilitySkills + 1);
                
                string str = "";
                string sformat = Localization.Get("[40528C]携带[-][ff517a]{0}[-][40528C]时，每分钟有[-][ff517a]{1}%[-][40528C]的几率获得[-][ff517a]{2}{3}[-]");
                // If the take type matches none of these branches, the description is set to an
                // empty string.
                if (spiritData.TakeSkillType == ClientData.eSpiritTakeSkillType.Gold)
                {
                    // Config chances are in ten-thousandths. For example, f_SkillCoin 250 gives
                    // 250 / 10000 * 100 = 2.5, which "0.##" prints as 2.5.
                    float rate = (float)config.f_SkillCoin / 10000 * 100;
                    str = string.Format(sformat, spiritData.Config.f_SpiritName, rate.ToString("0.##"), config.f_CoinNum, Localization.Get("金币"));
                }
                else if (spiritData.TakeSkillType == ClientData.eSpiritTakeSkillType.Exp)
                {
                    float rate = (float)config.f_SkillExp / 10000 * 100;
                    str = string.Format(sformat, spiritData.Config.f_SpiritName, rate.ToString("0.##"), config.f_ExpNum, Localization.Get("经验"));
                }
                else if (spiritData.TakeSkillType == ClientData.eSpiritTakeSkillType.PowerPoint)
                {
                    float rate = (float)config.f_SkillPower / 10000 * 100;
                    str = string.Format(sformat, spiritData.Config.f_SpiritName, rate.ToString("0.##"), config.f_PowerNum, Localization.Get("体力"));
                }
                else if (spiritData.TakeSkillType == ClientData.eSpiritTakeSkillType.Gift)
                {
                    float rate = (float)config.f_SkillPresent / 10000 * 100;
                    str = string.Format(sformat, spiritData.Config.f_SpiritName, rate.ToString("0.##"), config.PresendItem.ItemCount, Localization.Get("礼物随机包"));
                }
                
                lbl_SkillDesc.text = str;
                break;
            case ClientData.eSpiritTotalSkillStyle.PossitiveEffect:
                lbl_SkillName.text = Localization.Get("增益");
                lbl_Level.text = string.Format("Lv:{0}/{1}", spiritData.CurrentLevel, CSingleton<ClientData.ClientSpirit>.Singleton.max_SpiritLevel);
                sprite_Skill.spriteName = string.Format("skill_1_{0}", spiritData.Config.f_GainSkill + 1);
                
                string gainFormat = Localization.Get("[40528C]当您将[-][ff517a]{0}[-][40528C]携带在身边，让它陪伴您在游戏大厅房间进行的对局，结算时会额外获得[-][ff517a]{1}%[-][40528C]的[-][ff517a]{2}[-][40528C]增益哦。[-]");
                // Any gain type other than Gold uses the experience gain value.
                if (spiritData.GainSkillType == ClientData.eSpiritGainSkillType.Gold)
                {
                    float rate = (float)config.f_CoinGain / 10000 * 100;
                    lbl_SkillDesc.text = string.Format(gainFormat, spiritData.Config.f_SpiritName, rate.ToString("0.##"), Localization.Get("金币"));
                }
                else
                {
                    float rate = (float)config.f_ExpGain / 10000 * 100;
                    lbl_SkillDesc.text = string.Format(gainFormat, spiritData.Config.f_SpiritName, rate.ToString("0.##"), Localization.Get("经验"));
                }
                break;
            case ClientData.eSpiritTotalSkillStyle.FullSkill:
                // Only the first entry of SpiritBelongSkill is used. If the list is null, the
                // name, icon and description keep whatever they showed before.
                lbl_Level.gameObject.SetActive(false);
                if (spiritData.SpiritBelongSkill != null)
                {
                    lbl_SkillName.text = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritStyleByEnum(spiritData.SpiritBelongSkill[0]);
                    sprite_Skill.spriteName = CSingleton<ClientData.ClientSpirit>.Singleton.GetSpiritSkillSpriteByEnum(spiritData.SpiritBelongSkill[0]);
                    sprite_Skill.width = 50;

                    // Each style inserts the spirit name into its own localized text, and an
                    // unlisted style shows N/A.
                    switch (spiritData.SpiritBelongSkill[0])
                    {
                        case ClientData.eSpiritStyle.Combaination:
                            lbl_SkillDesc.text = string.Format(Localization.Get("[40528C]您的精灵进化到[-][ff517a]3星[-][40528C]，就能学会[-][ff517a]合体技能[-][40528C]啦，在[-][ff517a]自由活动场景[-][40528C]中可以使用哦，使用后可以与[-][ff517a]{0}[-][40528C]合体，角色将进入[-][ff517a]合体形态[-][40528C]，将会展示给所有玩家看哦！[-]"), spiritData.Config.f_SpiritName);
                            break;
                        case ClientData.eSpiritStyle.Mount:
                            lbl_SkillDesc.text = string.Format(Localization.Get("[40528C]您的精灵进化到[-][ff517a]3星[-][40528C]，就能学会[-][ff517a]灵骑技能[-][40528C]啦，在[-][ff517a]自由活动场景[-][40528C]中可以使用哦，使用后[-][ff517a]{0}精灵[-][40528C]将化身灵骑，角色可以[-][ff517a]骑乘[-][40528C]上心爱的精灵，将会展示给所有玩家看哦！[-]"), spiritData.Config.f_SpiritName);
                            break;
                        case ClientData.eSpiritStyle.Transformation:
                            lbl_SkillDesc.text = string.Format(Localization.Get("[40528C]您的精灵进化到[-][ff517a]3星[-][40528C]，就能学会[-][ff517a]幻化技能[-][40528C]啦，在[-][ff517a]自由活动场景[-][40528C]中可以使用哦，使用后[-][ff517a]{0}[-][40528C]可幻化为全身光效，将会展示给所有玩家看哦！[-]"), spiritData.Config.f_SpiritName);
                            break;
                        case ClientData.eSpiritStyle.Incarnation:
                            lbl_SkillDesc.text = string.Format(Localization.Get("[40528C]您的精灵进化到[-][ff517a]3星[-][40528C]，就能学会[-][ff517a]化身技能[-][40528C]啦，在[-][ff517a]自由活动场景[-][40528C]中可以使用哦，使用后角色将化身为[-][ff517a]{0}[-][40528C]的形态，将会展示给所有玩家看哦！[-]"), spiritData.Config.f_SpiritName);
                            break;
                        default:
                            lbl_SkillDesc.text = "N/A";
                            break;
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Train and Detail swap visibility and drive the same tween forwards or backwards, so only one
    /// of them shows at a time.
    /// </summary>
    private void OnClickBtnTrain(GameObject go)
    {
        btn_Train.SetActive(false);
        btn_Detail.SetActive(true);

        tweener.PlayForward();
    }

    private void OnClickBtnDetail(GameObject go)
    {
        btn_Train.SetActive(true);
        btn_Detail.SetActive(false);

        tweener.PlayReverse();
    }

    /// <summary>
    /// Opens item info with the player's total held count and with the expiry taken from the item
    /// data bound in LoadInfo.
    /// </summary>
    private void OnClickConsumable(GameObject go)
    {
        uint count = CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(dic_Consumables[go].ItemID);
        Modules.UI.UI_ItemInfoWnd.Create(dic_Consumables[go].ItemID, count, dic_Consumables[go].ExpiredTime);
    }

    /// <summary>
    /// The request is sent only after the player confirms. The flag is set first so that the next
    /// battle-skill LoadInfo shows Detail.
    /// </summary>
    private void OnClickSkillUpgrade(GameObject go)
    {
        UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确定要消耗材料升级该技能吗？"), () =>
        {
            isSkillUpgrade = true;
            CSingleton<ClientData.ClientSpirit>.Singleton.SendUpgradeSpiritSkill(spirit.SingleID, spriteSkill.m_nSkillID);
        });
    }

    private void OnClickBattleSkillIcon(GameObject go)
    {
        // spriteSkill stays null until the battle-skill LoadInfo runs, so clicks before that do
        // nothing.
        if (spriteSkill != null)
        {
            Modules.UI.UI_Spirit_BattleSkill_DetailWnd.Create(spriteSkill);
        }
    }

    /// <summary>
    /// Plays the tween back when the close message arrives, but does not swap the Train and Detail
    /// buttons.
    /// </summary>
    private void SetToDefault()
    {
        tweener.PlayReverse();
    }
}
