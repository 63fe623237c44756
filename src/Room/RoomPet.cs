/*
 * Loads a home pet's model from its config, places it under a parent transform and runs an endless
 * wander loop on the navmesh. The constructor reads the pet data and config and prepares the
 * asset. BeginLoad then loads it and CreateModel instantiates it. TopTrans, FootTrans, LoadShadow,
 * ShowTopUI and MoveFreely all read PetObject, so they can only be used after that. The wander
 * coroutine runs on GameDefine.Mono, not on this component, so Destroy stops it before releasing
 * the model, assets and billboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Modules.UI;
using UnityEngine;
using UnityEngine.AI;
using JallaRa;
using JallaRa.Network.Utility;

namespace Room
{
	public class RoomPet : MonoBehaviour
	{
		public Transform TopTrans
		{
			get
			{
				// The search is lazy and includes the root itself. If no transform named gua_01
				// exists, the field stays null and the search repeats on every access.
				if (this.topTrans == null)
				{
					Transform[] componentsInChildren = this.PetObject.GetComponentsInChildren<Transform>();
					int i = 0;
					int num = componentsInChildren.Length;
					while (i < num)
					{
						if (componentsInChildren[i].name.Equals("gua_01"))
						{
							this.topTrans = componentsInChildren[i];
							break;
						}
						i++;
					}
				}
				return this.topTrans;
			}
		}

		public Item_t_home_pet ConfigData
		{
			get
			{
				return this.config;
			}
		}

		public RoomPet(uint petID, Transform parent)
		{
			// PetID is static, so all instances share it, and each constructor call overwrites it
			// with the newest pet.
			RoomPet.PetID = petID;
			this.PosTrans = parent;
			this.PetData = CSingleton<ClientCourtyard>.Singleton.CurHomeInfo.m_mapPet[petID];
			this.config = Config_t_home_pet.Singleton.GetConfig(petID);
			string f_PetResources = this.config.f_PetResources;
			this.petAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, f_PetResources);
		}

		public void BeginLoad(Action callback)
		{
			// The callback is stored even when loading has already finished. A call after loading
			// invokes it at once without creating another model.
			this.loadCallback = callback;
			if (!this.loadCompleted)
			{
				this.petAsset.Load(new Action(this.loadComplete));
				return;
			}
			if (this.loadCallback != null)
			{
				this.loadCallback();
			}
		}

		private void loadComplete()
		{
			this.loadCompleted = true;
			this.CreateModel();
			if (this.loadCallback != null)
			{
				this.loadCallback();
			}
		}

		private void CreateModel()
		{
			this.PetObject = (UnityEngine.Object.Instantiate(this.petAsset.Prefab) as GameObject);
			if (this.PosTrans != null)
			{
				// The pet takes the parent's layer, so cameras treat it like the object it is
				// placed under.
				if (this.PosTrans.gameObject.layer != this.PetObject.layer)
				{
					CommonFunc.SetLayer(this.PetObject, this.PosTrans.gameObject.layer);
				}
				foreach (SkinnedMeshRenderer skinnedMeshRenderer in this.PetObject.GetComponentsInChildren<SkinnedMeshRenderer>())
				{
					skinnedMeshRenderer.receiveShadows = false;
				}
				// These are reset after parenting so the pet sits at the parent's origin, unscaled
				// and unrotated. Without a parent it keeps the prefab's own transform.
				this.PetObject.transform.parent = this.PosTrans.transform;
				this.PetObject.transform.localScale = Vector3.one;
				this.PetObject.transform.localRotation = Quaternion.identity;
				this.PetObject.transform.localPosition = Vector3.zero;
			}
		}

		public void ShowTopUI(Camera ca, HomePetInfo info)
		{
			// Any earlier top UI is recycled first, so each pet holds at most one billboard.
			this.HideTopUI();
			this.topUI = AppInterface.GUIModule.BillboardUI.GetSpiritTopUI(this.PetObject.transform, ca);
			this.topUI.Show(info.m_strName, this.ConfigData.f_PetQuality, false);
			this.topUI.FollowPos.offsetPos = new Vector3(0f, this.ConfigData.f_PetModelHeight, 0f);
		}

		public void StopMove()
		{
		}

		public void Destroy()
		{
			if (this.moveCoroutine != null)
			{
				GameDefine.Mono.StopCoroutine(this.moveCoroutine);
				this.moveCoroutine = null;
			}
			UnityEngine.Object.Destroy(this.PetObject);
			this.petAsset.Destroy();
			if (this.shadowAsset != null)
			{
				this.shadowAsset.Destroy();
				this.shadowAsset = null;
			}
			this.HideTopUI();
		}

		public Transform FootTrans
		{
			get
			{
				if (this.footTrans == null)
				{
					// Created once under the pet, with a FollowPosition flagged on x and z that
					// targets Bip001. Find looks up Bip001 only as a direct child path.
					GameObject gameObject = new GameObject("FootRoot");
					this.footTrans = gameObject.transform;
					this.footTrans.parent = this.PetObject.transform;
					this.footTrans.localPosition = Vector3.zero;
					this.footTrans.localRotation = Quaternion.identity;
					this.footTrans.localScale = Vector3.one;
					gameObject.layer = this.PetObject.layer;
					FollowPosition followPosition = gameObject.AddComponent<FollowPosition>();
					followPosition.x = true;
					followPosition.z = true;
					followPosition.targetTrans = this.PetObject.transform.Find("Bip001");
				}
				return this.footTrans;
			}
		}

		public void LoadShadow()
		{
			// The null check makes this a one-time load. When the asset arrives, the shadow is
			// parented to FootTrans at 0.6 scale.
			if (this.shadowAsset == null)
			{
				this.shadowAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, "char_shadow");
				this.shadowAsset.Load(delegate()
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(this.shadowAsset.Prefab) as GameObject;
					gameObject.transform.parent = this.FootTrans;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localRotation = Quaternion.identity;
					gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
					gameObject.SetActive(true);
				});
			}
		}

		public void HideTopUI()
		{
			if (this.topUI != null)
			{
				// topUI is cleared after recycling, so a second call does nothing.
				AppInterface.GUIModule.BillboardUI.RecycleSpiritUI(this.topUI);
				this.topUI = null;
			}
		}

		public void MoveFreely(Transform[] spiritInitPos)
		{
			this.moveCoroutine = GameDefine.Mono.StartCoroutine(this.OnMoveFreely(spiritInitPos));
		}

		private IEnumerator OnMoveFreely(IList<Transform> spiritInitPos)
		{
			// The agent starts disabled and is enabled only when a path is found. LookAt rotates
			// the pet only while the agent is enabled, and updateRotation stays off, so turning is
			// left to LookAt.
			NavMeshAgent agent = this.PetObject.gameObject.AddComponent<NavMeshAgent>();
			agent.acceleration = 40f;
			agent.speed = 1.5f;
			agent.updateRotation = false;
			agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			agent.autoTraverseOffMeshLink = false;
			agent.enabled = false;
			Animation anim = this.PetObject.GetComponent<Animation>();
			Vector3 temp = default(Vector3);
			this.PetObject.AddComponent<LookAt>();
			NavMeshPath path = new NavMeshPath();
			int i = 0;
			for (;;)
			{
				// i is incremented before indexing, so the first target is index 1. With three
				// spots the order is 1, then 2, then 0.
				int num = i;
				i = num + 1;
				if (this.PetObject != null)
				{
					for (;;)
					{
						temp = spiritInitPos[i % spiritInitPos.Count].transform.position;
						if (!(temp == this.PetObject.transform.position))
						{
							break;
						}
						// Random.Range with ints excludes the max, so this adds 0, 1 or 2. If
						// every spot equals the current position, this loop waits a frame per try.
						i += UnityEngine.Random.Range(0, 3);
						yield return null;
					}
					// An area mask of 1 admits only navmesh area index 0. If no path exists, the
					// pet stays idle and the wait below still runs.
					if (NavMesh.CalculatePath(this.PetObject.transform.position, temp, 1, path))
					{
						agent.enabled = true;
						anim.Play("move");
						agent.SetDestination(temp);
						agent.updateRotation = false;
					}
				}
				// Integer Range gives 0 to 19 whole seconds. The wait ends early once the pet is
				// within 1 unit of the target, and a draw of 0 goes straight to idle.
				int time = UnityEngine.Random.Range(0, 20);
				for (int j = 0; j < time; j++)
				{
					yield return new WaitForSeconds(1f);
					if (Vector3.Distance(this.PetObject.transform.position, temp) <= 1f)
					{
						break;
					}
				}
				if (!(agent == null))
				{
					// Disabling the agent between trips halts it and stops LookAt, so the pet
					// stands facing its last heading while idle.
					agent.enabled = false;
					anim.Play("idle");
				}
			}
		}

		private ModelAssetItem petAsset;

		private bool loadCompleted;

		private Item_t_home_pet config;

		public GameObject PetObject;

		public Transform PosTrans;

		public static uint PetID;

		public HomePetInfo PetData;

		private Action loadCallback;

		private ModelAssetItem shadowAsset;

		private const string topBipName = "gua_01";

		private Transform topTrans;

		public Vector3 spawnPosition;

		private Transform footTrans;

		private UI_Billboard_SpiritTopUI topUI;

		private Coroutine moveCoroutine;
	}
}
