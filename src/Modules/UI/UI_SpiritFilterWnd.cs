/*
 * A window where the player picks spirit filter options in five categories: style, star level,
 * rarity, skill style and attribute. Create stores the previous filter in a static field and opens
 * the window, passing the result callback as window data. On show, the previous selections are
 * copied into fresh lists, and one button is cloned per option under each category root. Two kinds
 * of map tie each button to its category and its value. Clicks arrive as a message carrying the
 * button, and each click adds or removes that value in its category's list. Closing builds a
 * SpiritFilter from the lists and hands it to the callback.
 */
using System;
using System.Collections.Generic;
using ClientData;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using UnityEngine;



namespace Modules.UI
{
    public class UI_SpiritFilterWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        UITextureEx bg;

        [SerializeField]
        GameObject btn_Close;

        [SerializeField]
        GameObject cell_Filter;

        [SerializeField]
        GameObject root_SpiritStyle;

        [SerializeField]
        GameObject root_SpiritStarLevel;

        [SerializeField]
        GameObject root_SpiritRarity;

        [SerializeField]
        GameObject root_SpiritSkillStyle;

        [SerializeField]
        GameObject root_SpiritRace;

        [SerializeField]
        UIScrollView scrollView_Style;

        [SerializeField]
        UIScrollView scrollView_StarLevel;

        [SerializeField]
        UIScrollView scrollView_Rarity;

        [SerializeField]
        UIScrollView scrollView_SkillStyle;

        [SerializeField]
        UIScrollView scrollView_Race;


        /// <summary>
        /// These five public lists hold the current selection per category; OnShowWnd replaces
        /// them, clicks toggle them, and close packs them into the result.
        /// </summary>
        [NonSerialized]
        public List<eSpiritStyle> spiritStyles;

        [NonSerialized]
        public List<eSpiritStarLevel> spiritStarLevels;

        [NonSerialized]
        public List<eSpiritQuality> spiritRarities;

        [NonSerialized]
        public List<eSpiritSkillStyle> spiritSkillStyles;

        [NonSerialized]
        public List<eSpiritAttribute> spiritRaces; 

        /// <summary>
        /// Maps every button created in CreateFilterBtn to its category, which OnClickFilterOption
        /// switches on to pick the value map to read.
        /// </summary>
        Dictionary<GameObject, ClientSpirit.eSpiritFilterStyle> dic_FilterBtn;
        /// <summary>
        /// Per-category maps from button to option value; each button is in exactly one of these,
        /// the one matching its category in dic_FilterBtn.
        /// </summary>
        Dictionary<GameObject, eSpiritStyle> dic_FilterSpiritStyle;
        Dictionary<GameObject, eSpiritStarLevel> dic_FilterSpiritStarLevel;
        Dictionary<GameObject, eSpiritQuality> dic_FilterSpiritRarity;
        Dictionary<GameObject, eSpiritSkillStyle> dic_FilterSkillStyle;
        Dictionary<GameObject, eSpiritAttribute> dic_FilterAttribute;

        /// <summary>
        /// Static, so it outlives any window instance. Create sets it, and OnShowWnd reads it both
        /// to seed the lists and to mark preselected buttons.
        /// </summary>
        static ClientSpirit.SpiritFilter   pre_Options  = null;

        protected override UIFlag UIFlag
        {
            get
            {
                return UIFlag.ui_spirit_filter;
            }
        }

        /// <summary>
        /// Taken from the window data on show and called once when the close button is clicked.
        /// </summary>
        Action<ClientSpirit.SpiritFilter> OnChooseEndAction;

        public static void Create(ClientSpirit.SpiritFilter Options,Action<ClientSpirit.SpiritFilter> res)
        {
            // Stored before the show call so that OnShowWnd, reached through UIManager, can read
            // it.
            pre_Options = Options;
            // res travels as the window data's ExData, and OnShowWnd casts it back to the callback
            // type.
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_filter, UIFlag.ui_spirit, false, res);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Only the close button is wired directly; option clicks come in through the message
            // registered below.
            UIEventListener.Get(btn_Close).onClick = OnClickBtnClose;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // The handler treats the message's GameObject as one of the buttons created in
            // CreateFilterBtn.
            Messenger<GameObject>.AddListener("Str_OnClickFilterOption", OnClickFilterOption);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameObject>.RemoveListener("Str_OnClickFilterOption", OnClickFilterOption);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // An `as` cast: ExData of any other type gives null, and closing then skips the
            // callback.
            OnChooseEndAction = wndData.ExData as Action<ClientSpirit.SpiritFilter>;

            bg.SetMainTexture("CommonTex/", "panel_bg_new");

            // Fresh lists on each show, seeded by copying, so toggling never changes the lists
            // held in pre_Options.
            spiritStyles = new List<eSpiritStyle>();
            spiritStarLevels = new List<eSpiritStarLevel>();
            spiritRarities = new List<eSpiritQuality>();
            spiritSkillStyles = new List<eSpiritSkillStyle>();
            spiritRaces  = new List<eSpiritAttribute>();

