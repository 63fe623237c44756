/*
 * Client-side cache of star sign progress. Each server sync rebuilds all stars and star signs from
 * config tables, overlays the player's progress from the message, and links stars and signs into
 * predecessor/successor chains. Requests to switch sign, inject star sand and call the chart go
 * out through ClientHandle with a private callback. Each callback updates the cache where needed
 * and rebroadcasts the result through Messenger under one of the string keys declared here. The
 * lookups return null or empty until the first sync arrives, and ClearData returns the cache to
 * that empty state.
 */
using System;
using System.Collections.Generic;
using static Common.AppInterface;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientStarSign :CSingleton<ClientStarSign>, IClentDataProcesser
    {
        #region 变量

        /// <summary>
        /// 数据缓存
        /// </summary>
        private Dictionary<uint,ClientStarData> m_DicAllStar = new Dictionary<uint, ClientStarData>();
        /// <summary>
        /// 星群数据缓存
        /// </summary>
        private Dictionary<uint, ClientStarSignData> m_DicAllStarSign = new Dictionary<uint, ClientStarSignData>();
        /// <summary>
        /// 所有星座数据
        /// </summary>
        private List<ClientStarSignData> m_ListAllSign = new List<ClientStarSignData>();
        /// <summary>
        /// 当前所选中的星座ID
        /// </summary>
        private uint m_CurrStarSignID;
        /// <summary>
        /// 当前所选中的星座ID
        /// </summary>
        public uint CurrStarSignID
        {
            get { return m_CurrStarSignID; }
        }
        /// <summary>
        /// 过期补充所消耗的星尘罐价格
        /// </summary>
        public uint m_StarChartPrice = 0;
        /// <summary>
        /// 星尘罐物品ID
        /// </summary>
        public uint m_StarChartItemID = 0;
        #endregion

        #region 回调
        /// <summary>
        /// 切换星座回调
        /// </summary>
        public const string Str_OnChangeCurrStarSignRes = "OnChangeCurrStarSignRes";
        /// <summary>
        /// 星砂注入回调
        /// </summary>
        public const string Str_OnInjectStarSandRes = "OnInjectStarSandRes";
        /// <summary>
        /// 星盘召唤回调
        /// </summary>
        public const string Str_OnChartCallRes = "OnChartCallRes";
        #endregion

        #region 接口

        /// <summary>
        /// Only the pushed sync is registered here; replies to the switch, inject and chart
        /// requests arrive through the callback handed to each ClientHandle send call.
        /// </summary>
        public void RegisterMessage()
        {
            //推送消息
            ClientHandle.RegPushMsgGetStarSignInfo(OnGetStarSignInfoRes);
        }

        public void RemoveMessage()
        {
            //推送消息
            ClientHandle.RemoveAllStarSignRegisterMsg();
        }

        /// <summary>
        /// Resets the cache to its state before the first sync, including the pending switch
        /// target; m_StarChartItemID and m_StarChartPrice keep their last values.
        /// </summary>
        public void ClearData()
        {
            m_CurrStarSignID = 0;

            if (m_DicAllStar != null)
            {
                m_DicAllStar.Clear();
            }

            if (m_DicAllStarSign != null)
            {
                m_DicAllStarSign.Clear();
            }

            if (m_ListAllSign != null)
            {
                m_ListAllSign.Clear();
            }

            tempStarSignID = 0;
        }

        public void Update()
        {

        }
        /// <summary>
        /// 取星图星点数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ClientStarData GetStarData(uint id)
        {
            if (m_DicAllStar.ContainsKey(id))
            {
                return m_DicAllStar[id];
            }
            return null;
        }
        /// <summary>
        /// 取星座数据
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ClientStarSignData GetStarSignData(uint id)
        {
            if (m_DicAllStarSign.ContainsKey(id))
            {
                return m_DicAllStarSign[id];
            }
            return null;
        }

        /// <summary>
        /// 所有星座数据
        /// </summary>
        public List<ClientStarSignData> ListAllSign
        {
            get { return m_ListAllSign; }
        }

        /// <summary>
        /// 取得拥有相同掉落ID的星点
        /// </summary>
        /// <param name="itemID"></param>
        /// <returns></returns>
        public ClientStarData GetItemDropStar(uint itemID)
        {
            // Searches signs in list order (sorted during the sync), then each sign's stars in
            // config order, and returns the first star whose BoutiqueDropID equals itemID. Stars
            // that belong to no sign are not searched, and null means no match.
            for (int i = 0, iMax = m_ListAllSign.Count; i < iMax; i++)
            {
                for (int j = 0; j < m_ListAllSign[i].m_ListStar.Count; j++)
                {
                    if (m_ListAllSign[i].m_ListStar[j].BoutiqueDropID.Equals(itemID))
                    {
                        return m_ListAllSign[i].m_ListStar[j];
                    }
                }
            }

            return null;
        }
        #endregion

        #region 功能

        /// <summary>
        /// 遍历配置，并重新进行赋值处理
        /// </summary>
        private void OnGetStarSignInfoRes(GameMsg_S2C_StarSign_SyncInfo msg)
        {
            // Rebuilds the whole cache from config on every sync, in a fixed order: create all
            // stars, apply server progress, link stars, build signs and tie stars to them, sort,
            // link signs, then open signs. Each step looks up objects that an earlier step
            // created.
            m_CurrStarSignID = msg.m_nCurrStarSign;

            //补充星盘配置
            m_StarChartItemID = uint.Parse(Config_t_system_config.Singleton.GetConfig(22).f_value);
            // Both values are read from system config entries with uint.Parse, so a non-numeric
            // config value throws here and the rest of the sync does not run.
            m_StarChartPrice = uint.Parse(Config_t_system_config.Singleton.GetConfig(23).f_value);

            //所有星点
            m_DicAllStar.Clear();
            // Every configured star is passed through ClientStarData.CreateStar and stored by its
            // ID; a repeated ID would make Dictionary.Add throw.
            var enumerator = Config_t_light_star.Singleton.configDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ClientStarData starData = ClientStarData.CreateStar(enumerator.Current.Value);
                m_DicAllStar.Add(starData.ID, starData);
            }

            for (int i = 0, iMax = msg.m_mapStarSignInfo.Count; i < iMax; i++)
            {
                // Server progress applies only to stars known from config. Unknown IDs are logged
                // and ignored, and stars absent from the message keep the count and finished state
                // that CreateStar gave them.
                if (m_DicAllStar.ContainsKey(msg.m_mapStarSignInfo[i].nStarID))
                {
                    ClientStarData star = m_DicAllStar[msg.m_mapStarSignInfo[i].nStarID];
                    star.CurrentCount = msg.m_mapStarSignInfo[i].nStarCount;
                    star.IsFinished = msg.m_mapStarSignInfo[i].bFinished;
                }
                else
                {
                    UnityEngine.Debug.LogError(string.Format("OnGetStarSignInfoRes  Star ID : {0} not find!", msg.m_mapStarSignInfo[i].nStarID));
                }
            }

            //处理连通数据
            foreach (var item in m_DicAllStar.Values)
            {
                // A front star ID of 0, or one not in config, leaves m_PreStar unset.
                if (item.Config.f_FrontStarID != 0 && m_DicAllStar.ContainsKey(item.Config.f_FrontStarID))
                {
                    item.m_PreStar = m_DicAllStar[item.Config.f_FrontStarID];
                }
                // Successors are a '|'-separated ID list; for example "3|7|0|x" links stars 3 and
                // 7 if they are configured, while 0 and the unparsable entry are skipped.
                string[] linkedStar = item.Config.f_PostStarID.Split('|');
                uint index = 0;
                for (int i = 0, iMax = linkedStar.Length; i < iMax; i++)
                {
                    index = 0;
                    if (uint.TryParse(linkedStar[i], out index) && index != 0 && m_DicAllStar.ContainsKey(index))
                    {
                        item.m_PostStar.Add(m_DicAllStar[index]);
                    }
                }
            }

            //所有星群
            m_ListAllSign.Clear();
            m_DicAllStarSign.Clear();
            foreach (var item in Config_t_star_sign.Singleton.configDic.Values)
            {
                ClientStarSignData starSign = ClientStarSignData.CreateStarSign(item);

                // Member stars come from the same kind of '|' list. Each star found is added in
                // list order and gets a back-reference to this sign in m_SignData, so if two signs
                // list one star, the sign processed later owns it.
                string[] starStr = item.f_StarsID.Split('|');
                uint starKey = 0;
                for (int i = 0, iMax = starStr.Length; i < iMax; i++)
                {
                    starKey = 0;
                    if (uint.TryParse(starStr[i], out starKey) && m_DicAllStar.ContainsKey(starKey))
                    {
                        starSign.m_ListStar.Add(m_DicAllStar[starKey]);
                        m_DicAllStar[starKey].m_SignData = starSign;
                    }
                }

                //处理入库
                m_DicAllStarSign.Add(starSign.ID, starSign);
                // The list holds the same objects as m_DicAllStarSign. It is sorted right after
                // this loop with ClientStarSignData's default comparison, which sets the order for
                // every later step and for ListAllSign.
                m_ListAllSign.Add(starSign);
            }

            //默认排序
            m_ListAllSign.Sort();

            //处理星城连通数据
            for (int i = 0, iMax = m_ListAllSign.Count; i < iMax; i++)
            {
                // Signs are linked only after all of them exist, since a front or activation ID
                // may name a sign built later in the loop; 0 or an unknown ID leaves the link
                // null.
                if (m_ListAllSign[i].Config.f_FrontID != 0 && m_DicAllStarSign.ContainsKey(m_ListAllSign[i].Config.f_FrontID))
                {
                    m_ListAllSign[i].m_PreSign = m_DicAllStarSign[m_ListAllSign[i].Config.f_FrontID];
                }
                if (m_ListAllSign[i].Config.f_ActivationID != 0 && m_DicAllStarSign.ContainsKey(m_ListAllSign[i].Config.f_ActivationID))
                {
                    m_ListAllSign[i].m_PostSign = m_DicAllStarSign[m_ListAllSign[i].Config.f_ActivationID];
                }
            }

            //第一个星群永久开启
            m_ListAllSign[0].IsOpen = true;

            //处理开启标识和激活星群开启
            for (int i = 0, iMax = m_ListAllSign.Count; i < iMax; i++)
            {
                // Apart from the first sign in sorted order, which is opened unconditionally just
                // above, a sign opens here only when some sign whose CheckFinished is true names
                // it through m_PostSign. One pass opens only direct successors, and nothing here
                // sets IsOpen back to false.
                if (m_ListAllSign[i].CheckFinished() && m_ListAllSign[i].m_PostSign != null)
                {
                    m_ListAllSign[i].m_PostSign.IsOpen = true;
                }
            }
        }
        /// <summary>
        /// 向服务器请求切换星座
        /// </summary>
        /// <param name="targetID"></param>
        public void ChangeCurrStarSign(uint targetID)
        {
            // The server reply carries only a result code, so the requested ID is kept in
            // tempStarSignID until OnChangeCurrStarSignRes applies it; the message field itself is
            // a byte.
            var msg = new GameMsg_C2S_StarSign_Switch();
            msg.m_nStarSignID = (byte)targetID;
            tempStarSignID = targetID;
            ClientHandle.SendMsgChangeStarSign(msg, OnChangeCurrStarSignRes);
        }
        //临时缓存星座切换
        private uint tempStarSignID;
        /// <summary>
        /// 切换星座推送消息
        /// </summary>
        /// <param name="msg"></param>
        private void OnChangeCurrStarSignRes(GameMsg_S2C_StarSign_SwitchRes msg)
        {
            // The current sign changes only on result code 0, but the code is broadcast either way
            // so listeners also see failures.
            if (msg.m_nMsgCode == 0)
            {
                m_CurrStarSignID = tempStarSignID;
            }
            Common.Messenger.Messenger<uint>.Broadcast(Str_OnChangeCurrStarSignRes, msg.m_nMsgCode);
        }
        /// <summary>
        /// 向服务器请求星砂注入
        /// </summary>
        /// <param name="starID"></param>
        /// <param name="count"></param>
        public void InjectStarSand(uint starID,uint count)
        {
            var msg = new GameMsg_C2S_StarSign_InjectSand();
            msg.m_nStarID = (ushort)starID;
            msg.m_nSandCount = (ushort)count;
            ClientHandle.SendMsgInjectStarSand(msg, OnInjectStarSandRes);
        }
        /// <summary>
        /// 星砂注入推送消息
        /// </summary>
        /// <param name="msg"></param>
        private void OnInjectStarSandRes(GameMsg_S2C_StarSign_InjectSandRes msg)
        {
            // On success the star's count and finished state are replaced from the reply. If the
            // star is now finished and its sign passes CheckFinished, the sign's successor is
            // opened, the same rule the sync uses.
            if (msg.m_nMsgCode == 0 && m_DicAllStar.ContainsKey(msg.m_record.nStarID))
            {
                ClientStarData star = m_DicAllStar[msg.m_record.nStarID];
                star.IsFinished = msg.m_record.bFinished;
                star.CurrentCount = msg.m_record.nStarCount;
                if (star.IsFinished && star.m_SignData.CheckFinished() && star.m_SignData.m_PostSign != null)
                {
                    star.m_SignData.m_PostSign.IsOpen = true;
                }
            }

            // The full reply is broadcast whether or not it succeeded.
            Common.Messenger.Messenger<GameMsg_S2C_StarSign_InjectSandRes>.Broadcast(Str_OnInjectStarSandRes, msg);
        }
        /// <summary>
        /// 唤星
        /// </summary>
        public void ChartCall(byte callType)
        {
            // The wait overlay stays up until OnChartCallRes hides it; callType is sent as the
            // message's m_nTimes.
            UIMessageMgr.ShowMsgWait(true, "");

            var msg = new GameMsg_C2S_StarSign_OpenChart();
            msg.m_nTimes = callType;
            ClientHandle.SendMsgChartCall(msg, OnChartCallRes);
        }
        private void OnChartCallRes(GameMsg_S2C_StarSign_OpenChartRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            //发送给UI界面处理
            Common.Messenger.Messenger<GameMsg_S2C_StarSign_OpenChartRes>.Broadcast(Str_OnChartCallRes, msg);
        }

        /// <summary>
        /// 随机BOSS台词
        /// </summary>
        /// <param name="config"></param>
        /// <param name="lastWords">需排除的台词</param>
        public void RandBossLanguage(Item_t_star_sign_boss config, ref string lastWords)
        {
            // Leaves lastWords unchanged when config or lastWords is null. Lines are the
            // '|'-separated entries of f_BossLanguage with empty ones dropped. For example, with
            // "a|b" and lastWords "a", a first pick of "a" retries until "b" comes up, and
            // lastWords becomes "b".
            if (config != null && lastWords != null)
            {
                var lang = config.f_BossLanguage.Split(new char[1] {'|'}, StringSplitOptions.RemoveEmptyEntries);
                if (lang != null)
                {
                    var index = UnityEngine.Random.Range(0, lang.Length);
                    var temp = lang[index];

                    // Retries recursively until the pick differs from lastWords; if every entry
                    // equals lastWords, that entry is kept.
                    if (temp.Equals(lastWords) && Array.Exists(lang, s => !s.Equals(temp)))
                    {
                        RandBossLanguage(config, ref temp);
                    }

                    lastWords = temp;
                }
            }
        }
        #endregion
    }
}
