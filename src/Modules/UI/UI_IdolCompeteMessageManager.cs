/*
 * Shows the clickable match markers between bracket rounds, using the number of groups in each
 * stage to decide how many to show. Each ShowMessage_* method activates markers for one round and
 * deactivates the markers of every other round. A click on a marker reads the rank and match
 * number from the marker's object name. It then asks UI_IdolCompeteGroupIconManager for the two
 * competing group ids.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolCompeteMessageManager : MonoBehaviour
    {
        [SerializeField]
        private UI_IdolCompeteGroupIconManager m_iconManager;
        [SerializeField]
        private GameObject[] m_messageArray_8;
        [SerializeField]
        private GameObject[] m_messageArray_4;
        [SerializeField]
        private GameObject[] m_messageArray_2;
        [SerializeField]
        private GameObject m_message_1;

        /// <summary>
        /// Deactivates every marker in all rounds, including the single final marker.
        /// </summary>
        public void HideAll()
        {
            for (int i = 0; i < m_messageArray_8.Length; i++)
            {
                m_messageArray_8[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_4.Length; i++)
            {
                m_messageArray_4[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_2.Length; i++)
            {
                m_messageArray_2[i].SetActive(false);
            }
            m_message_1.SetActive(false);
        }

        public void ShowMessage_8()
        {
            int count = CSingleton<ClientIdol>.Singleton.GetPlayoffGroupCount(EIdolBattleStage.EIdolBattleStage_Sixteen);
            // Shows roughly one marker per two groups, but an even count whose half is odd loses
            // one. For example, 6 groups give 3 and then 2, 7 groups give 3, and 8 groups give 4.
            int showCount = count / 2;
            if (count % 2 == 0 && showCount % 2 == 1)
            {
                showCount -= 1;
            }

            // Markers at or past showCount are neither activated nor deactivated here.
            for (int i = 0; i < m_messageArray_8.Length; i++)
            {
                if (i < showCount)
                {
                    m_messageArray_8[i].SetActive(true);
                    // onClick is assigned rather than added to, so calling this again does not
                    // stack handlers.
                    UIEventListener.Get(m_messageArray_8[i]).onClick = OnClickedShowMessage;
                }
            }
            for (int i = 0; i < m_messageArray_4.Length; i++)
            {
                m_messageArray_4[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_2.Length; i++)
            {
                m_messageArray_2[i].SetActive(false);
            }
            m_message_1.SetActive(false);
        }

        public void ShowMessage_4()
        {
            int count = CSingleton<ClientIdol>.Singleton.GetPlayoffGroupCount(EIdolBattleStage.EIdolBattleStage_Eight);
            // Eight-stage group count to marker count: 3 gives 1, 4 to 6 give 2, 7 gives 3, 8
            // gives 4, and any other count gives 0.
            int showCount = 0;
            if (count == 3)
            {
                showCount = 1;
            }
            if (count > 3 && count < 7)
            {
                showCount = 2;
            }
            if (count == 7)
            {
                showCount = 3;
            }
            if (count == 8)
            {
                showCount = 4;
            }
            for (int i = 0; i < m_messageArray_4.Length; i++)
            {
                if (i < showCount)
                {
                    m_messageArray_4[i].SetActive(true);
                    UIEventListener.Get(m_messageArray_4[i]).onClick = OnClickedShowMessage;
                }
            }
            for (int i = 0; i < m_messageArray_8.Length; i++)
            {
                m_messageArray_8[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_2.Length; i++)
            {
                m_messageArray_2[i].SetActive(false);
            }
            m_message_1.SetActive(false);
        }

        public void ShowMessage_2()
        {
            int count = CSingleton<ClientIdol>.Singleton.GetPlayoffGroupCount(EIdolBattleStage.EIdolBattleStage_Four);
            // Four-stage group count 3 gives one marker and 4 gives two. Any other count shows
            // none.
            int showCount = 0;
            if (count == 3)
            {
                showCount = 1;
            }
            if (count == 4)
            {
                showCount = 2;
            }

            for (int i = 0; i < m_messageArray_2.Length; i++)
            {
                if (i < showCount)
                {
                    m_messageArray_2[i].SetActive(true);
                    UIEventListener.Get(m_messageArray_2[i]).onClick = OnClickedShowMessage;
                }
            }

            for (int i = 0; i < m_messageArray_8.Length; i++)
            {
                m_messageArray_8[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_4.Length; i++)
            {
                m_messageArray_4[i].SetActive(false);
            }
            m_message_1.SetActive(false);
        }

        public void ShowMessage_1()
        {
            for (int i = 0; i < m_messageArray_8.Length; i++)
            {
                m_messageArray_8[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_4.Length; i++)
            {
                m_messageArray_4[i].SetActive(false);
            }
            for (int i = 0; i < m_messageArray_2.Length; i++)
            {
                m_messageArray_2[i].SetActive(false);
            }

            int count = CSingleton<ClientIdol>.Singleton.GetPlayoffGroupCount(EIdolBattleStage.EIdolBattleStage_Two);
            // The final marker appears only when exactly two groups reach the last stage.
            if (count == 2)
            {
                m_message_1.SetActive(true);
                UIEventListener.Get(m_message_1).onClick = OnClickedShowMessage;
            }
        }

        private void OnClickedShowMessage(GameObject go)
        {
            // Marker names end in a rank token followed by a 1-based match number. A name ending
            // in 4 then 2, for example, gives rank 4 and index 2.
            string[] nameArray = go.name.Split('_');
            if (int.TryParse(nameArray[nameArray.Length - 1], out int index) &&
                int.TryParse(nameArray[nameArray.Length - 2], out int rank))
            {
                // Converts the 1-based number to the 0-based index GetCompeteGroupId expects.
                // Index 2 becomes 1, which with rank 4 reads m_iconArray_8 slots 1 and 3.
                index -= 1;
                m_iconManager.GetCompeteGroupId(index, rank, out uint gruopId_1, out uint groupId_2);

                List<uint> idList = new List<uint>();
                idList.Add(gruopId_1);
                idList.Add(groupId_2);
            }
        }
    }
}
