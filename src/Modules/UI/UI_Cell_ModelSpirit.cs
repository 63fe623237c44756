/*
 * Shows one handbook entry as a spirit preview. InitUI picks the spirit id from the entry's
 * comma-separated female compose id and adds one icon per classification entry to the grid. It
 * sets the tip from whether the player owns that spirit or a later entry in the chain is finished,
 * then loads the spirit model in a coroutine. The model is destroyed before each load and when the
 * cell is destroyed, and clicking the preview opens the spirit detail window with this entry and
 * window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa;
using Common;
using Object=UnityEngine.Object;
using Random=UnityEngine.Random;

namespace Modules.UI
{
    public class UI_Cell_ModelSpirit : MonoBehaviour {

    	
        [SerializeField]
        UISpiritTextureCtrl spiritCtrl;
        [SerializeField]
        UILabel Name;
        [SerializeField]
        UIGrid IconGrid;
        [SerializeField]
        GameObject IconPrefab;
        [SerializeField]
        UILabel Tip;
        Item_t_Illustratedhandbook_activity curConfig;
        /// <summary>
        /// Both this and spirit are set by the load callback.
        /// </summary>
        GameObject spiritCamera;
        UISpirit spirit;
        Item_t_Illustratedhandbook config;
        UIWndBase mWnd;
        void Awake()
        {

            UIEventListener.Get(spiritCtrl.gameObject).onClick = OnClickSelf;
        }

        void OnDestroy()
        {
            DestoryModelAndCamera();
        }

        /// <summary>
        /// Destroys the spirit by its number through the GUI module, then clears the target so a
        /// second call does nothing.
        /// </summary>
        void DestoryModelAndCamera()
        {
            if (spiritCtrl.TargetSpirit != null)
            {
                Common.AppInterface.GUIModule.DestroyUISpirit(spiritCtrl.TargetSpirit.number);
                spiritCtrl.TargetSpirit = null;
            }
        }

        public void InitUI(Item_t_Illustratedhandbook handBook,UIWndBase wnd)
        {
            mWnd = wnd;
            config = handBook;
            string[] iconARR = handBook.f_FemaleComposeID.Split(',');
            uint iconId;
            // Example: "11,12,13" gives 13 and "11" gives 11; a string with two parts uses the
            // first. uint.Parse throws on a part that is not a number.
            if (iconARR.Length == 3)
            {
                iconId = uint.Parse(iconARR[2]);
               
            }
            else
            {
                iconId = uint.Parse(iconARR[0]);            
            } 
            Name.text = handBook.f_FemaleName;

            #region tip
            var itemList = CSingleton<ClientItem>.Singleton.FinishHandBookList;
            // Adds one child per classification type, named after its sprite; type 0 and unknown
            // types get an empty sprite name.
            foreach (var item in handBook.SpilitClassFicationList)
            {
                string iconName = getIcon1Name(item);
                GameObject go = NGUITools.AddChild(IconGrid.gameObject,IconPrefab);
                go.name = iconName;
                go.SetActive(true);
                go.GetComponent<UISprite>().spriteName = iconName;
            }
            IconGrid.Reposition();


            // The owned check uses the same id that was picked from the split compose id above.
            uint configId = iconId;
            // Collects the config ids of all owned spirits to test membership.
            var list = CSingleton<ClientSpirit>.Singleton.GetAllOwnedSpiritList();
            List<uint> ownIdList = new List<uint>();
            foreach (var item in list)
            {
                ownIdList.Add(item.Config.f_SpiritID);
            }

            // Owning the spirit counts as complete. Otherwise the tip checks the next handbook
            // entry and the one after it in the finished list, as the player cell does.
            if (ownIdList.Contains(configId))
            {
                Tip.text = Localization.Get("已集齐[F94545FF]1/1[-]");
            }
            else if(handBook.f_Next!=0)
            {
                if (itemList.Contains(handBook.f_Next))
                {
                    Tip.text =Localization.Get("已集齐[F94545FF]1/1[-]");
                }
                else
                {
                    var nextConfig = Config_t_Illustratedhandbook.Singleton.GetConfig(handBook.f_Next);
                    if(nextConfig.f_Next!=0)
                    {
                        if (itemList.Contains(nextConfig.f_Next))
                        {
                            Tip.text = Localization.Get("已集齐[F94545FF]1/1[-]");               
                        }
                        else
                        {
                            Tip.text = Localization.Get("已集齐[49FFC5FF]0/1[-]");                   
                        }
                    }
                    else
                    {
                        Tip.text = Localization.Get("已集齐[49FFC5FF]0/1[-]");               
                    }
                       
                }
            }
            else
            {
                Tip.text = Localization.Get("已集齐[49FFC5FF]0/1[-]");
            }
            #endregion

            // Started on the shared UICoroutine host, not on this cell.
            UICoroutine.uiCoroutine.StartCoroutine(LoadSpiritModel(iconId));
        }

        IEnumerator LoadSpiritModel(uint spiritId)
        {
            DestoryModelAndCamera();
            bool isLoad = false;
            
            Common.AppInterface.GUIModule.CreateUISpirit(spiritId, (sp) =>
            {        
                isLoad = true;
                spirit = sp;
                spiritCtrl.TargetSpirit = sp;
                spiritCamera = sp.spiritCamera;
            });
            // Polls each frame until the callback has run; nothing else happens after the load.
            while (!isLoad)
            {
                yield return null;
               
            }

           
        }

        void OnClickSelf(GameObject go)
        {
            SpilitData m_spilit_Data = new SpilitData();
            m_spilit_Data.config = config;
            m_spilit_Data.wnd = mWnd;
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illspilit_detail, UIFlag.none,false, m_spilit_Data, UIFlag.none); 
        }

        /// <summary>
        /// Types 1 to 4 map to button sprites; 0 and any other value give an empty name.
        /// </summary>
        string getIcon1Name(int spilitType)
        {
            if (spilitType == 0)
            {
                return "";
            }
            if (spilitType == 1)
            {
                return "btn_heti";
            }
            if (spilitType == 2)
            {
                return "btn_lingji";
            }
            if (spilitType == 3)
            {
                return "btn_huanhua";
            }
            if (spilitType == 4)
            {
                return "btn_huashen";
            }
            return "";
        }
    }
}
