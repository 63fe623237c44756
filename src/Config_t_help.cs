/*
 * Holds the help-manual table loaded from an asset bundle and looks rows up by HelpType. The
 * ConfigDict getter reruns its loop on every access, re-splitting each row's picture and text
 * strings and recomputing PageCount before returning the shared dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
//说明书表
public class Config_t_help : ScriptableObject
{
        private  Dictionary<HelpType, Item_t_help> configDict;
        public Item_t_help[] Array;
        public Dictionary<HelpType, Item_t_help> ConfigDict
        {
            get
            {
                if (configDict == null)
                {
                    configDict = new Dictionary<HelpType, Item_t_help>();

                }
                foreach (var item in Array)
                {
                    // f_functionID is cast straight to HelpType; rows with the same ID overwrite
                    // earlier ones.
                    HelpType type = (HelpType)item.f_functionID;
                    item.ImageArray = item.f_Thepicture.Split(new char[]{'|' },StringSplitOptions.None);
                    item.TextArray = item.f_text.Split(new char[] { '|' }, StringSplitOptions.None );

                    // Three images per page, rounded up: 7 images give ceil(2.33) = 3 pages, and
                    // an empty f_Thepicture still splits into one element, giving 1 page.
                    item.PageCount = Mathf.CeilToInt(item.ImageArray.Length / 3f);

                    configDict[type] = item;

                }
                return configDict;
            }
        }
        public Item_t_help GetItemByType(HelpType helpType)
        {
            if (ConfigDict.ContainsKey(helpType))
            {

                return ConfigDict[helpType];
            }
            else
            {
                return null;
            }
        }

    
        //--------------
    public static Config_t_help Singleton { get; private set; }
    
    public static void Init()
    {
        LoadFromBundle();
    }
    
    private static void LoadFromBundle()
    {
        Common.NormalAssetItem asset = new Common.NormalAssetItem("data/t_help.u");
        asset.Load(() => { Singleton = asset.AssetObj as Config_t_help; asset.Release(); });
    }
}

[Serializable]
public class Item_t_help
{
public uint f_functionID;
public string f_Name;
public string f_Thepicture;
public string f_text_old;
public string[] ImageArray;
public string[] TextArray;
public int PageCount;
public string f_text
    {
        get
        {
            // The text is the localized form of the f_text_old key, so TextArray holds localized
            // segments.
            return Localization.Get(f_text_old);
        }
    }
}
