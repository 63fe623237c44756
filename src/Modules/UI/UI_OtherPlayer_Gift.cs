/*
 * Fills the gift and popularity sections of another player's profile. ShowPresentInfo sorts a copy
 * of the gifts by count, from most to fewest, and keeps that list for the "more gifts" window. It
 * shows at most six gifts that have a present config, in cells reused from a pool. ShowSpecialInfo
 * turns the popularity list into ranked entries and pools its cells the same way. SetSpecialLabel
 * then shows the top entry's name, asking for it through the "GetOtherRoleInfo" message when no
 * cached info exists. m_RoleID and m_bWaitOtherInfo tie that request to its reply and to the
 * cleanup in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientData;
using Common.Messenger;
using UnityEngine;

/// <summary>
/// 角色个人信息界面.
/// 维护 礼物、财富、人气信息界面
/// </summary>
namespace Modules.UI
{
	/// <summary>
	/// 角色个人信息界面
	/// </summary>
	public class UI_OtherPlayer_Gift : MonoBehaviour
	{
		//礼物列表
		[SerializeField]
		private UI_CellGiftItem m_giftTemp;
		[SerializeField]
		private UIGrid m_grid;
		[SerializeField]
		private UISprite m_spriteMoreGift;

		//排行列表
		[SerializeField]
		private UI_CellSpecialItem m_SpecialTemp;
		[SerializeField]
		private UILabel m_labelNoGifts;          //没有礼物.
		[SerializeField]
		private UIGrid m_SpecialGrid;
		[SerializeField]
		private GameObject m_SpecialRoot;        //设置switch整体展示.
		[SerializeField]
		private GameObject m_SpecialBg;      //排行榜的背景框
		[SerializeField]
		private UILabel m_labelSpecial;

		//数据信息
		List<UI_CellGiftItem> m_giftItemList = new List<UI_CellGiftItem>();

		/// <summary>
		/// Pool of ranking cells, reused by index and only added to.
		/// </summary>
		List<UI_CellSpecialItem> m_specialItemList = new List<UI_CellSpecialItem>();

		/// <summary>
		/// Limits the visible gift cells and is also the threshold for showing the more-gifts
		/// button.
		/// </summary>
		private int m_MaxGiftShowCount = 6;	//最多展示元素数量
		/// <summary>
		/// Sorted copy of all gifts, including ones without a present config; it stays null until
		/// ShowPresentInfo runs, so a click before that passes null to the window.
		/// </summary>
		public List<JallaRa.PresentDB> m_CurrAllPresentInfo;

		//排行榜信息
		List<PopularityRankData> m_OtherPlayerRank = new List<PopularityRankData>();


		/// <summary>
		/// 绑定事件
		/// </summary>
		public void Awake()
		{
			UIEventListener.Get(m_spriteMoreGift.cachedGameObject).onClick = OnMoreGiftClick;
		}

        /// <summary>
        /// Role id of the top-ranked entry whose name is awaited; replies for any other id are
        /// ignored.
        /// </summary>
        private uint m_RoleID;
        /// <summary>
        /// True while the "GetOtherRoleInfo" listener is registered, so it is added once and
        /// removed once.
        /// </summary>
        private bool m_bWaitOtherInfo;

		/// <summary>
		/// 展示更多礼物
		/// </summary>
		/// <param name="go"></param>
		private void OnMoreGiftClick(GameObject go)
		{
			UI_MoreGiftWnd.Create(m_CurrAllPresentInfo);
		}

		/// <summary>
		/// 重置界面信息
		/// </summary>
		/// <param name="info"></param>
		public void Reset(OtherPlayerInfo info)
		{
			//重置礼物信息.
			ShowPresentInfo(info);

			//重置排行榜信息
			ShowSpecialInfo(info);
		}

		public void ShowPresentInfo(OtherPlayerInfo info)
		{
			if (m_giftItemList == null)
			{
				m_giftItemList = new List<UI_CellGiftItem>();
			}

			//可见的item
			int idx = 0;

            // Copying keeps the sort below from reordering info.Presents itself.
            List<JallaRa.PresentDB> tmp = new List<JallaRa.PresentDB>(info.Presents);

            // Descending by count: counts 3, 9, 5 become 9, 5, 3.
            tmp.Sort((info1,info2)=> { return info2.m_nCount.CompareTo(info1.m_nCount); });
            m_CurrAllPresentInfo = tmp;

            uint total = 0;
			foreach (var item in tmp)
			{
                // Linear search of the present config table for each gift.
                Item_t_present config = Array.Find(Config_t_present.Singleton.Array, p => p.f_PresentId == item.m_nPresentID);
                if (config == null)
				{
					Debug.LogError("This is not a present, id: " + item.m_nPresentID);
					// Gifts without a config are neither shown nor counted in idx, but they stay
					// in m_CurrAllPresentInfo.
					continue;
				}

                total += 1;

				if (idx < m_MaxGiftShowCount)   // 礼物要求只能显示固定的数量.
				{
					// Reuses the pooled cell at this index or clones the template under the grid;
					// Unity's bool check also replaces a cell that was destroyed.
					UI_CellGiftItem widget = idx < m_giftItemList.Count ? m_giftItemList[idx] : null;
					if (!widget)
					{
						widget = NGUITools.AddChild(m_grid.gameObject, m_giftTemp.gameObject).GetComponent<UI_CellGiftItem>();
						m_giftItemList.Add(widget);
					}
					widget.ShowAndReset(config, item.m_nCount);
					idx++;
				}
			}

			// Hides cells left over from a longer earlier list.
			for (int i = idx, icnt = m_giftItemList.Count; i < icnt; i++)
			{
				m_giftItemList[i].Hide();
			}

            m_grid.Reposition();
            bool hasGift = idx > 0;
			m_labelNoGifts.cachedGameObject.SetActive(!hasGift);

			// Counts the full sorted list, unconfigured gifts included: with 8 gifts of which 2
			// lack a config, 6 are shown and the button still appears.
			bool isMoreThanSix = m_CurrAllPresentInfo.Count > m_MaxGiftShowCount; // 是否多余固定展示数量.
			m_spriteMoreGift.cachedGameObject.SetActive(isMoreThanSix);
		}

		public void ShowSpecialInfo(OtherPlayerInfo otherPlayer)
		{
			if (m_specialItemList == null)
			{
				m_specialItemList = new List<UI_CellSpecialItem>();
			}
            // Rebuilt from scratch on each call.
            m_OtherPlayerRank.Clear();
               List< JallaRa.PlayerPopularity > tmp = otherPlayer.PopularityRank;
            for(int i = 0; i < tmp.Count;i++)
            {
                PopularityRankData data = new PopularityRankData();
                data._RoleID = tmp[i].m_nRoleID;
                // Ranks are 1-based positions in the list as received; no sorting is done here.
                data._Ranking = (uint)(i+1);
                data._PopularityValue = tmp[i].m_nPopularityValue;

                // May be null when the player isn't cached; SetSpecialLabel then requests the
                // info.
                data._OtherPlayer = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfo(tmp[i].m_nRoleID);
                m_OtherPlayerRank.Add(data);
            }
            SetSpecialLabel(m_OtherPlayerRank);

            // Surplus cells from a longer earlier list are hidden after this loop.
            for (int i = 0; i < tmp.Count; i++)
            {
                if (i < tmp.Count)
                {
                    UI_CellSpecialItem widget = i < m_specialItemList.Count ? m_specialItemList[i] : null;
                    if (!widget)
                    {
                        widget = NGUITools.AddChild(m_SpecialGrid.gameObject, m_SpecialTemp.gameObject).GetComponent<UI_CellSpecialItem>();
                        m_specialItemList.Add(widget);
                    }
                    widget.Show(m_OtherPlayerRank[i]);
                }
            }

            // Unity's bool check skips cells that were destroyed.
            for (int i = tmp.Count, imax = m_specialItemList.Count; i < imax; i++)
            {
                if (m_specialItemList[i])
                {
                    m_specialItemList[i].gameObject.SetActive(false);
                }
            }

            m_SpecialGrid.Reposition();
		}

		public void SetSpecialLabel(List<PopularityRankData> data)
		{
			// Both the root and its background hide when the ranking is empty.
			bool hasSpecial= data.Count > 0;
			m_SpecialRoot.SetActive(hasSpecial);
			m_SpecialBg.SetActive(hasSpecial);

			if (hasSpecial)
            {
                // Stored so that GetOtherPlayerInfoByIdRes can match the reply to this request.
                m_RoleID = data[0]._RoleID;
                if (data[0]._OtherPlayer != null)
                {
                    m_labelSpecial.text = data[0]._OtherPlayer.Name;
                }
                else
                {
                        // The listener stays registered until a matching reply arrives or the
                        // panel is destroyed; a call while it waits adds no other registration.
                        if (!m_bWaitOtherInfo)
                        {
                            Messenger<ClientData.OtherPlayerInfo>.AddListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
                            m_bWaitOtherInfo = true;
                        }
                    // The request is sent on every call without a cached name, even while an
                    // earlier one is pending.
                    JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(data[0]._RoleID);
                }
            }
		}

        /// <summary>
        /// A reply for another role leaves the listener in place; a matching one removes it and
        /// shows the name.
        /// </summary>
        private void GetOtherPlayerInfoByIdRes(ClientData.OtherPlayerInfo otherPlayer)
        {
            if (otherPlayer.RoleID != m_RoleID)
                return;
            Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
            m_bWaitOtherInfo = false;
            m_labelSpecial.text = otherPlayer.Name;
        }

        /// <summary>
        /// Removes the listener only if one is still registered.
        /// </summary>
        private void OnDestroy()
        {
            if (m_bWaitOtherInfo)
            {
                Messenger<ClientData.OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", GetOtherPlayerInfoByIdRes);
            }
        }
    }

}
