/*
 * Lets the player browse their couple rings and ring effects, preview them on a two-character
 * couple model, and equip or unequip them. On show, a coroutine asks for the partner's player
 * info. It then builds the couple model with both players' models and equipment, waits until that
 * is done, and applies the equipped ring. Rings and effects each have their own wrap-content list.
 * Each list loads its row prefab the first time it is shown. isResetRing records which list is
 * active and decides what the refresh button restores. Server use responses arrive through
 * Messenger listeners and update the used and selected cells and the ring manager.
 */
using System.Collections; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using UnityEngine;
using ClientData;
using NewPlayer;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_ChurchRingWnd : UIWndBase
	{
		[SerializeField]
		private GameObject m_BtnClose;
		[SerializeField]
		private UITexture m_TxBG;
		[SerializeField]
		private GameObject m_BtnRefresh;
		[SerializeField]
		private GameObject m_BtnRing;
		[SerializeField]
		private GameObject m_BtnEffects;
		[SerializeField]
		private UICharacterTextureCtrl m_CharacterCtrl;
		[SerializeField]
		private UIWrapContentHelper m_WrapContentHelp;
		[SerializeField]
		private UIPanel m_RingsPanel;
		[SerializeField]
		private UIWrapContentHelper m_WrapContentHelpEffect;
		[SerializeField]
		private UIPanel m_RingEffectPanel;
		[SerializeField]
		private UILabel m_LblName;

		private UIPlayer mSelfCharacter;
		/// <summary>
		/// Cell of the equipped ring. Use responses compare it by reference with currentItem to
		/// decide between equipping and unequipping.
		/// </summary>
		[HideInInspector]
		public UI_Cell_ChruchRingItem usedItem;
		[HideInInspector]
		public UI_Cell_ChruchRingItem currentItem;
		[HideInInspector]
		public UI_Cell_ChruchRingEffectItem usedEffectItem;
		[HideInInspector]
		public UI_Cell_ChruchRingEffectItem currentEffectItem;
		/// <summary>
		/// Index id of the ring shown on the model. 0 means no ring is previewed, and
		/// ShowRingPreview then adds nothing.
		/// </summary>
		private ushort previewRingId;
		/// <summary>
		/// Effect id shown on the model. It is set to 0 when the ring list is opened or the
		/// equipped effect is removed.
		/// </summary>
		private uint previewEffectId;
		private AnimationCouple m_animCouple;
		private UIPlayer couplePlayer;
		private EffectAssetItem effect;
		/// <summary>
		/// Index of the equipped ring, or 0 for none. Init(true) and use responses refresh it, and
		/// the refresh button restores the model to it.
		/// </summary>
		private ushort currentEquipRing;
		/// <summary>
		/// True while the ring list is active, false while the effect list is.
		/// </summary>
		private bool isResetRing;
		private uint currentEquipRingEffect;
		/// <summary>
		/// Set by the model-load callback in OnGetPlayerInfoRes. loadModel polls it each frame
		/// before applying the ring.
		/// </summary>
		private bool isLoad;

		protected override void SetWndFlag()
		{
			m_UIID = UIFlag.ui_church_ring;
		}
		
		/// <summary>
		/// Orders the ring list with the equipped ring first, followed by every other ringDic
		/// entry. For example, keys 1,2,3 with currentUsedLevel 2 and isUsedRing true give
		/// [usedRing, ring1, ring3]. Effects are ordered the same way, skipping
		/// currentUsedEffectId.
		/// </summary>
		public override void InitWndOnAwake()
		{
			base.InitWndOnAwake();

			UIEventListener.Get(m_BtnClose).onClick = ClickCloseBtn;
			UIEventListener.Get(m_BtnRefresh).onClick = ClickRefreshBtn;//刷新预览
			UIEventListener.Get(m_BtnRing).onClick = ClickRingBtn;//切换到戒子
			UIEventListener.Get(m_BtnEffects).onClick = ClickEffectsBtn;//切换到特效
			//戒子数据初始化
			m_ListRing.Clear();
			if (CSingleton<ClientCouple>.Singleton.ringManager.isUsedRing)
			{
				m_ListRing.Add(CSingleton<ClientCouple>.Singleton.ringManager.usedRing);
				previewRingId = m_ListRing[0].data.f_IndexID;
			}
			foreach (KeyValuePair<uint, Ring> keyValue in CSingleton<ClientCouple>.Singleton.ringManager.ringDic)
			{
				if (keyValue.Key != CSingleton<ClientCouple>.Singleton.ringManager.currentUsedLevel)
				{
					m_ListRing.Add(keyValue.Value);
				}
			}
			//戒子特效数据初始化
			m_ListRingEffect.Clear();
			if (CSingleton<ClientCouple>.Singleton.ringManager.isUsedRingEffect)
			{
				m_ListRingEffect.Add(CSingleton<ClientCouple>.Singleton.ringManager.GetUsedRingEffect());
			}
			foreach (KeyValuePair<uint, RingEffect> keyValue in CSingleton<ClientCouple>.Singleton.ringManager.effectDic)
			{
				if (keyValue.Key != CSingleton<ClientCouple>.Singleton.ringManager.currentUsedEffectId)
				{
					m_ListRingEffect.Add(keyValue.Value);
				}
			}
			// The row callbacks are bound here, before either list is shown, because the wrap
			// content calls them whenever it lays out rows.
			m_WrapContentHelp.onInitItem = OnInitializeItem;
			m_WrapContentHelpEffect.onInitItem = OnInitializeEffectItem;

			SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left);
			SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
			SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CL"), ESafeArea.Left);
			SafeArea.AddComponent(transform.Find("Panel_17/Anchor_CR"), ESafeArea.Right);
		}
		
		/// <summary>
		/// Row scripts are stored in the order PrepareCell returns the cells. OnInitializeItem
		/// indexes them by wrapIndex, so the two orders must match.
		/// </summary>
		private List<UI_Cell_RingRow> m_ChruchRingRow = new List<UI_Cell_RingRow>();
		private List<UI_Cell_RingEffectRow> m_ChruchRingEffectRow = new List<UI_Cell_RingEffectRow>();
		private List<Ring> m_ListRing = new List<Ring>();
		private List<RingEffect> m_ListRingEffect = new List<RingEffect>();
		private List<NGUIAssetItem> m_assets = new List<NGUIAssetItem>();
        private Common.MainImageAssetItem m_BGElem;

        #region 监听

        /// <summary>
        /// RemoveMessage must remove exactly these handler pairs. The parameterless
        /// str_UpdateCoupleStar message is routed to the zero-argument RefreshRingEffectListUI
        /// overload.
        /// </summary>
        public override void RegisterMessage()
		{
			base.RegisterMessage();
			Messenger<uint>.AddListener(ClientCouple.str_UseRingRes, UseRingCallBack);
			Messenger<uint, uint>.AddListener(ClientCouple.str_UseRingEffectRes, UseRingEffectCallBack);
			//开启了新的特效
			Messenger<uint>.AddListener(ClientCouple.str_OpenNewRingEffectRes, RefreshEffectIsOpenUI);
			Messenger<uint>.AddListener(ClientCouple.str_RingNotifyEquipEffect, RefreshRingEffectListUI);
            Messenger.AddListener(ClientCouple.str_UpdateCoupleStar, RefreshRingEffectListUI);
		}

		public override void RemoveMessage()
		{
			base.RemoveMessage();
			Messenger<uint>.RemoveListener(ClientCouple.str_UseRingRes, UseRingCallBack);
			Messenger<uint, uint>.RemoveListener(ClientCouple.str_UseRingEffectRes, UseRingEffectCallBack);
			//开启了新的特效
			Messenger<uint>.RemoveListener(ClientCouple.str_OpenNewRingEffectRes, RefreshEffectIsOpenUI);
			Messenger<uint>.RemoveListener(ClientCouple.str_RingNotifyEquipEffect, RefreshRingEffectListUI);
			Messenger.RemoveListener(ClientCouple.str_UpdateCoupleStar, RefreshRingEffectListUI);
		}
        #endregion

        #region 界面显示隐藏

        /// <summary>
        /// Releases the background texture asset and every row prefab asset loaded by the two
        /// Show*List methods.
        /// </summary>
        public override void OnHideWnd()
		{
			base.OnHideWnd();
            if(m_BGElem != null)
            {
                m_BGElem.Destroy();
                m_BGElem = null;
            }
            if(m_assets != null)
            {
                for (int i = 0; i < m_assets.Count; i++)
                {
                    m_assets[i].Destroy();
                }
                m_assets = null;
            }
        }

        /// <summary>
        /// The model load runs on the shared UICoroutine runner. The background is loaded only once
        /// and stays until hide. The window always opens on the ring list, so isResetRing is set to
        /// true.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            UICoroutine.uiCoroutine.StartCoroutine(loadModel());
            if (m_BGElem == null)
            {
                m_BGElem = new MainImageAssetItem("UI_BG/", "BG_Mall_New", false, false);
                m_BGElem.Load(() => { m_TxBG.mainTexture = m_BGElem.TexObject; });
            }
            OnShowRingList();
            isResetRing = true;
        }

        /// <summary>
        /// With true, reads the equipped ring index, shows the name label only if a ring is
        /// equipped, and attaches that ring at the label. With false, applies the equipped effect
        /// when its id is nonzero.
        /// </summary>
        private void Init(bool isRestRing)
		{
			//左侧角色
			if (isRestRing)
			{
				//当前佩戴的列表inde
				currentEquipRing = CSingleton<ClientCouple>.Singleton.ringManager.GetUsedRingIndex();
				m_LblName.gameObject.SetActive(currentEquipRing != 0);
				m_LblName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
				if (currentEquipRing != 0)
				{
					m_animCouple.Character.AddRing(currentEquipRing, m_LblName.transform);
				}
			}
			else
			{
				currentEquipRingEffect = CSingleton<ClientCouple>.Singleton.ringManager.currentUsedEffectId;
				if (currentEquipRingEffect != 0)
				{
					m_animCouple.Character.AddRingEffect(currentEquipRingEffect);
				}
			}
		}

		/// <summary>
		/// wrapIndex selects the pooled row. minIndex to maxIndex is the range of list entries that
		/// row displays.
		/// </summary>
		private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			m_ChruchRingRow[wrapIndex].InitData(minIndex, maxIndex, m_ListRing, this);
		}
		private void OnInitializeEffectItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
		{
			m_ChruchRingEffectRow[wrapIndex].InitData(minIndex, maxIndex, m_ListRingEffect, this);
		}

		/// <summary>
		/// Shows the ring wrap content and panel and hides the effect wrap content. The first time,
		/// it loads the row prefab asynchronously, then positions the content, shifts the clip
		/// region, clones and names the cells by index, collects their row scripts and sets the
		/// item count. ReadyShow and hiding the wait message happen at once, without waiting for
		/// that load.
		/// </summary>
		private void OnShowRingList()
		{
			//特效隐藏 戒子显示
			m_WrapContentHelpEffect.gameObject.SetActive(false);
			m_RingEffectPanel.gameObject.SetActive(true);
			m_WrapContentHelp.gameObject.SetActive(true);
			m_RingsPanel.gameObject.SetActive(true);
			if (m_WrapContentHelp.WasInitPrefab == false)
			{
				NGUIAssetItem item = new NGUIAssetItem(UIFlag.ui_church, "UI_Cell_Ring_GoodRow");
				m_assets.Add(item);
				item.Load(() => {
					GameObject prefab = (GameObject)item.Prefab;
					m_WrapContentHelp.cachedTransform.localPosition = new Vector3(-736f, 53f, 0f);
					Vector4 clip = m_RingsPanel.baseClipRegion;
					clip.x = -310;
					clip.y = -40;
					m_RingsPanel.baseClipRegion = clip;
					List<GameObject> items = m_WrapContentHelp.PrepareCell(prefab);
					for (int i = 0, cnt = items.Count; i < cnt; ++i)
					{
						items[i].name = i.ToString();
						UI_Cell_RingRow script = items[i].GetComponent<UI_Cell_RingRow>();
						if (script)
						{
							m_ChruchRingRow.Add(script);
						}
					}
					m_WrapContentHelp.SetItemRange(m_ListRing.Count);
					m_WrapContentHelp.ResetPanelAndClildPos();
				});
			}
			ReadyShow = true;
			UIMessageMgr.ShowMsgWait(false, "");
		}

		/// <summary>
		/// Mirrors OnShowRingList for the effect list, but hides the ring content and panel and
		/// does not touch ReadyShow or the wait message.
		/// </summary>
		private void OnShowEffectList()
		{
			m_WrapContentHelpEffect.gameObject.SetActive(true);
			m_RingEffectPanel.gameObject.SetActive(true);
			m_WrapContentHelp.gameObject.SetActive(false);
			m_RingsPanel.gameObject.SetActive(false);
			if (m_WrapContentHelpEffect.WasInitPrefab == false)
			{
				NGUIAssetItem item = new NGUIAssetItem(UIFlag.ui_church, "UI_Cell_RingEffect_Row");
				m_assets.Add(item);
				item.Load(() =>
				{
					GameObject prefab = (GameObject)item.Prefab;
					m_WrapContentHelpEffect.cachedTransform.localPosition = new Vector3(-736f, 53f, 0f);
					Vector4 clip = m_RingEffectPanel.baseClipRegion;
					clip.x = -310;
					clip.y = -40;
					m_RingEffectPanel.baseClipRegion = clip;
					List<GameObject> items = m_WrapContentHelpEffect.PrepareCell(prefab);
					for (int i = 0, cnt = items.Count; i < cnt; ++i)
					{
						items[i].name = i.ToString();
						UI_Cell_RingEffectRow script = items[i].GetComponent<UI_Cell_RingEffectRow>();
						if (script)
						{
							m_ChruchRingEffectRow.Add(script);
						}
					}
					m_WrapContentHelpEffect.SetItemRange(m_ListRingEffect.Count);
					m_WrapContentHelpEffect.ResetPanelAndClildPos();
				});
			}
		}

		/// <summary>
		/// Subscribes before sending the request so the response cannot be missed. The coroutine
		/// then spins one frame at a time until isLoad, and applies the equipped ring only after
		/// the couple model exists.
		/// </summary>
		IEnumerator loadModel()
		{
			//拿列表 资源
			Messenger<OtherPlayerInfo>.AddListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
			CSingleton<ClientPlayer>.Singleton.GetOtherPlayerInfoAsync(CSingleton<ClientCouple>.Singleton.CoupleId);
			while (!isLoad)
			{
				yield return null;
			}
			Init(true);
		}

		/// <summary>
		/// Removes itself at once, so only the first response is handled. It waits for the couple
		/// action signal and clears that listener. It then resets the model with self model and
		/// equipment, partner model and equipment, and the used couple actions. The completion
		/// callback gives the character to the texture control and sets isLoad.
		/// </summary>
		private void OnGetPlayerInfoRes(OtherPlayerInfo info)
		{
			Messenger<OtherPlayerInfo>.RemoveListener("GetOtherRoleInfo", OnGetPlayerInfoRes);
			m_animCouple = gameObject.AddComponent<AnimationCouple>();
			List<ClientItemData> tempConfigs = GameHelper.GetSelfEquip();
			gameObject.SetActive(true);

			CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(() =>
			{
				CSingleton<ClientCouple>.Singleton.ListenCoupleActionDone(null);
				m_animCouple.Reset(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, tempConfigs, info.ModelID,
						info.Equip, CSingleton<ClientCouple>.Singleton.UsedCoupleActions, () =>
						{
							m_CharacterCtrl.TargetPlayer = m_animCouple.Character;
							couplePlayer = m_animCouple.Character;
							isLoad = true;
						}, false);
			});
	}
		#endregion
		#region 刷新界面
		/// <summary>
		/// Stops at the first row that reports it handled the effect.
		/// </summary>
		private void RefreshEffectIsOpenUI(uint effectId)
		{
			foreach (UI_Cell_RingEffectRow item in m_ChruchRingEffectRow)
			{
				if (item.RefreshIsOpenUI(effectId))
				{
					return;
				}
			}
		}
		#endregion
		#region 点击响应

        private void ClickCloseBtn(GameObject go)
		{
			Close();
		}
		/// <summary>
		/// Reverts the preview of the active list to what is equipped. The used cell is reselected
		/// and any other selected cell is deselected. With nothing equipped, the name label and its
		/// first child are hidden and the current selection is cleared. For effects, the effect is
		/// removed from the model.
		/// </summary>
		private void ClickRefreshBtn(GameObject go)
		{
			if (isResetRing)
			{
				if (currentEquipRing != 0)
				{
					m_animCouple.Character.AddRing(currentEquipRing, m_LblName.transform);
					if (usedItem == currentItem)
					{
						usedItem.isSelected = true;
						usedItem.RefreshBG();
					}
					else
					{
						currentItem.isSelected = false;
						currentItem.RefreshBG();
						usedItem.isSelected = true;
						usedItem.RefreshBG();
						currentItem = usedItem;
					}
				}
				m_LblName.gameObject.SetActive(currentEquipRing != 0);
				if (m_LblName.gameObject.transform.childCount > 0)
				m_LblName.gameObject.transform.GetChild(0).gameObject.SetActive(currentEquipRing != 0);
				if (currentEquipRing == 0 && currentItem != null)
				{
					currentItem.isSelected = false;
					currentItem.RefreshBG();
				}
			}
			// isResetRing is not changed above, so only one of the two branches runs.
			if (!isResetRing)
			{
				if (currentEquipRingEffect != 0)
				{
					m_animCouple.Character.AddRingEffect(currentEquipRingEffect);
					if (usedEffectItem == currentEffectItem)
					{
						usedEffectItem.isSelected = true;
						usedEffectItem.RefreshBG();
					}
					else
					{
						currentEffectItem.isSelected = false;
						currentEffectItem.RefreshBG();
						usedEffectItem.isSelected = true;
						usedEffectItem.RefreshBG();
						currentEffectItem = usedEffectItem;
					}
				}
				if (currentEquipRingEffect == 0)
				{
					if (currentEffectItem != null)
					{
						currentEffectItem.isSelected = false;
						currentEffectItem.RefreshBG();
					}
					m_animCouple.Character.DestroyRingEffect();	
				}
			}
		}
		/// <summary>
		/// Switches to ring mode. It clears the effect preview by passing 0, then previews the
		/// equipped ring, whose index is 0 when none is worn.
		/// </summary>
		private void ClickRingBtn(GameObject go)
		{
			isResetRing = true;
			Init(true);
			OnShowRingList();
			previewEffectId = 0;
			m_animCouple.Character.AddRingEffect(0);
			previewRingId = CSingleton<ClientCouple>.Singleton.ringManager.GetUsedRingIndex();
			ShowRingPreview();
		}
		/// <summary>
		/// Switches to effect mode and previews the equipped effect. The label is hidden last
		/// because ShowRingPreview always activates it.
		/// </summary>
		private void ClickEffectsBtn(GameObject go)
		{
			isResetRing = false;
			Init(false);
			OnShowEffectList();
			previewEffectId = CSingleton<ClientCouple>.Singleton.ringManager.currentUsedEffectId;
			m_animCouple.Character.AddRingEffect(previewEffectId);
			previewRingId = 0;
			ShowRingPreview();
			m_LblName.gameObject.SetActive(false);
		}
		#endregion
		#region 请求响应

		/// <summary>
		/// A code of 0 means success. Any other code is shown as a tip looked up by that code. If
		/// the selected cell is the used one, the response is treated as unequip. Otherwise the
		/// selected cell becomes the used one. The manager is given f_RingID, while the preview and
		/// currentEquipRing use f_IndexID.
		/// </summary>
		private void UseRingCallBack(uint code)
		{
			if (code == 0)
			{
				if (currentItem == usedItem)
				{
                    usedItem.ring.isUse = false;
					usedItem.RefeshIsUsedUI();
                    // Resets the cell background to the first item background sprite, because the
                    // cell is no longer equipped.
                    usedItem.bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[0], true, false, false);
					CSingleton<ClientCouple>.Singleton.ringManager.UseRing(0);
					currentEquipRing = 0;
					usedItem.isSelected = false;
					usedItem.RefreshBG();
					usedItem = null;
					previewRingId = 0;
					ShowRingPreview();
					// With currentEquipRing now 0, this hides the label and its first child and
					// deselects currentItem.
					ClickRefreshBtn(null);
				}
				else
				{
					if (usedItem != null)
					{
						usedItem.ring.isUse = false;
						usedItem.RefeshIsUsedUI();
					}
					if (currentItem != null)
					{
						currentItem.ring.isUse = true;
						currentItem.isSelected = true;
						currentItem.RefreshBG();
						currentItem.RefeshIsUsedUI();
						usedItem = currentItem;
						CSingleton<ClientCouple>.Singleton.ringManager.UseRing(usedItem.ring.data.f_RingID);
                        previewRingId = currentItem.ring.data.f_IndexID;
						currentEquipRing = usedItem.ring.data.f_IndexID;
						usedItem.isSelected = true;
						usedItem.RefreshBG();
	                }
					ShowRingPreview();
				}
			}
			else
			{
				UIMessageMgr.ShowMessageTipsById(code.ToString());
			}
		}
		/// <summary>
		/// An effectId of 0 means unequip and clears the preview through AddRingEffect(0). A
		/// nonzero id is applied only if it matches the selected cell's f_EffectID; any other id is
		/// logged as an error. After either branch, the manager records effectId.
		/// </summary>
		private void UseRingEffectCallBack(uint code, uint effectId)
		{
			if (code == 0)
			{
				if (effectId == 0)
				{
					currentEffectItem.effect.isUse = false;
					currentEffectItem.RefeshIsUsedUI();
					CSingleton<ClientCouple>.Singleton.ringManager.UseEffect(0);
					currentEquipRingEffect = 0;

					usedEffectItem.isSelected = false;
					usedEffectItem.RefreshBG();
					usedEffectItem = null;
					previewEffectId = 0;
					m_animCouple.Character.AddRingEffect(previewEffectId);
				}
				else
				{
					if (usedEffectItem != null)
					{
						usedEffectItem.effect.isUse = false;
						usedEffectItem.RefeshIsUsedUI();
					}
					if (effectId == currentEffectItem.effect.data.f_EffectID)
					{
						currentEffectItem.effect.isUse = true;
						currentEffectItem.RefeshIsUsedUI();
						currentEffectItem.isSelected = true;
						currentEffectItem.RefreshBG();
						usedEffectItem = currentEffectItem;
						currentEquipRingEffect = usedEffectItem.effect.data.f_EffectID;
						usedEffectItem.isSelected = true;
						usedEffectItem.RefreshBG();
						// Re-adds the effect only if it differs from the one already previewed, so
						// the same effect is not attached twice.
						if (previewEffectId != effectId)
						{
							previewEffectId = effectId;
							m_animCouple.Character.AddRingEffect(previewEffectId);
						}
					}
					else
					{
						Debug.LogError("used effect error id：" + effectId);
					}
				}
				CSingleton<ClientCouple>.Singleton.ringManager.UseEffect(effectId);
			}
			else
			{
				UIMessageMgr.ShowMessageTipsById(code.ToString());
			}
		}

		/// <summary>
        /// 特效列表刷新 刷新 buff 后
        /// </summary>
		private void RefreshRingEffectListUI()
		{
			// Serves the parameterless str_UpdateCoupleStar message. The one-argument overload
			// ignores its argument.
			RefreshRingEffectListUI(0);
		}
		/// <summary>
		/// Rebuilds the list in place, in the same order as InitWndOnAwake. The rows hold this list
		/// instance through InitData, so they see the new contents when they are redrawn.
		/// </summary>
		private void RefreshRingEffectListUI(uint effectId)
		{
			m_ListRingEffect.Clear();
			if (CSingleton<ClientCouple>.Singleton.ringManager.isUsedRingEffect)
			{
				m_ListRingEffect.Add(CSingleton<ClientCouple>.Singleton.ringManager.GetUsedRingEffect());
			}
			foreach (KeyValuePair<uint, RingEffect> keyValue in CSingleton<ClientCouple>.Singleton.ringManager.effectDic)
			{
				if (keyValue.Key != CSingleton<ClientCouple>.Singleton.ringManager.currentUsedEffectId)
				{
					m_ListRingEffect.Add(keyValue.Value);
				}
			}
			if (m_WrapContentHelpEffect.WasInitPrefab)
			{
				m_WrapContentHelpEffect.ResetPanelAndClildPos();
			}
		}
		/// <summary>
		/// 戒子列表数据变化 刷新(属性值增加 使用成功 更换成功)
		/// </summary>
		public void RefreshRingListUI()
		{
			// Redraws the rows from the existing m_ListRing entries. It does nothing until the
			// ring rows have been built.
			if (m_WrapContentHelp.WasInitPrefab)
			{
				m_WrapContentHelp.ResetPanelAndClildPos();
			}
		}
		#endregion
		#region 预览相关

		/// <summary>
		/// 预览列表 戒子Item
		/// </summary>
		/// <param name="item"></param>
		public void ShowRingPreview(UI_Cell_ChruchRingItem item)
		{
			// Re-adds the ring only when the selection changes. The label's first child is shown
			// in every case.
			if (item.ring.data.f_IndexID != previewRingId)
			{
				previewRingId = item.ring.data.f_IndexID;
				ShowRingPreview();
			}
			if (m_LblName.gameObject.transform.childCount > 0)
				m_LblName.gameObject.transform.GetChild(0).gameObject.SetActive(true);
		}
		/// <summary>
		/// 预览列表 特效Item
		/// </summary>
		/// <param name="item"></param>
		public void ShowRingEffectPreview(UI_Cell_ChruchRingEffectItem item)
		{
			// Re-applies the effect only when a different one is selected.
			if (previewEffectId != item.effect.data.f_EffectID)
			{
				previewEffectId = item.effect.data.f_EffectID;
				m_animCouple.Character.AddRingEffect(previewEffectId);
			}
		}
		/// <summary>
		/// Always activates the label. When previewRingId is 0, no ring is attached and the label
		/// text is left unchanged.
		/// </summary>
		private void ShowRingPreview()
		{
			m_LblName.gameObject.SetActive(true);
			if (previewRingId != 0)
			{
				m_LblName.text = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName;
				m_animCouple.Character.AddRing(previewRingId, m_LblName.transform);
			}
		}
		#endregion
	}
}
