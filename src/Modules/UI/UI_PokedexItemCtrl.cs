/*
 * Drives one hub tile per pokedex type, showing its image, localized name and completion
 * percentage. Clicking the tile makes ClientHonor refresh its current pokedex list for this type,
 * then broadcasts the message that makes the honor window open the detail pages for it.
 */
using Common;
using Common.Messenger;
using UIAnimation;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
	public class UI_PokedexItemCtrl : MonoBehaviour
	{
		[SerializeField]
		private GameObject bgBtn;
		[SerializeField]
		private UITexture itemTex;
		[SerializeField]
		private UILabel nameLbl;
		[SerializeField]
		private UILabel valLbl;
		private string prefix = "pokedex_";

		private GameObject obj;
		private Transform trans;

		private MainImageAssetItem assetItem;

		private int pokedexType;
		
		public GameObject cachedGameObject
		{
			get
			{
				if (!obj)
				{
					obj = gameObject;
				}
				return obj;
			}
		}
		public Transform cachedTransform
		{
			get
			{
				if (!trans)
				{
					trans = transform;
				}
				return trans;
			}
		}
		
		private void Awake()
		{
			UIEventListener.Get(bgBtn).onClick = OnClickItemBG;
		}
		
		/// <summary>
		/// The index doubles as the pokedex type. The listener added here is removed in HideUI, so
		/// each ShowUI call needs a matching HideUI.
		/// </summary>
		public void ShowUI(int index)
		{
			Messenger.AddListener("RefreshPodexItemSchedule", RefreshSchedule);

			pokedexType = index;

			assetItem = new MainImageAssetItem("Pokedex/", prefix + index.ToString(), true);
			assetItem.Load(delegate {
				itemTex.mainTexture = assetItem.TexObject;
			});

			nameLbl.text = Localization.Get(prefix + ((ePokedexType)index).ToString());
			RefreshSchedule();
		}

		public void RefreshSchedule()
        {
			// The percentage uses integer division: 3 of 8 collected gives 300 / 8 = 37, shown as
			// "37%". A type with no configured entries leaves the label unchanged and only logs.
			int count = Config_t_pokedex.Singleton.GetSuitGather((uint)pokedexType).Count;
			int overCount = CSingleton<ClientItem>.Singleton.GetOveredHandbookCountByType((ePokedexType)pokedexType);
			if (count != 0)
				valLbl.text = (overCount * 100 / count).ToString() + "%";
			else
				Debug.Log("configerror-----pokedexType=" + pokedexType);
		}
		
		public void HideUI()
		{
			Messenger.RemoveListener("RefreshPodexItemSchedule", RefreshSchedule);
			if (assetItem != null)
			{
				assetItem.Destroy();
				assetItem = null;
				itemTex.mainTexture = null;
			}
		}
		
		private void OnClickItemBG(GameObject go)
		{
            // The list must be refreshed before the broadcast, because the window's handler reads
            // CurrPokdexList right away to count pages.
            CSingleton<ClientHonor>.Singleton.RefreshCurrPokdexListByType((uint)pokedexType);
			Messenger<bool, ePokedexType>.Broadcast("RefreshPokedexDetailedInfoState", true, (ePokedexType)pokedexType);
		}
	}
}