            // The maps are rebuilt too, so lookups only know buttons registered during the current
            // show.
            dic_FilterBtn = new Dictionary<GameObject, ClientSpirit.eSpiritFilterStyle>();
            dic_FilterSpiritStyle = new Dictionary<GameObject, eSpiritStyle>();
            dic_FilterSpiritStarLevel  = new Dictionary<GameObject, eSpiritStarLevel>();
            dic_FilterSpiritRarity = new Dictionary<GameObject, eSpiritQuality>();
            dic_FilterSkillStyle   = new Dictionary<GameObject, eSpiritSkillStyle>();
            dic_FilterAttribute  = new Dictionary<GameObject, eSpiritAttribute>();

            // A null pre_Options, or a null list inside it, leaves that category empty, meaning no
            // option starts selected.
            if (null != pre_Options)
            {
                if (null != pre_Options.spiritStyles)
                {
                    foreach (var item in pre_Options.spiritStyles)
                    {
                        spiritStyles.Add(item);
                    }
                }
                if (null != pre_Options.spiritStarLevels)
                {
                    foreach (var item in pre_Options.spiritStarLevels)
                    {
                        spiritStarLevels.Add(item);
                    }
                }
                if (null != pre_Options.spiritRarities)
                {
                    foreach (var item in pre_Options.spiritRarities)
                    {
                        spiritRarities.Add(item);
                    }
                }
                if (null != pre_Options.spiritSkillStyles)
                {
                    foreach (var item in pre_Options.spiritSkillStyles)
                    {
                        spiritSkillStyles.Add(item);
                    }
                }
                // The filter's spiritAttribute list feeds spiritRaces here, and spiritRaces goes
                // back in the fifth constructor slot on close.
                if (null != pre_Options.spiritAttribute)
                {
                    foreach (var item in pre_Options.spiritAttribute)
                    {
                        spiritRaces.Add(item);
                    }
                }
            }

