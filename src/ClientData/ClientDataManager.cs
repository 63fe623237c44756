/*
 * Keeps one ordered array of client data processors, each a singleton implementing
 * IClentDataProcesser, and drives them as a group. Init fills the array and registers every
 * processor's message listeners plus the FuncOpenManager listeners. Only then does it set the init
 * flag, so Update ticks processors only between Init and ClearAllData. ClearAllData reverses this:
 * it stops updates, removes listeners, asks each processor to clear its data and empties the
 * array. After that, Init must run again before anything is registered or ticked.
 */
using System.Collections.Generic;
using Common;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientDataManager : CSingleton<ClientDataManager>
    {
        /// <summary>
        /// Starts as an empty array rather than null, so the loops in RegisterAllMessage,
        /// ClearAllData and Update run zero times before Init.
        /// </summary>
        private IClentDataProcesser[] m_ServerArray = new IClentDataProcesser[0];

        /// <summary>
        /// Gates Update, and is set only after Init has registered all listeners.
        /// </summary>
        private bool m_IsInit = false;

        //服务器列表初始化
        public void Init()
        {
            //这个方法必须在网络初始化后调用
            List<IClentDataProcesser> tempArray = new List<IClentDataProcesser>();
            // The order of this list is the order in which processors register listeners, tick in
            // Update and clear their data.
            tempArray.Add(CSingleton<ClientConnent>.Singleton);
            tempArray.Add(CSingleton<ClientLogin>.Singleton);

            tempArray.Add(CSingleton<ClientPlayer>.Singleton);
            tempArray.Add(CSingleton<ClientItem>.Singleton);

            tempArray.Add(CSingleton<ClientRoom>.Singleton);
            tempArray.Add(CSingleton<ClientClothGroups>.Singleton);
            tempArray.Add(CSingleton<ClientChat>.Singleton);

            tempArray.Add(CSingleton<ClientMall>.Singleton);
            tempArray.Add(CSingleton<ClientTask>.Singleton);
            tempArray.Add(CSingleton<ClientFriend>.Singleton);
            tempArray.Add(CSingleton<ClientMail>.Singleton);
            tempArray.Add(CSingleton<ClientWishingWell>.Singleton);
            tempArray.Add(CSingleton<ClientSynthesis>.Singleton);
            tempArray.Add(CSingleton<ClientCheckIn>.Singleton);
            tempArray.Add(CSingleton<ClientStarSign>.Singleton);
            tempArray.Add(CSingleton<ClientVIP>.Singleton);
            tempArray.Add(CSingleton<ClientChallenge>.Singleton);

            tempArray.Add(CSingleton<ClientDanceRegiment>.Singleton);

            tempArray.Add(CSingleton<ClientSpirit>.Singleton);
            tempArray.Add(CSingleton<ClientPresent>.Singleton);
            tempArray.Add(CSingleton<ClientCouple>.Singleton);
            tempArray.Add(CSingleton<ClientMusicPlayer>.Singleton);
            
            tempArray.Add(CSingleton<ClientHonor>.Singleton);
            tempArray.Add(CSingleton<ClientEmotion>.Singleton);
            tempArray.Add(CSingleton<ClientStarlightTheatre>.Singleton);
            tempArray.Add(CSingleton<ClientIdol>.Singleton);
            tempArray.Add(CSingleton<ClientMysticShop>.Singleton);
            tempArray.Add(CSingleton<ClientBaby>.Singleton);
            tempArray.Add(CSingleton<ClientBeautify>.Singleton);
            tempArray.Add(CSingleton<ClientSevenDays>.Singleton);
            tempArray.Add(CSingleton<ClientWorld>.Singleton);
            tempArray.Add(CSingleton<ClientActivity>.Singleton);
            tempArray.Add(CSingleton<ClientBlindBox>.Singleton);
            tempArray.Add(CSingleton<ClientParty>.Singleton);
            tempArray.Add(CSingleton<ClientFamily>.Singleton);
            tempArray.Add(CSingleton<ClientDressup>.Singleton);
        
            tempArray.Add(CSingleton<ClientFish>.Singleton);
            tempArray.Add(CSingleton<ClientCasualBattle>.Singleton);
            tempArray.Add(CSingleton<ClientCourtyard>.Singleton);
            tempArray.Add(CSingleton<ClientAntiAddiction>.Singleton);
            tempArray.Add(CSingleton<ClientSongZiShop>.Singleton);
            tempArray.Add(CSingleton<ClientDanceBall>.Singleton);
            tempArray.Add(CSingleton<ClientMaster>.Singleton);
            tempArray.Add(CSingleton<ClientMiniGameFashionBattle>.Singleton);
            tempArray.Add(CSingleton<ClientNewPlayerDailyGift>.Singleton);
            tempArray.Add(CSingleton<ClientDreamIsLand>.Singleton);
            tempArray.Add(CSingleton<ClientDanceCompany>.Singleton);
            // Listeners are registered on the finished array and the flag is set last, so Update
            // never runs over a partly registered set.
            m_ServerArray = tempArray.ToArray();
            RegisterAllMessage();
            m_IsInit = true;
        }

        //注册服务器消息
        public void RegisterAllMessage()
        {
            for (int i = 0, max = m_ServerArray.Length; i < max; ++i)
            {
                m_ServerArray[i].RegisterMessage();
            }
            // Function-open listeners are added after all processors, and RemoveAllMessage also
            // removes them after the processors.
            FuncOpenManager.Singleton.AddEventListen();
        }

        //删除消息的监听.
        public void RemoveAllMessage()
        {
            if (m_ServerArray != null)
            {
                for (int i = 0, max = m_ServerArray.Length; i < max; ++i)
                {
                    m_ServerArray[i].RemoveMessage();
                }
            }

            FuncOpenManager.Singleton.RemoveEventListen();
        }

        //清空数据
        public void ClearAllData()
        {
            // Cleared first so Update stops ticking processors while their listeners and data are
            // torn down.
            m_IsInit = false;
            RemoveAllMessage();
            for (int i = 0, max = m_ServerArray.Length; i < max; ++i)
            {
                // Runs after RemoveAllMessage, so every processor has had RemoveMessage called
                // before its ClearData.
                m_ServerArray[i].ClearData();
            }

            // With an empty array, later register, remove and update loops touch no processor
            // until Init runs again.
            m_ServerArray = new IClentDataProcesser[0];
        }

        //更新
        public void Update()
        {
            // Skipped until Init finishes, and skipped again after ClearAllData.
            if (m_IsInit)
            {
                for (int i = 0, max = m_ServerArray.Length; i < max; ++i)
                {
                    m_ServerArray[i].Update();
                }
            }
        }
    }
}
