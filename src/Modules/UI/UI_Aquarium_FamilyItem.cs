/*
 * Displays one family member as a row in one of two modes: visit mode, with a visit button and a
 * gift marker, or give mode, with a send button or a given label. InitVisitShow and InitSendShow
 * set the mode and then call ShowSimpMes, which fills the name, remark, head photo and frame.
 * ShowModeMes then switches the mode objects. The owning window calls UpdateInfo after a give
 * reply, UpdateGiftInfo after aquarium data arrives, and DestroyItem on hide. The buttons send a
 * give or visit request for the stored role ID.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{

    public class UI_Aquarium_FamilyItem:MonoBehaviour
    {
        #region var

        private bool isVisit;
        private ClientFamilyMember info;
        /// <summary>
        /// Copied from info in ShowSimpMes; the buttons and the gift check use it, and
        /// UpdateGiftInfo logs 0 as an error.
        /// </summary>
        private uint roleID;

        private Common.MainImageAssetItem iconAsset;

        #region 赠送

        public uint fishID;
        private bool isSend;
        private List<uint> sendList = new List<uint>();

        private OtherRolerFish fishInfo;
        #endregion

        #endregion

        #region transform


        [SerializeField] private UITexture m_Tex_Icon; //头像

        [SerializeField] private UITexture m_Tex_Frame; //框架

        [SerializeField] private UILabel m_Label_Name; //名字

        [SerializeField] private UILabel m_Label_Remarks; //备注

        [SerializeField] private GameObject m_Obj_Send;  //赠送模式 

        [SerializeField] private GameObject m_Obj_Visit;  //参观模式 

        [SerializeField] private GameObject m_Btn_Send;  //赠送按钮

        [SerializeField] private GameObject m_Obj_LabelSend;  //已赠送标识

        [SerializeField] private GameObject m_Obj_Gif;  //礼物状态

        [SerializeField] private GameObject m_Btn_Visit;  //参观按钮

        #endregion

        #region 初始化

        public void InitVisitShow(ClientFamilyMember _info)
        {
            isVisit = true;
            info = _info;
            ShowSimpMes();
            ShowModeMes();
        }

        public void InitSendShow(ClientFamilyMember _info,uint _fishID,bool isContain)
        {
            isVisit = false;
            info = _info;
            fishID = _fishID;
            // True when the member's role ID is already in the given list, which shows the given
            // label in place of the send button.
            isSend = isContain;
            ShowSimpMes();
            ShowModeMes();
        }
        #endregion

        #region 展示信息

        private void ShowSimpMes()
        {
            // Handlers are assigned rather than added, so initializing the row again does not
            // stack them.
            UIEventListener.Get(m_Btn_Send).onClick = OnClickSend;
            UIEventListener.Get(m_Btn_Visit).onClick = OnClickVisit;
            roleID = info.roleID;
            m_Label_Name.text = info.playerInfo.m_strName;
            string remarks = "";
            // Couples get one of two localized couple labels, chosen by whether the local player
            // is married. Other members show their own remark, or the default family label when
            // that remark is empty.
            if (info.isCouple)
            {
                remarks = CSingleton<ClientCouple>.Singleton.IsMarried ? Localization.Get("伴侣") : Localization.Get("情侣");
            }
            else
            {
                remarks = string.IsNullOrEmpty(info.remarks)?Localization.Get("家属"):info.remarks;
            }
            m_Label_Remarks.text = remarks;
            // The head photo loads asynchronously using the local server ID and the member's role
            // ID and sex, and the callback applies it.
            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, info.playerInfo.m_nRoleID, (Sex_Type)info.playerInfo.m_nSex, delegate (Common.PhotoItem _data)
            {
                m_Tex_Icon.mainTexture = _data.texture;
            });

            // Frees the frame image from any earlier initialization before loading the frame for
            // this member.
            CleanAsset();

            // The frame image name comes from the member's head frame setting.
            string flagName = ItemCommonDef.GetPlayerFrameName(info.playerInfo.m_nHeadFrame);
            iconAsset = new Common.MainImageAssetItem("ItemIcon/", flagName, true, false);
            iconAsset.Load((() =>
            {
                this.m_Tex_Frame.mainTexture = iconAsset.TexObject;

            }));
        }

        private void ShowModeMes()
        {
            if (isVisit)
            {
                m_Obj_Send.SetActive(false);
                m_Obj_Visit.SetActive(true);
            }
            else
            {
                m_Obj_Visit.SetActive(false);
                m_Obj_Send.SetActive(true);
                if (isSend)
                {
                    m_Btn_Send.SetActive(false);
                    m_Obj_LabelSend.SetActive(true);
                }
                else
                {
                    m_Btn_Send.SetActive(true);
                    m_Obj_LabelSend.SetActive(false);
                }
            }
        }

        public void UpdateInfo()
        {
            // Read again from ClientFish, so a give made from any row shows up in every row.
            sendList = CSingleton<ClientFish>.Singleton.sendList;
            if (!isVisit)
            {
                if (sendList.Contains(info.roleID))
                {
                    m_Btn_Send.SetActive(false);
                    m_Obj_LabelSend.SetActive(true);
                }
                else
                {
                    m_Btn_Send.SetActive(true);
                }
            }
        }

        public void UpdateGiftInfo()
        {
            Dictionary<uint, OtherRolerFish> friendsFish = CSingleton<ClientFish>.Singleton.familyRolerFish;
            // The marker starts hidden and turns on when any fish in the member's aquarium has at
            // least one entry in its drop list.
            m_Obj_Gif.SetActive(false);
            if (roleID != 0)
            {
                // Members missing from familyRolerFish keep the marker hidden.
                if (friendsFish.TryGetValue(roleID, out fishInfo))
                {
                    foreach (var item in fishInfo.m_mapFish)
                    {
                        if (item.Value.m_listDrop.Count > 0)
                        {
                            m_Obj_Gif.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("RolerID Error:" + roleID);
            }
        }

        #endregion

        #region 按钮事件

        private void OnClickSend(GameObject go)
        {
            GameMsg_C2S_SendFamily info = new GameMsg_C2S_SendFamily();
            // Gives the fish type passed in by the window to this member; the result arrives as
            // the window's give reply.
            info.m_nFamilyID = roleID;
            info.m_nFishType = fishID;
            CSingleton<ClientFish>.Singleton.SendSendFish(info);
        }

        private void OnClickVisit(GameObject go)
        {
            // The visit result arrives as the window's visit reply, which opens the member's
            // aquarium.
            GameMsg_C2S_Visit info = new GameMsg_C2S_Visit();
            info.m_nFamilyID = roleID;
            CSingleton<ClientFish>.Singleton.SendVisit(info);
        }

        #endregion

        #region 工具

        private void CleanAsset()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                m_Tex_Frame.mainTexture = null;
            }
        }

        /// <summary>
        /// Called by the window on hide to free the frame image.
        /// </summary>
        public void DestroyItem()
        {
            CleanAsset();
        }


        #endregion
    }

}
