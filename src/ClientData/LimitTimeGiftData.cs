/*
 * Caches one limited-time gift's server data in serializable form. DoDecode copies the item id,
 * online time and creation time, then converts the integer creation time to a DateTime through
 * CommonFunc.ConvertIntDateTime.
 */
using System;
using Common;
using UnityEngine;

namespace ClientData
{
    /// <summary>
    /// 限时礼包数据缓存 类型1
    /// </summary>
    [Serializable]
    public class LimitTimeGiftData
    {
        #region 序列号反序列化需要
        public long singleID;

        public int onlineTime;

        public int createTime;

        public DateTime dtCreate;
        #endregion

        public void DoDecode(JallaRa.GiftOpenLimit data)
        {
            singleID=(long)data.m_nItemSingleID;
            onlineTime = (int)data.m_nOnlineTime;
            createTime = (int)data.m_nCreateTime;

            dtCreate = Common.CommonFunc.ConvertIntDateTime(createTime);
        }
    }
}
