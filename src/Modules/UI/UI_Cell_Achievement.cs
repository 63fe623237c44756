/*
 * Shows one achievement entry: an icon loaded by its type index, the point total ClientHonor
 * computes for that type, and its name. HideUI hides the object and releases the icon.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
	public class UI_Cell_Achievement : MonoBehaviour
	{
		[SerializeField] private UILabel valLbl;
		
		[SerializeField] private UITexture iconTex;

		[SerializeField] private UILabel achNameLbl;

		private GameObject mGameObject;

		public GameObject CachedGameObject
		{
			get
			{
				if (null == mGameObject)
				{
					mGameObject = gameObject;
				}
				return mGameObject;
			}
		}
		
		private MainImageAssetItem assetItem;

		public void ShowUI(PernalShowAchievementItem data)
		{
			if (data != null)
			{
				ClearTex();
				// ClearTex just above always leaves this null, so each ShowUI builds a fresh asset
				// for the current type.
				if (assetItem == null)
				{
					var resName = $"achievement_p_{data.typeIndex.ToString()}";
					assetItem = new MainImageAssetItem("Achievement/", resName);
				}
				
				if (assetItem != null)
				{
					assetItem.Load(() =>
					{
						iconTex.mainTexture = assetItem.TexObject;
					});
				}

				if (valLbl != null)
				{
					valLbl.text = CSingleton<ClientHonor>.Singleton.CalAchievementPointByType(data.typeIndex).ToString();
				}

				achNameLbl.text = data.name;
			}

			// The object is shown even when data is null, keeping whatever was displayed before.
			CachedGameObject.SetActive(true);
		}
		
		public void HideUI()
		{
			CachedGameObject.SetActive(false);
			ClearTex();
		}

		/// <summary>
		/// Destroys the loaded icon asset and blanks the texture; it does nothing when no asset is
		/// held.
		/// </summary>
		private void ClearTex()
		{
			if (assetItem != null)
			{
				assetItem.Destroy();
				assetItem = null;
				iconTex.mainTexture = null;
			}
		}
	}
}
