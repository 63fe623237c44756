/*
 * Shows one handbook entry as a baby model cell with a claim button. InitUI takes the sex-specific
 * compose id list, name and reward text from the entry, builds a baby model from those ids and
 * sets the button state. The button only sends a claim request; the reply arrives as a message
 * broadcast to every cell, and the matching cell shows a reward popup and redraws. Another message
 * tears down the model. Both message listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Baby;
using JallaRa.Network.Utility;
using ClientData;
using JallaRa;
using System;
using Common;
using Common.Messenger;
using Object=UnityEngine.Object;
using Random=UnityEngine.Random;

namespace Modules.UI
{
    public class UI_Cell_ModelChild : MonoBehaviour 
    {
        [SerializeField]
        UISprite Icon;
        [SerializeField]
        UILabel Name;
        [SerializeField]
        UILabel Tip;
        [SerializeField]
        UISprite BtnGet;
        [SerializeField]
        Collider GetCollider;
        [SerializeField]
        Transform HasGet;
        [SerializeField]
        UI_BabyTexture babyTextureCtrl;
        [SerializeField]
        UILabel Price;
        Baby.Baby curBaby;
        Item_t_Illustratedhandbook config;

        /// <summary>
        /// InitUI replaces this with a reference to the handbook's own list; LoadModel passes it to
        /// the model builder.
        /// </summary>
        List<uint> babyCloth = new List<uint>();

        /// <summary>
        /// Stays Girl until InitUI sets it; UpdateUI and the reward reply read it to pick the male
        /// or female data.
        /// </summary>
        Sex_Type sex = Sex_Type.Girl;
        void Awake()
        {
            Messenger.AddListener("Str_DestoryUIPlayerMangerObj", DestoryModelAndCamera);
            Messenger<uint>.AddListener("Str_OnGetFinishHandbookReward",GetHandBookRewardBack); 
            UIEventListener.Get(BtnGet.gameObject).onClick = OnGetClick;
        }
        void OnDestroy()
        {
            Messenger.RemoveListener("Str_DestoryUIPlayerMangerObj", DestoryModelAndCamera);
            Messenger<uint>.RemoveListener("Str_OnGetFinishHandbookReward",GetHandBookRewardBack); 
        }

        public void InitUI(Item_t_Illustratedhandbook handbook,Sex_Type sex)
        {      
            this.sex = sex;
            config = handbook;

            // Both is handled like Girl; any other value leaves the model ids and labels as they
            // were.
            if (sex== Sex_Type.Boy)
            {
                babyCloth = handbook.MaleComposeIDList;          
                Name.text = handbook.f_MaleName;
                Price.text = handbook.MaleReward;
            }
            else if (sex== Sex_Type.Girl ||sex== Sex_Type.Both)
            {
                babyCloth = handbook.FeMaleComposeIDList;          
                Name.text = handbook.f_FemaleName;
                Price.text = handbook.FeMaleReward;
            }
         
            Icon.spriteName = GetIconNameById(handbook.f_ItemLevel);
            LoadModel(sex);
            UpdateUI();
        }

        void UpdateUI()
        {
            // The states are checked in order: entry in the finished list, then first compose id
            // owned, then neither. Only element 0 of the compose list is checked, so the list must
            // not be empty.
            var itemList = CSingleton<ClientItem>.Singleton.FinishHandBookList;
            uint compodid = 0;
            if (sex == Sex_Type.Boy)
            {
                compodid = config.MaleComposeIDList[0];
            }
            else
            {
                 compodid = config.FeMaleComposeIDList[0];
            }

            // A count above zero means the item is owned but the reward is not yet claimed, so the
            // button turns active.
            uint ownedBabyCloth = CSingleton<ClientBaby>.Singleton.GetOwnItemAllCount(compodid);

            if (itemList.Contains(config.f_IllustratedHandbookID))
            {
                HasGet.gameObject.SetActive(true);
                BtnGet.gameObject.SetActive(false);
                Tip.text = Localization.Get("已集齐[F94545FF]1/1[-]");
            }
            else if (ownedBabyCloth>0)
            {
                HasGet.gameObject.SetActive(false);
                BtnGet.gameObject.SetActive(true);
                BtnGet.spriteName = "btn_1";
                GetCollider.enabled = true;
                Tip.text = Localization.Get("已集齐[F94545FF]1/1[-]");
            }
            else
            {
                HasGet.gameObject.SetActive(false);
                BtnGet.gameObject.SetActive(true);
                BtnGet.spriteName = "btn_1_un";
                GetCollider.enabled = false;
                Tip.text = Localization.Get("已集齐[49FFC5FF]0/1[-]");
            }
        }


        void LoadModel(Sex_Type sex)
        {
            // Clears any model from an earlier InitUI before building the new one.
            DestoryModelAndCamera();
            byte roleTypeId = 0;
            // Girl and Both share one role type id and Boy another; any other sex keeps 0.
            if (sex== Sex_Type.Girl ||sex== Sex_Type.Both)
            {
                roleTypeId=4;
            }
            else if (sex == Sex_Type.Boy)
            {
                roleTypeId=3;
            } 
            curBaby = babyTextureCtrl.BabyRenderer.CreateModel(roleTypeId, babyCloth);
            babyTextureCtrl.BabyRenderer.ShowBaby(curBaby);
        }
        

        /// <summary>
        /// Levels 1 to 4 map to a sprite name; level 0 and any other value give an empty name.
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

        void DestoryModelAndCamera()
        {
            // Tears down only when a model was built; the costumes are removed before the model is
            // destroyed, then the texture control is cleaned.
            if (curBaby != null)
            {
                curBaby.PutOffAllCostumes();
                curBaby.Destroy();
                babyTextureCtrl.Clean();
            }

        }

        /// <summary>
        /// Every cell receives this broadcast, so only the cell whose entry id matches reacts.
        /// </summary>
        void GetHandBookRewardBack(uint handBookID)
        {
            if (handBookID== config.f_IllustratedHandbookID)
            {
                RewardItemElem reward = new RewardItemElem();
                reward.m_nItemID = 25;
                // The count is read from the reward of the sex shown, as the price label; uint.Parse
                // throws on an empty or non-numeric string.
                reward.m_nCount = uint.Parse(sex == Sex_Type.Boy ? config.MaleReward : config.FeMaleReward);
                reward.m_nMatune = -1;
                List<RewardItemElem> rList = new List<RewardItemElem>();
                rList.Add(reward);
                // The popup lists a single item with a fixed item id; UpdateUI then rereads the
                // finished list and shows the claimed state if the id is in it.
                UIManager.ShowUISync(UIFlag.ui_item_reward, rList);
                UpdateUI();
            }
        }

        void OnGetClick(GameObject go)
        {
            // Only sends the request; the cell changes when the reply message arrives.
            CSingleton<ClientItem>.Singleton.GetFinishHandbookReward(config.f_IllustratedHandbookID);
        }
    }
}
