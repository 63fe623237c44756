/*
 * Fills one reward row for a dance company war rank entry: a rank badge, the reward items for the
 * player's sex, and a title preview when a reward is a title. Item cells under the grid are pooled
 * in listItemGo and reused by index across ShowUI calls. A title preview is either a text label on
 * a background sprite or an asynchronously loaded effect prefab; ClearTitle releases it before
 * each refill and on destroy.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

using ClientData;
using System.Globalization;
using Common;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_Cell_DanceCompany_DanceReward : MonoBehaviour
	{
		[SerializeField] private UILabel titleNameLbl;
		[SerializeField] private UISprite titleBgSpr;

		[SerializeField] private UIGrid m_UIGrid;
		[SerializeField] private GameObject m_EffectRoot;

		[SerializeField] private UILabel m_LblRank;
		[SerializeField] private UISprite m_SpriteRank;

		private Item_t_title CurrConfig = null;
		private ModelAssetItem modelAssetItem;
		private GameObject effectTitleObj;


		public void ShowUI(Item_t_dancecompany_war_rank data)
		{
			// Reward IDs 1 to 3 use medal sprites; higher IDs show the number as text.
			if (data.f_RewardID > 3)
			{
				m_LblRank.text = data.f_RewardID.ToString();
				m_LblRank.gameObject.SetActive(true);
				m_SpriteRank.gameObject.SetActive(false);
			}
			else
			{
				switch (data.f_RewardID)
				{
					case 1:
						m_SpriteRank.spriteName = "spr_rankgold";
						break;
					case 2:
						m_SpriteRank.spriteName = "spr_ranksilver";
						break;
					case 3:
						m_SpriteRank.spriteName = "spr_rankcopper";
						break;
				}
				m_LblRank.gameObject.SetActive(false);
				m_SpriteRank.gameObject.SetActive(true);
			}
			List<ClientItemData> items = null;
			// Boys get the male reward list; any other sex value gets the female list.
			if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Boy)
			{
				items = GameHelper.ParseItemList(data.f_RewardMale, true);
			}
			else
			{
				items = GameHelper.ParseItemList(data.f_RewardFemale, true);
			}
			// Clears the previous title and hides every pooled cell; the loop below reuses cells
			// by index.
			ClearTitle();
			for (int i = 0; i < listItemGo.Count; i++)
			{
				listItemGo[i].SetActive(false);
			}
			for (int i = 0, imax = items.Count; i < imax; ++i)
			{
				var geneData = items[i].GetGeneData();
				if (geneData != null && geneData.geneId == EGeneID.Title)
				{
					// The title config is looked up by the gene's secondary type.
					CurrConfig = Config_t_title.Singleton.GetConfig((uint)geneData.gene2rdType);
					if (CurrConfig != null)
					{
						if (CurrConfig.f_TitleType == (uint)E_TitleType.Common)
						{
							// For common titles, the label height comes from the title quality.
							titleNameLbl.cachedTransform.localPosition = new Vector3
							{
								x = 0,
								y = CSingleton<ClientHonor>.Singleton.GetTitleLabelOffYByLevel(CurrConfig.f_TitleQuality),
								z = 0,
							};
							titleNameLbl.text = CurrConfig.f_TitleName;
							titleBgSpr.spriteName = string.Format("{0}", CurrConfig.f_TextBG);
						}
						else if (CurrConfig.f_TitleType == (uint)E_TitleType.Effect)
						{
							if (!string.IsNullOrEmpty(CurrConfig.f_TextBG))
								modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, CurrConfig.f_TextBG.ToLowerInvariant());
							// The null check on effectTitleObj prevents a second instance. Because
							// Load is asynchronous, the toggle below only affects an effect that
							// has already finished loading.
							if (modelAssetItem != null && effectTitleObj == null)
							{
								modelAssetItem.Load(() =>
								{
									effectTitleObj = Instantiate(modelAssetItem.Prefab) as GameObject;
									NGUITools.SetLayer(effectTitleObj, (int)CameraLayer.NGUI);
									effectTitleObj.transform.parent = m_EffectRoot.transform;
									effectTitleObj.transform.localPosition = Vector3.zero;
									effectTitleObj.transform.localRotation = Quaternion.identity;

									float scale = 1f;
									// The scale is the configured scale times 1.3, clamped to 0..1
									// and parsed with the invariant culture. Example: "0.5" gives
									// 0.65, while "1" gives 1.3, clamped to 1.
									scale = Mathf.Clamp01(float.Parse(CurrConfig.f_TitleScale, CultureInfo.InvariantCulture) * 1.3f);
									effectTitleObj.transform.localScale = new Vector3(scale, scale, scale);
									effectTitleObj.AddComponent<EffectClip>();
									effectTitleObj.SetActive(true);
									effectTitleObj.AddComponent<UISelfParticalEffectAutoSort>();
								});
							}
						}
						titleBgSpr.cachedGameObject.SetActive(CurrConfig.f_TitleType == (uint)E_TitleType.Common);
						if (null != effectTitleObj)
						{
							effectTitleObj.SetActive(CurrConfig.f_TitleType == (uint)E_TitleType.Effect);
						}
					}
				}

				// Cells are reused by index, and a new one is created from GoodsItemCtrl.prefab
				// only when the pool runs short.
				GameObject itemGo = listItemGo.Count > i ? listItemGo[i] : null;
				if (null == itemGo)
				{
					itemGo = NGUITools.AddChild(m_UIGrid.gameObject, GoodsItemCtrl.prefab);
					listItemGo.Add(itemGo);
					itemGo.SetActive(false);
				}
				if (null != itemGo)
				{
					GoodsItemCtrl ctrl = itemGo.GetComponent<GoodsItemCtrl>();
					if (null != ctrl)
					{
						ctrl.Show(items[i], false, false, true, false,0,false,false);
						ctrl.SetScale(0.6f);
					}
				}
				m_UIGrid.Reposition();
			}

		}

		private List<GameObject> listItemGo = new List<GameObject>();
		private void ClearTitle()
		{
			// The effect object is destroyed only when an asset item exists; otherwise only the
			// background is hidden.
			if (modelAssetItem != null)
			{
				modelAssetItem.Destroy();
				modelAssetItem = null;
				Destroy(effectTitleObj);
				effectTitleObj = null;
			}
			titleBgSpr.cachedGameObject.SetActive(false);
		}
		private void OnDestroy()
		{
			ClearTitle();
		}
	}
}
