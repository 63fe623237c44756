/*
 * Shows the first-recharge reward window. On show it lays out the reward items for the player's
 * sex from the first row of the first-recharge table. It also loads a background texture and a
 * button effect once, and labels the button by whether the first-charge reward can be claimed. The
 * button either claims the reward and then shows the reward window, broadcasts a recharge refresh
 * and closes, or opens the VIP recharge page and closes. Assets loaded on show are released on
 * hide, so the next show loads them again.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Analysis;
using Common;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_FirstRechargeWnd : UI_AutoSortDepthWnd
	{
		[SerializeField]
		private BackAndForthWindow m_anim;

		[SerializeField]
		private UITexture m_textureVague;

		[SerializeField]
		private UITexture m_textureBG;

		[SerializeField]
		private GameObject m_btnClose;

		[SerializeField]
		private GameObject m_btnRecharge;

		[SerializeField]
		private GameObject m_grid;

		[SerializeField]
		private UILabel m_labelButton;

		[SerializeField]
		private GameObject m_objItemFrame;

		/// <summary>
		/// Row split read by UpdateRewards and set in ResetItems from the reward count; for three
		/// rewards or fewer, upNum holds the whole count and lowNum is 0.
		/// </summary>
		private int lowNum;

		private int upNum;

		/// <summary>
		/// Pool of reward controls reused across shows by index; controls beyond the current reward
		/// count are hidden, not removed.
		/// </summary>
		private List<GoodsItemCtrl> m_rewards = new List<GoodsItemCtrl>();

		/// <summary>
		/// Non-null while the background is held; LoadBg skips when it is set and OnHideWnd clears
		/// it.
		/// </summary>
		private MainImageAssetItem m_BGElem;

		private EffectAssetItem m_chargeAsset;

		private GameObject m_chargeBtnEffect;

		/// <summary>
		/// Always the first table row, whatever its type; the shown reward list and the claim popup
		/// read their reward strings from here.
		/// </summary>
		public Item_t_RechargeFirst Config
		{
			get
			{
				Item_t_RechargeFirst[] array = Config_t_RechargeFirst.Singleton.Array;
				return array[0];
			}
		}

		protected override UIFlag UIFlag => UIFlag.ui_first_recharge;

		public static void Create(UIFlag flag = UIFlag.none)
		{
			UIManager.ShowUISync(UIFlag.ui_vip, UIFlag.ui_first_recharge, flag);
		}

		public override void InitWndOnStart()
		{
			base.InitWndOnStart();
			UIEventListener.Get(m_btnClose).onClick = OnClickClose;
			UIEventListener.Get(m_btnRecharge).onClick = OnClickRecharge;
		}

		private void OnClickClose(GameObject go)
		{
			Close();
			// When opened from the new-flash window, closing hands control back to it; otherwise
			// the next queued popup is asked to show.
			if (UIFlag.ui_newflash == PreUIID)
			{
				UI_NewFlashNewWnd.CheckCloseJump(UIFlag.ui_first_recharge);
			}
			else
			{
				CSingleton<ClientData.ClientWorld>.Singleton.RefreshNextPopWndShow();
			}
		}

		private void OnClickRecharge(GameObject go)
		{
			if (CSingleton<ClientData.ClientVIP>.Singleton.CanGetFirstChargeReward)
			{
				// The claim is sent with the id of the row whose type is 1 and price is 0, while
				// the items shown afterwards come from Config, the first row.
				Item_t_RechargeFirst newGiftConfig = Array.Find(Config_t_RechargeFirst.Singleton.Array, (Item_t_RechargeFirst s) => s.f_type == 1 && s.f_price == 0);
				CSingleton<ClientData.ClientVIP>.Singleton.ReceiveFirstChargeReward(newGiftConfig.f_id, delegate
				{
					UIMessageMgr.ShowMsgWait(false);
					// RoleSex 0 picks the male reward string and any other value picks the female
					// one, the same choice ResetItems makes.
					UI_ItemRewardWnd.ShowItemRewardWnd(((int)CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == 0) ? Config.f_MaleRewardItem : Config.f_FeMaleRewardItem, UIFlag.ui_vip);
					Messenger.Broadcast("OnRefreshRechargeInfo");
					// The analytics event is sent only when the claim happens less than 48 hours
					// after sign-in.
					if (CSingleton<ClientData.ClientPlayer>.Singleton.GetSignInTime().TotalHours < 48.0)
					{
						AnalysisManager.TrackCommonEvent(AnalysisEventType.TWODAYS_FIRST_RECHARGE);
					}
					Close();
				});
			}
			else
			{
				UI_VIPWnd.Create(UI_VIPWnd.Widget.Recharge);
				Close();
			}
		}

		public override void OnShowWnd(UIWndData wndData)
		{
			base.OnShowWnd(wndData);
			m_anim.Show();
			ResetItems();
			LoadBg();
			LoadEffect();
			// The label follows the same condition that OnClickRecharge uses to choose between
			// claiming and opening the recharge page.
			if (CSingleton<ClientData.ClientVIP>.Singleton.CanGetFirstChargeReward)
			{
				m_labelButton.text = Localization.Get("领取");
			}
			else
			{
				m_labelButton.text = Localization.Get("立即充值");
			}
			// The blurred backdrop is taken anew for this window's game object on every show.
			m_textureVague.mainTexture = UI_VagueBackgroundWnd.GetVagueScreenShot(base.gameObject);
		}

		public void LoadBg()
		{
			if (m_BGElem != null)
			{
				return;
			}
			string nmageName = Config.f_BackgroundPicture;
			m_BGElem = new MainImageAssetItem("UI_BG/", nmageName, false, true);
			m_BGElem.Load(delegate
			{
				// The texture is assigned only when the load callback runs, so it stays empty
				// until then.
				m_textureBG.mainTexture = m_BGElem.TexObject;
			});
		}

		public void LoadEffect()
		{
			// Loads only while the recharge button is active and no effect asset is held, so
			// repeated shows do not stack effect instances.
			if (m_btnRecharge.activeSelf && m_chargeAsset == null)
			{
				m_chargeAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_shouchong_001");
				m_chargeAsset.Load(delegate
				{
					m_chargeBtnEffect = (UnityEngine.Object.Instantiate(m_chargeAsset.Prefab) as GameObject);
					// Parented under the button with zero position, identity rotation and unit
					// scale, so the effect sits at the button's origin at its own size.
					m_chargeBtnEffect.transform.parent = m_btnRecharge.transform;
					m_chargeBtnEffect.transform.localPosition = Vector3.zero;
					m_chargeBtnEffect.transform.localRotation = Quaternion.identity;
					m_chargeBtnEffect.transform.localScale = Vector3.one;
					m_chargeBtnEffect.AddComponent<UIParticlesEffectAutoSort>();
					m_chargeBtnEffect.SetActive(true);
				});
			}
		}

		private void ResetItems()
		{
			// The wait indicator stays up while the reward list is parsed and the controls are
			// rebuilt.
			UIMessageMgr.ShowMsgWait(true);
			Item_t_RechargeFirst config = Config_t_RechargeFirst.Singleton.Array[0];
			List<GameHelper.RewardItem> rewardItems = GameHelper.ParseRewards(((int)CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == 0) ? config.f_MaleRewardItem : config.f_FeMaleRewardItem);
			ClientData.ClientItemData[] array = new ClientData.ClientItemData[rewardItems.Count];
			for (int i = 0; i < rewardItems.Count; i++)
			{
				GameHelper.RewardItem rewardItem = rewardItems[i];
				uint itemID = rewardItem.ItemID;
				uint itemCount = (uint)rewardItem.ItemCount;
				array[i] = ClientData.ClientItemData.CreateItem(itemID, itemCount, (int)rewardItem.HoldTime);
			}
			// Worked splits: 5 rewards is odd, so lowNum is 5/2+1 = 3 and upNum is 2; 4 rewards
			// gives lowNum 2 and upNum 1; 6 rewards gives lowNum 3 and upNum 1.
			if (rewardItems.Count > 3)
			{
				if (rewardItems.Count % 2 == 1)
				{
					lowNum = rewardItems.Count / 2 + 1;
					upNum = lowNum - 1;
				}
				else
				{
					lowNum = rewardItems.Count / 2;
					upNum = lowNum / 2;
				}
			}
			else
			{
				upNum = rewardItems.Count;
				lowNum = 0;
			}
			UpdateRewards(array);
			UIMessageMgr.ShowMsgWait(false);
		}

		private void UpdateRewards(ClientData.ClientItemData[] rewards)
		{
			if (rewards == null || rewards.Length < 1)
			{
				return;
			}
			for (int i = 0; i < rewards.Length; i++)
			{
				ClientData.ClientItemData newItem = rewards[i];
				// Reuses the pooled control at this index, or creates one under m_grid with a
				// frame child and adds it to the pool.
				GoodsItemCtrl item = (i >= m_rewards.Count) ? null : m_rewards[i];
				if (null == item)
				{
					item = GoodsItemCtrl.Create(m_grid);
					item.Show(newItem);
					m_rewards.Add(item);
					NGUITools.AddChild(item.gameObject, m_objItemFrame).SetActive(value: true);
				}
				else
				{
					item.Show(newItem);
				}
			}
			// One to three rewards sit in a single row at y -100; for example, two rewards go to x
			// 240 and 420, and three go to x 150, 300 and 450.
			for (int j = 0; j < m_rewards.Count; j++)
			{
				if (m_rewards.Count == 1)
				{
					m_rewards[j].transform.localPosition = new Vector3(320f, -100f, 0f);
				}
				if (m_rewards.Count == 2)
				{
					m_rewards[j].transform.localPosition = new Vector3(240 + j * 180, -100f, 0f);
				}
				if (m_rewards.Count == 3)
				{
					m_rewards[j].transform.localPosition = new Vector3(150 + j * 150, -100f, 0f);
				}
				if (m_rewards.Count == 4)
				{
					// With 4 rewards upNum is 1, so indexes 0 and 1 go to the top row at x 240 and
					// 420, and indexes 2 and 3 go to the bottom row at the same x.
					if (j <= upNum)
					{
						m_rewards[j].transform.localPosition = new Vector3(240 + j * 180, -25f, 0f);
					}
					else
					{
						m_rewards[j].transform.localPosition = new Vector3(240 + 180 * (j - lowNum), -200f, 0f);
					}
				}
				// Only 5 rewards produce upNum 2 with lowNum 3: two controls go on top at x 240
				// and 420, and three go below at x 150, 320 and 490.
				if (upNum == 2 && lowNum == 3)
				{
					if (j < upNum)
					{
						m_rewards[j].transform.localPosition = new Vector3(240 + j * 180, -25f, 0f);
					}
					else
					{
						m_rewards[j].transform.localPosition = new Vector3(150 + 170 * (j - upNum), -200f, 0f);
					}
				}
				// Six rewards form two rows of three at x 150, 300 and 450.
				if (m_rewards.Count == 6 && lowNum == 3)
				{
					if (j < 3)
					{
						m_rewards[j].transform.localPosition = new Vector3(150 + j * 150, -25f, 0f);
					}
					else
					{
						m_rewards[j].transform.localPosition = new Vector3(150 + (j - 3) * 150, -200f, 0f);
					}
				}
			}
			// Pooled controls past the current reward count are hidden so that a shorter list
			// leaves no stale items visible.
			for (int k = rewards.Length; k < m_rewards.Count; k++)
			{
				m_rewards[k].Hide();
			}
		}

		public override void OnHideWnd()
		{
			base.OnHideWnd();
			// Releasing and nulling the handles lets LoadBg and LoadEffect load afresh on the next
			// show.
			if (m_BGElem != null)
			{
				m_BGElem.Destroy();
				m_BGElem = null;
				m_textureBG.mainTexture = null;
			}
			if (m_chargeAsset != null)
			{
				m_chargeAsset.Destroy();
				m_chargeAsset = null;
				UnityEngine.Object.Destroy(m_chargeBtnEffect);
			}
		}
	}
}