           // One CreateFilterBtn call per category value, with the values taken in order of their
           // underlying numbers.
           foreach (ClientSpirit.eSpiritFilterStyle main_style in Enum.GetValues(typeof(ClientSpirit.eSpiritFilterStyle)))
            {
                CreateFilterBtn(main_style);
            }
        }


        void OnClickBtnClose(GameObject go)
        {
            // The live lists are passed. For example, a style list seeded with [A] followed by one
            // click on B yields a filter whose styles are [A, B].
            ClientSpirit.SpiritFilter _filter = new ClientSpirit.SpiritFilter(spiritStyles,spiritStarLevels,spiritRarities,spiritSkillStyles,spiritRaces);
            if (null != OnChooseEndAction)
            {
                // The callback runs before Close, while the lists are still as the player left
                // them.
                OnChooseEndAction(_filter);
            }

            Close();
        }


        void CreateFilterBtn(ClientSpirit.eSpiritFilterStyle main_style)
        {
            // For every option, each case clones cell_Filter under its category root and records
            // the button in both maps. It marks the button selected when pre_Options' matching
            // list contains the value, and attaches the category's scroll view.
            switch (main_style)
            {
                case ClientSpirit.eSpiritFilterStyle.Style:
                    // Style and SkillStyle options come from lists on ClientSpirit; star level,
                    // rarity and attribute enumerate every declared enum value instead.
                    foreach (var style in CSingleton<ClientSpirit>.Singleton.list_eSpiritStyle)
                    {
                        GameObject go = NGUITools.AddChild(root_SpiritStyle,cell_Filter);
                        go.SetActive(true);

                        dic_FilterBtn[go] = main_style;
                        dic_FilterSpiritStyle[go] = style;

                        UI_Cell_SpiritFilterBtn btn = go.GetComponent<UI_Cell_SpiritFilterBtn>();

                        // The extra true argument loads the button as selected, which agrees with
                        // OnShowWnd having copied the same value into spiritStyles.
                        if (pre_Options != null && null != pre_Options.spiritStyles && pre_Options.spiritStyles.Contains(style))
	                    {
                            btn.LoadInfo(style, true);
	                    }
                        else
                        {
                            btn.LoadInfo(style); 
                        }

                        // Lets a drag that starts on this button scroll the style list.
                        btn.SetDragScrollView(scrollView_Style);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.StarLevel:
                    // Enum.GetValues returns the values sorted by their underlying numbers, so the
                    // buttons follow that order.
                    foreach (eSpiritStarLevel starLevel in Enum.GetValues(typeof(eSpiritStarLevel)))
                    {
                        GameObject go = NGUITools.AddChild(root_SpiritStarLevel, cell_Filter);
                        go.SetActive(true);

                        dic_FilterBtn[go] = main_style;
                        dic_FilterSpiritStarLevel[go] = starLevel;

                        UI_Cell_SpiritFilterBtn btn = go.GetComponent<UI_Cell_SpiritFilterBtn>();

                        if (pre_Options != null && null != pre_Options.spiritStarLevels && pre_Options.spiritStarLevels.Contains(starLevel))
                        {
                            btn.LoadInfo(starLevel, true);
                        }
                        else
                        {
                            btn.LoadInfo(starLevel);
                        }

                        btn.SetDragScrollView(scrollView_StarLevel);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.Rarity:
                    foreach (eSpiritQuality rarity in Enum.GetValues(typeof(eSpiritQuality)))
                    {
                        GameObject go = NGUITools.AddChild(root_SpiritRarity, cell_Filter);
                        go.SetActive(true);

                        dic_FilterBtn[go] = main_style;
                        dic_FilterSpiritRarity[go] = rarity;

                        UI_Cell_SpiritFilterBtn btn = go.GetComponent<UI_Cell_SpiritFilterBtn>();

                        if (pre_Options != null && null != pre_Options.spiritRarities && pre_Options.spiritRarities.Contains(rarity))
                        {
                            btn.LoadInfo(rarity, true);
                        }
                        else
                        {
                            btn.LoadInfo(rarity);
                        }

                        btn.SetDragScrollView(scrollView_Rarity);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.SkillStyle:
                    foreach (var skillStyle in CSingleton<ClientSpirit>.Singleton.list_eSpiritSkillStyle)
                    {
                        GameObject go = NGUITools.AddChild(root_SpiritSkillStyle, cell_Filter);
                        go.SetActive(true);

                        dic_FilterBtn[go] = main_style;
                        dic_FilterSkillStyle[go] = skillStyle;

                        UI_Cell_SpiritFilterBtn btn = go.GetComponent<UI_Cell_SpiritFilterBtn>();

                        if (pre_Options != null && null != pre_Options.spiritSkillStyles && pre_Options.spiritSkillStyles.Contains(skillStyle))
                        {
                           btn.LoadInfo(skillStyle, true);
                        }
                        else
                        {
                            btn.LoadInfo(skillStyle);
                        }

                        btn.SetDragScrollView(scrollView_SkillStyle);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.Attribute:
                    foreach (eSpiritAttribute race in Enum.GetValues(typeof(eSpiritAttribute)))
                    {
                        // None gets no button and so can never be selected; an enum with None plus
                        // N other values yields N attribute buttons.
                        if (eSpiritAttribute.None == race)
                        {
                            continue;
                        }
                        GameObject go = NGUITools.AddChild(root_SpiritRace, cell_Filter);
                        go.SetActive(true);

                        dic_FilterBtn[go] = main_style;
                        dic_FilterAttribute[go] = race;

                        UI_Cell_SpiritFilterBtn btn = go.GetComponent<UI_Cell_SpiritFilterBtn>();

                        if (pre_Options != null && null != pre_Options.spiritAttribute && pre_Options.spiritAttribute.Contains(race))
                        {
                            btn.LoadInfo(race, true);
                        }
                        else
                        {
                            btn.LoadInfo(race);
                        }

                        btn.SetDragScrollView(scrollView_Race);
                    }
                    break;
            }
        }

        void OnClickFilterOption(GameObject go)
        {
            // The maps are null until the first OnShowWnd, so a message before then is ignored.
            if (null == dic_FilterBtn)
            {
                return;
            }

            // The dictionary indexer throws KeyNotFoundException for any GameObject not registered
            // during the current show.
            switch (dic_FilterBtn[go])
            {
                case ClientSpirit.eSpiritFilterStyle.Style: 
                    // A toggle: a value that is present is removed, and one that is absent is
                    // added. Remove drops only the first copy, so a value duplicated in
                    // pre_Options needs one click per copy to clear.
                    if (spiritStyles.Contains(dic_FilterSpiritStyle[go]))
                    {
                        spiritStyles.Remove(dic_FilterSpiritStyle[go]);
                    }
                    else
                    {
                        spiritStyles.Add(dic_FilterSpiritStyle[go]);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.StarLevel:
                    if (spiritStarLevels.Contains(dic_FilterSpiritStarLevel[go]))
                    {
                        spiritStarLevels.Remove(dic_FilterSpiritStarLevel[go]);
                    }
                    else
                    {
                        spiritStarLevels.Add(dic_FilterSpiritStarLevel[go]);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.Rarity:
                    if (spiritRarities.Contains(dic_FilterSpiritRarity[go]))
                    {
                        spiritRarities.Remove(dic_FilterSpiritRarity[go]);
                    }
                    else
                    {
                        spiritRarities.Add(dic_FilterSpiritRarity[go]);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.SkillStyle:
                    if (spiritSkillStyles.Contains(dic_FilterSkillStyle[go]))
                    {
                        spiritSkillStyles.Remove(dic_FilterSkillStyle[go]);
                    }
                    else
                    {
                        spiritSkillStyles.Add(dic_FilterSkillStyle[go]);
                    }
                    break;
                case ClientSpirit.eSpiritFilterStyle.Attribute:
                    if (spiritRaces.Contains(dic_FilterAttribute[go]))
                    {
                        spiritRaces.Remove(dic_FilterAttribute[go]);
                    }
                    else
                    {
                        spiritRaces.Add(dic_FilterAttribute[go]);
                    }
                    break;
                // Reached only for a category value that has no case above; the click is logged
                // and no list changes.
                default:
                    UnityEngine.Debug.Log("unknow filter option");
                    break;
            }
        }
    }
}
