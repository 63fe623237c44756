/*
 * Shows one row of an aquarium activity log: a background image, a heading label, and an event
 * label built from visit, feeding or starvation events. InitData loads the background and sets the
 * heading. InitEvent can be called more than once; each call formats one event and adds it to the
 * label. When the event belongs to another player, the row requests that player's info, and
 * GetOtherInfo later puts the returned name in front of the text already shown. OnDestroy drops
 * the message listener and releases the background asset.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Aquarium_DataItem : MonoBehaviour
    {
        [SerializeField] private UILabel m_Label_Head;
        [SerializeField] private UILabel m_Label_Event;
        [SerializeField] private UITexture m_BG;
        private MainImageAssetItem bgAsset;

        /// <summary>
        /// Holds the starvation item name or, after GetOtherInfo, the other player's name; both
        /// paths write this same field.
        /// </summary>
        string head = "";
        /// <summary>
        /// Keeps the last id passed to InitEvent so that GetOtherInfo can ignore replies about
        /// other players.
        /// </summary>
        uint playerID;
        /// <summary>
        /// Stays false until the event label is first written; after that, writes wrap the existing
        /// text instead of replacing it.
        /// </summary>
        bool isSetLabel = false;
        /// <summary>
        /// Stops the same global listener from being added twice when InitEvent runs more than
        /// once.
        /// </summary>
        bool isListening = false;
        public void InitData(string arg1)
        {
            // The asset is kept in a field so OnDestroy can release it, and the texture is
            // assigned only inside the load callback.
            bgAsset = new MainImageAssetItem("UI_BG/", "bg_aquarium_data", true, false);
            bgAsset.Load(()=>
            {
                m_BG.mainTexture = bgAsset.TexObject;
            });

            m_Label_Head.text = arg1;
        }

        public void InitEvent(uint id,byte action,uint count,uint itemID = 0)
        {           
            playerID = id;
            string itemName = "";
            string a = "";
            // Id 0 and the local player's own RoleID need no lookup, so no request is sent for
            // them.
            if(id != 0 && id != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
               // The listener is global and removed once a reply with a matching RoleID
               // arrives, or when the row is destroyed.
               if (!isListening)
               {
                   Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherInfo);
                   isListening = true;
               }
               // The request is sent on every qualifying call, even when a listener already
               // exists; the reply comes back through the "GetOtherRoleInfo" message.
               CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(playerID);
            }

            if (action == 1)
            {
                // Default colour tag, used when itemID is 0; in that case itemName stays empty.
                string nameColor = "000000FF";
                if (itemID != 0)
                {
                    itemName = Config_t_item.Singleton.GetConfig(itemID).f_Name;
                    // Any '#' in the configured colour is removed, because the label's colour
                    // markup takes bare hex digits.
                    nameColor = Config_t_item.Singleton.GetConfig(itemID).f_NameColor.Replace("#", "");
                }
                // The name colour config is read only when itemID is not 0, like the name lookup.
                a = string.Format(Localization.Get("拜访了我的水族馆,共收集[{0}]{1}[-]X{2}"), nameColor, itemName, count);
            }          
            else if(action == 2)
            {
                a = string.Format(Localization.Get("拜访了我的水族馆,共投食{0}次"), count);
            }              
            else if(action == 3)
            {
                // With itemID 0, head is left as it is, so it may be empty or may hold a name that
                // GetOtherInfo set earlier.
                if (itemID != 0)
                head = Config_t_item.Singleton.GetConfig(itemID).f_Name;               
                a = string.Format(Localization.Get("{0}饿死了{1}条"), head, count);
            }   

            // The first write replaces the label text. An action other than 1, 2 or 3 leaves a
            // empty, so an empty string is written.
            if(!isSetLabel)
            {
                 m_Label_Event.text = a;
                 isSetLabel = true;
            }
            else
            {
                // Each later call wraps the previous text in the first colour tag and the new
                // event in the second; for example, "A" followed by "B" gives "[0E02E8FF]A[-]
                // [000000FF]B[-]".
                m_Label_Event.text = string.Format("[{0}]{1}[-]  [{2}]{3}[-]", "0E02E8FF", m_Label_Event.text, "000000FF", a);
            }
            
        }

        void GetOtherInfo(OtherPlayerInfo info)
        {
            // Replies are broadcast to every listening row, so only the row whose stored playerID
            // matches acts on this one.
            if(info.RoleID == playerID)
            {
                head = info.Name ;
                if(isSetLabel)
                {
                    // The name goes in front of the existing event text, and each part gets its
                    // own colour tag.
                    m_Label_Event.text = string.Format("[{0}]{1}[-]  [{2}]{3}[-]", "0E02E8FF", head, "000000FF", m_Label_Event.text);
                }
                else
                {
                    m_Label_Event.text = head;
                    isSetLabel = true;
                }

                // Because the listener is removed here, a later InitEvent for another player must
                // add it again, and the isListening flag allows that.
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
                isListening = false;
            }


        }
        private void OnDestroy()
        {
            // The listener is global, so without this removal it would keep calling into a
            // destroyed row.
            if (isListening)
            {
                Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherInfo);
                isListening = false;
            }
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
                // Clearing the texture removes the widget's reference to the asset that was just
                // released.
                m_BG.mainTexture = null;
            }
        }

    }
}
