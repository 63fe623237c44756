/*
 * Keeps a local cache of dye schemes keyed by a long id and syncs it with the server.
 * GetDiscolorData replaces the whole cache from a server reply. UpdateDiscolorData turns Unity
 * colors into integers, sends one item's scheme, and merges the reply into the cache.
 * GetMyDiscolor and EquipedDiscolor only read the cache, so they return null until a reply has
 * filled it. Each request shows the wait indicator and hides it again in its callback.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;
using ItemDiscolor = JallaRa.ItemDiscolor;
using CSingleton = JallaRa.Network.Utility.CSingleton<ClientData.ClientDiscolor>;
using DiscolorData = JallaRa.DiscolorData;

namespace ClientData {

    public class ClientDiscolor : CSingleton, IClentDataProcesser
    {
        /// <summary>
        /// 颜色转int存储时的因子
        /// </summary>
        public const int colorFloatToInt = 359;
        /// <summary>
        /// 自己的染色方案<ItemDiscolor为一块衣服或头发的染色方案>
        /// </summary>
        public Dictionary<long, ItemDiscolor> myDiscolorInfo;

        void IClentDataProcesser.ClearData()
        {
            // The cache is created only by a server reply, so it can still be null here; clearing
            // keeps the same dictionary instance.
            if (myDiscolorInfo != null)
            {
                myDiscolorInfo.Clear();
            }
        }

        void IClentDataProcesser.RegisterMessage()
        {
        }

        void IClentDataProcesser.RemoveMessage()
        {
        }

        void IClentDataProcesser.Update()
        {
        }

        public void UpdateDiscolorData(long itemId, Dictionary<byte,Color> dic, System.Action done)
        {
            // The request holds a single entry keyed by itemId, with one color per position byte
            // taken from dic.
            var discolors = new Dictionary<long, ItemDiscolor>();
            var nitem = new ItemDiscolor();
            foreach (var pos in dic.Keys)
            {
                Color color = dic[pos];
                //颜色转换为 0~359存储
                var data_ = new DiscolorData();
                // The cast truncates: r = 0.5 gives 179.5 and is stored as 179, while r = 1.0
                // gives 359.
                data_.m_nRed = (uint)(color.r * colorFloatToInt);
                data_.m_nGreen = (uint)(color.g * colorFloatToInt);
                data_.m_nBlue = (uint)(color.b * colorFloatToInt);
                data_.m_nAlpha = (uint)(color.a * colorFloatToInt);
                nitem.m_mapPosColor.Add(pos, data_);
            }

            discolors.Add(itemId, nitem);

            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.SendUpdateDiscolor(discolors, result =>
            {
                // 更新本地数据
                if (myDiscolorInfo == null)
                {
                    // Created here if no earlier reply has filled the cache.
                    myDiscolorInfo = new Dictionary<long, ItemDiscolor>();
                }
            
                // Returned entries overwrite or add to the cache, and entries the reply leaves out
                // stay unchanged.
                if(result.itemsDiscolor != null)
                {
                    foreach(var id in result.itemsDiscolor.Keys)
                    {
                        if(myDiscolorInfo.ContainsKey(id))
                        {
                            myDiscolorInfo[id] = result.itemsDiscolor[id];
                        }
                        else
                        {
                            myDiscolorInfo.Add(id, result.itemsDiscolor[id]);
                        }
                    }
                }
                UIMessageMgr.ShowMsgWait(false);
                // done is called before the error check, so it also runs when the request failed.
                done();
                if (result.errorCode != 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(result.errorCode.ToString()));
                }
            });
        }

        public ItemDiscolor GetMyDiscolor(long singleID)
        {
            ItemDiscolor itemDiscolor = null;
            if (myDiscolorInfo != null)
            {
                // Gives null when the id is absent or the cache is still null.
                myDiscolorInfo.TryGetValue(singleID, out itemDiscolor);
            }
            return itemDiscolor;
        }
        
        public void GetDiscolorData()
        {
            UIMessageMgr.ShowMsgWait(true);
            Common.AppInterface.ClientHandle.GetDiscolor(result =>
            {
                UIMessageMgr.ShowMsgWait(false);
                // Replaces the whole cache instead of merging, with no error check.
                myDiscolorInfo = result.itemsDiscolor;
            });
            
        }
        
        public ItemDiscolor EquipedDiscolor(uint itemId)
        {
            // The matching equipped cloth's SingleID is the cache key, so an item that is not
            // equipped gives null.
            var findClothItem = JallaRa.Network.Utility.CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth().Find(x => x.ItemID == itemId);
            if (findClothItem == null)
            {
                return null;
            }
            return GetMyDiscolor(findClothItem.SingleID);
        }
    }
}
