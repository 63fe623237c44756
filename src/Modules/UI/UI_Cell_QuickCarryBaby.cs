/*
 * Shows one baby in the quick-carry list with a name coloured by sex and an icon chosen by stage
 * and sex. The cell shows exactly one of three controls. A reset button appears when the player
 * carries the baby, a hint appears when another role carries it, and otherwise a carry button
 * appears. The two buttons call ClientBaby.Carry with true or false.
 */
using System;
using Common;
using UnityEngine;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI {
	public class UI_Cell_QuickCarryBaby : MonoBehaviour {
		[SerializeField] private UILabel lblName = null;
		[SerializeField] private UITexture txIcon = null;
		[SerializeField] private GameObject btnCarry = null;
		[SerializeField] private GameObject btnReset = null;
		[SerializeField] private GameObject hintCoupleCarry = null;

		private MainImageAssetItem iconAsset = null;
		private UInt32 m_babyId;
		private UI_BabyQuickCarryWnd m_wnd = null;

		private void Awake() {
			UIEventListener.Get(btnCarry).onClick = OnClickBtnCarry;
			UIEventListener.Get(btnReset).onClick = OnClickBtnReset;
		}

		public void Show(BabyInfo baby, UI_BabyQuickCarryWnd wnd) {
			// Releases any icon from an earlier Show, so a reused cell does not keep the old asset
			// loaded.
			ClearIcon();

			m_wnd = wnd;
			m_babyId = baby.m_nID;

			string nameColor = baby.EnumSex == Sex_Type.Boy ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]";
			nameColor = string.Format(nameColor, baby.m_strName);
			lblName.text = nameColor;
			
			string iconKey = string.Format("baby_{0}_{1}", baby.m_nStage, baby.m_nSex);
			iconAsset = new MainImageAssetItem("baby/icon", iconKey, true, false);
			iconAsset.Load(() => { txIcon.mainTexture = iconAsset.TexObject; });

			hintCoupleCarry.SetActive(false);
			btnCarry.SetActive(false);
			btnReset.SetActive(false);

			// A carrier ID of zero counts as nobody, so the baby falls through to the carry
			// button.
			if(baby.CarriedBySelf) {
				btnReset.SetActive(true);
			}
			else if ( baby.m_nCarrierID != 0 && baby.m_nCarrierID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID){
				hintCoupleCarry.SetActive(true);
			}
			else {
				btnCarry.SetActive(true);
			}
		}

		private void OnDestroy() {
			ClearIcon();
		}

		/// <summary>
		/// Clears the texture before destroying the asset, so the UITexture no longer points at the
		/// released texture.
		/// </summary>
		private void ClearIcon() {
			if (iconAsset != null) {
				txIcon.mainTexture = null;
				iconAsset.Destroy();
				iconAsset = null;
			}
		}

		private void OnClickBtnCarry(GameObject go) {
			CSingleton<ClientBaby>.Singleton.Carry(m_babyId, true);
		}

		private void OnClickBtnReset(GameObject go) {
			CSingleton<ClientBaby>.Singleton.Carry(m_babyId, false);
		}
	}
}
