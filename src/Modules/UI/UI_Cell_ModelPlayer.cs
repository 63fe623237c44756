/*
 * Shows one handbook entry as a player character preview. InitUI fills the name, progress tip,
 * icon and the sex and lovers buttons, then starts a coroutine that loads a player model wearing
 * the sex's costume list and hands it to the texture control. UpdateUI switches the lower area
 * between the cloth grid and a single-item claim panel, depending on the entry type. The preview
 * opens a detail window chosen by type, the sex button flips sex and reruns InitUI, and the claim
 * button sends a request whose message reply redraws the panel. curConfig, sex, player and
 * roleCamera are shared by these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NewPlayer;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;
using Object=UnityEngine.Object;
using Random=UnityEngine.Random;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Cell_ModelPlayer : MonoBehaviour 
    {
        [SerializeField]
        UISprite Icon;
        [SerializeField]
        UILabel Name;
        [SerializeField]
        UILabel Tip;
        [SerializeField]
        GameObject BtnLover;
      
        [SerializeField]
        GameObject BtnSex;
        /// <summary>
        /// Taken from BtnSex in Awake; InitUI swaps its sprite between the male and female button.
        /// </summary>
        UISprite sexSprite;
        [SerializeField]
        UICharacterTextureCtrl textureCtrl;
        /// <summary>
        /// Set by the model load callback; a non-null value is what lets DestoryModelAndCamera tear
        /// a model down.
        /// </summary>
        UnityEngine.Camera roleCamera;
        [SerializeField]
        UIGrid ClothParent;
        [SerializeField]
        Transform GetParent;
        [SerializeField]
        UISprite BtnGet;
        [SerializeField]
        BoxCollider GetCollider;
        [SerializeField]
        UILabel GetLabel;
        [SerializeField]
        UILabel Price;
        [SerializeField]
        Transform HasGet;

        UIWndBase mWnd;
        Item_t_Illustratedhandbook curConfig;
        UIPlayer player;
        Sex_Type sex;
        /// <summary>
        /// First non-zero lovers cloth index found among the compose items; 0 hides the lovers
        /// button.
        /// </summary>
        uint loversShowIndex;
        void Awake()
        {
            UIEventListener.Get(BtnLover).onClick = OnLoverClick;
            UIEventListener.Get(BtnSex).onClick = OnSexClick;
            UIEventListener.Get(textureCtrl.gameObject).onClick = OnSelfClick;
            UIEventListener.Get(BtnGet.gameObject).onClick =OnGetClick;
            sexSprite = BtnSex.GetComponent<UISprite>();
            // Added here and removed in OnDestroy.
            Messenger.AddListener("Str_DestoryUIPlayerMangerObj", DestoryModelAndCamera);
            Messenger<uint>.AddListener("Str_OnGetFinishHandbookReward",GetFinishHandbookReward); 
        }
       
        public void InitUI(Item_t_Illustratedhandbook config,Sex_Type sex,UIWndBase wnd)
        {
            mWnd = wnd;
            // With a null config nothing here changes and UpdateUI below works on the curConfig
            // from an earlier call.
            if (config != null)
            {
                curConfig = config;
                this.sex = sex;
                string formatStr = Localization.Get("已集齐{0}{1}{2}");

                List<ClientItemData> list = null;
                Name.text = sex == Sex_Type.Boy ? config.f_MaleName : config.f_FemaleName;
                list = (sex == Sex_Type.Boy ? config.MaleComposeList : config.FeMaleComposeList);
                
                var itemList = CSingleton<ClientItem>.Singleton.FinishHandBookList;

                // Example: 5 compose items with 3 owned gives "3/5". If the next handbook entry,
                // or the one after it, is already finished, the tip shows "5/5" in red without the
                // localized prefix, otherwise "3/5" in green with it.
                int playerSuitCount =  CSingleton<ClientItem>.Singleton.GetSuitCountByID(config.f_IllustratedHandbookID,sex);
                string finalStr = playerSuitCount.ToString() + "/" + list.Count.ToString();
                if (playerSuitCount < list.Count)
                {
                    if (curConfig.f_Next != 0)
                    {
                        if (itemList.Contains(curConfig.f_Next))
                        {
                            Tip.text = string.Format("[F94545FF]{0}/{1}[-]",list.Count,list.Count);                      
                        }
                        else
                        {
                            // Follows the chain only two steps: the entry's next and that entry's
                            // next.
                            var nextConfig = Config_t_Illustratedhandbook.Singleton.GetConfig(curConfig.f_Next);
                            if(nextConfig.f_Next!=0)
                            {
                                if (itemList.Contains(nextConfig.f_Next))
                                {
                                    Tip.text = string.Format("[F94545FF]{0}/{1}[-]",list.Count,list.Count);                               
                                }
                                else
                                {
                                    Tip.text = string.Format(formatStr, "[49FFC5FF]", finalStr, "[-]");                                
                                }
                            }
                            else
                            {
                                Tip.text = string.Format(formatStr, "[49FFC5FF]", finalStr, "[-]");                           
                            }
                        }                
                    }
                    else
                    {
                        Tip.text = string.Format(formatStr, "[49FFC5FF]", finalStr, "[-]");                    
                    }              
                }
                else
                {
                    // All pieces owned: the same format as the in-progress case, but red.
                    Tip.text = string.Format(formatStr, "[F94545FF]", finalStr, "[-]");
                }

                Icon.spriteName = GetIconNameById(curConfig.f_ItemLevel);          
                sexSprite.spriteName = sex == Sex_Type.Boy ? "btn_male" : "btn_female";           

                loversShowIndex = 0;
                // Stops at the first compose item that has a lovers cloth index.
                foreach (var item in list)
                {
                    loversShowIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(item.ItemID);
                    if (loversShowIndex != 0)
                        break;
                }

                BtnLover.SetActive(loversShowIndex!=0);
                // Shown when either compose id string, with spaces trimmed, is something other
                // than "0", so at least one sex has its own set.
                BtnSex.SetActive(config.f_MaleComposeID.Trim(' ') != "0" || config.f_FemaleComposeID.Trim(' ') != "0");

                ClothParent.Reposition();          
                // Runs on the shared UICoroutine host, so its lifetime follows that object rather
                // than this cell.
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel(sex));
            }
            // Runs right after the load is started, before the model exists, because it only
            // touches the labels and panels.
            UpdateUI();
        }
        void UpdateUI()
        {       
            // For Ride and Wing the panel always uses the female compose id and female reward,
            // whatever the current sex. uint.Parse throws if that id is not a single number.
            if(curConfig.f_Type==(int)HandBookType.Ride||curConfig.f_Type==(int)HandBookType.Wing)
            {
                ClothParent.gameObject.SetActive(false);
                GetParent.gameObject.SetActive(true);

                var itemList = CSingleton<ClientItem>.Singleton.FinishHandBookList;
                uint id = curConfig.f_IllustratedHandbookID;
                Price.text = curConfig.FeMaleReward;
                uint compodid = uint.Parse(curConfig.f_FemaleComposeID);
                if(itemList.Contains(id))
                {
                    HasGet.gameObject.SetActive(true);
                    BtnGet.gameObject.SetActive(false);
                    Tip.text = Localization.Get("已集齐[F94545FF]1/1[-]");
                }
                else if(CSingleton<ClientItem>.Singleton.GetItemAllCount(compodid)>0)
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    BtnGet.spriteName = "btn_1";
                    GetCollider.enabled = true;
                    GetLabel.color = Color.black;
                    Price.color = Color.black;
                    Tip.text = Localization.Get("已集齐[F94545FF]1/1[-]");
                }
                else
                {
                    HasGet.gameObject.SetActive(false);
                    BtnGet.gameObject.SetActive(true);
                    BtnGet.spriteName = "btn_1_un";
                    GetCollider.enabled = false;
                    GetLabel.color = Color.white;
                    Price.color = Color.white;
                    Tip.text = Localization.Get("已集齐[49FFC5FF]0/1[-]");
                }
            }
            else
            {
                // Every other type shows the cloth grid and hides the claim panel.
                ClothParent.gameObject.SetActive(true);
                GetParent.gameObject.SetActive(false);
            }
        }

        public void DestoryModelAndCamera()
        {
            // The preview is hidden even when there is no model to destroy.
            textureCtrl.gameObject.SetActive(false);
            if (roleCamera != null)
            {
                player.PutOffAllCostumes();
                player.model.Destroy();
                // The camera's parent object is destroyed as a whole, after the costumes and
                // model.
                Object.Destroy(roleCamera.transform.parent.gameObject);
            }
        }

        /// <summary>
        /// Girl uses role type 3 and Boy 2; any other sex keeps 0 and a null costume list. The
        /// model is built from the config's compose list for that sex.
        /// </summary>
        IEnumerator LoadModel(Sex_Type sex)
        {
            DestoryModelAndCamera();
            bool isLoad = false;
            byte roleTypeId = 0;
            List<ClientItemData> playerCostumes = null;
            if (sex == Sex_Type.Girl)
            {
                roleTypeId = 3;
                playerCostumes = curConfig.FeMaleComposeList;
            }
            else if (sex == Sex_Type.Boy)
            {
                roleTypeId = 2;
                 playerCostumes = curConfig.MaleComposeList;
            }
            textureCtrl.gameObject.SetActive(false);
            // The callback stores the player, creates its camera and binds it to the texture
            // control; the coroutine polls isLoad until then.
            Common.AppInterface.GUIModule.ShowUIPlayer(roleTypeId, playerCostumes, result =>
                {
                    isLoad = true;
                    player = result;
                    roleCamera = player.CreateRoleCamera();
                    textureCtrl.TargetPlayer = player;
                }, null, false, true, true);

            while (!isLoad)
            {
                yield return null;           
            }

            // Waits one more frame after the load before showing the preview.
            yield return null;
            // The cell may have been destroyed while the model was loading; Unity's null check
            // covers a destroyed component.
            if (textureCtrl != null)
            {
                textureCtrl.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same level-to-sprite mapping as the child cell; 0 and unknown levels give an empty name.
        /// </summary>
        string GetIconNameById(ushort itemLevel)
        {
            string name = "";
            switch (itemLevel)
            {
                case 0:
                    name = "";
                    break;
                case 1:
                    name = "icon_cloth3";
                    break;
                case 2:
                    name = "icon_cloth1";
                    break;
                case 3:
                    name = "icon_cloth14";
                    break;
                case 4:
                    name = "icon_cloth2";
                    break;
            }

            return name;
        }



        void OnLoverClick(GameObject go)
        {
            UI_LoversClothsShowWnd.CreateUI(loversShowIndex);
        }
        void OnSelfClick(GameObject go)
        {
            // Wing and Ride open the previous view with the config itself; Cloth and StarCloth
            // open the cloth detail with a ClothDetail that carries the star flag and the window;
            // other types do nothing.
            if (curConfig.f_Type == (int)HandBookType.Wing||curConfig.f_Type == (int)HandBookType.Ride)
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illprevious, UIFlag.none,false,curConfig,UIFlag.none);             
            }
            else if (curConfig.f_Type == (int)HandBookType.Cloth||curConfig.f_Type == (int)HandBookType.StarCloth)
            {
                ClothDetail m_Cloth_Detail = new ClothDetail();
                m_Cloth_Detail.config = curConfig;
                m_Cloth_Detail.StarCloth = curConfig.f_Type == (int)HandBookType.StarCloth;
                m_Cloth_Detail.wnd = mWnd;
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illcloth_detail, UIFlag.none,false, m_Cloth_Detail, UIFlag.none);
            }
        }

        void OnSexClick(GameObject go)
        {
            // Boy switches to Girl and any other value, Both included, switches to Boy.
            if (sex == Sex_Type.Boy)
            {
                sex = Sex_Type.Girl;          
            }
            else
            {
                sex = Sex_Type.Boy;
            }

            // Rerunning InitUI redraws the labels and loads a new model for the new sex.
            InitUI(curConfig, sex,mWnd);
        }

        void OnGetClick(GameObject go)
        {
            CSingleton<ClientItem>.Singleton.GetFinishHandbookReward(curConfig.f_IllustratedHandbookID);        
        }
           
        void GetFinishHandbookReward(uint handBookID)
        {
            // The reply is broadcast to all cells; only the matching entry reacts, and only for
            // Ride and Wing types.
            if (handBookID == curConfig.f_IllustratedHandbookID)
            {
                if (curConfig.f_Type == (int)HandBookType.Ride || curConfig.f_Type == (int)HandBookType.Wing)
                {
                    // Redraws first so the panel shows the claimed state behind the popup.
                    UpdateUI();
                    RewardItemElem reward = new RewardItemElem();
                    reward.m_nItemID = 25;
                    // The count comes from FeMaleReward, the reward the label shows.
                    reward.m_nCount = uint.Parse(curConfig.FeMaleReward);
                    reward.m_nMatune = -1;
                    List<RewardItemElem> rList = new List<RewardItemElem>();
                    rList.Add(reward);
                    UIManager.ShowUISync(UIFlag.ui_item_reward, rList);
                }
            }
        }

        /// <summary>
        /// Hides the preview and detaches the player from the texture control without destroying
        /// the model; DestoryModelAndCamera does the teardown.
        /// </summary>
        public void HideRoleModel(bool isDestroy=false)
        {
            textureCtrl.gameObject.SetActive(false);
            textureCtrl.TargetPlayer = null;
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("Str_DestoryUIPlayerMangerObj", DestoryModelAndCamera);
            Messenger<uint>.RemoveListener("Str_OnGetFinishHandbookReward",GetFinishHandbookReward);    
        }
    }
}
