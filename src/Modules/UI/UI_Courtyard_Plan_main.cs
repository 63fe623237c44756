/*
 * Holds the state of one courtyard planting cell. PlantModeData keeps the crop model and ripe
 * effect placed on a cell, and SceneModePlant keeps a cell's lock flag, material and tip model.
 * Each Clear destroys the assets and scene objects it owns and nulls the references, so the cell
 * can be filled again without keeping the old ones.
 */
using Common;
using Common.Messenger;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Modules.UI
{
	public class PlantModeData
	{
		public byte             cellID;
		public bool             isRipe;
		public ModelAssetItem   modeAsset;
		public GameObject       modePrefab;
		public EffectAssetItem  ripeEffectAsset;
		public GameObject       ripeEffectPrefab;

		public void Clear()
		{
			if (modeAsset != null) {
				modeAsset.Destroy();
				modeAsset = null;
			}
			if (modePrefab != null) {
				// DestroyImmediate removes the object at once instead of at the end of the frame.
				GameObject.DestroyImmediate(modePrefab);
			}
			modePrefab = null;
			if (ripeEffectAsset != null) {
				ripeEffectAsset.Destroy();
				ripeEffectAsset = null;
			}
			if (ripeEffectPrefab != null) {
				GameObject.DestroyImmediate(ripeEffectPrefab);
			}
			ripeEffectPrefab = null;
		}
	}

	public class SceneModePlant
	{
		public byte             cellID;
		public bool             isLock;
		public Material         cellMaterial;
		public GameObject       tipModePrefab;

		public void Clear()
		{
			// The material reference is only dropped, not destroyed.
			cellMaterial = null;
			if (tipModePrefab != null) {
				GameObject.DestroyImmediate(tipModePrefab);
			}
			tipModePrefab = null;
		}
	} 
}
