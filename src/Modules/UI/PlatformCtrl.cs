/*
 * Fills one rank platform with the character models of a single rank type and keeps them turned
 * toward a fixed point. InitInfo stores the parent and camera, reads the rank's entries from the
 * ClientRank singleton, toggles the effect node, starts every character load and broadcasts
 * "CreatePlatformFlag" with the rank type and this transform. Each load completion bumps a
 * counter; when it reaches the total, all models are parented, placed and shown, and from then on
 * Update drives them. Dispose disposes each entry and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using ClientData;
using NewPlayer;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class PlatformCtrl : MonoBehaviour
    {
        private GameObject mGameObject;

        /// <summary>
        /// Caches gameObject on first access and returns the cached reference afterwards.
        /// </summary>
        public GameObject MGameObject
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

        private string effectPath = "RankYuanTai/FX";

        private Camera targetCam;

        public Transform Parent;

        private float offsetX = 0.25f;

        /// <summary>
        /// Parent looks at this world point every frame; it is the same point where RankController
        /// places its root.
        /// </summary>
        private Vector3 LookAtDirection = new Vector3(1000f, 1000f, 1000f);

        private ERankType currRankType;

        private GameObject EffectNode;

        private List<GeneralItemData> currGeneralData;

        private int totalCount;
        private int currLoadCount;

        private bool isLoadModelComplete;

        public void InitInfo(ERankType rankType, Transform parent, Camera cam)
        {
            Parent = parent;
            targetCam = cam;

            // With no entry for this rank type the method stops here: currGeneralData stays null,
            // nothing is loaded, no flag is broadcast and the object is not activated.
            if (!CSingleton<ClientRank>.Singleton.CurrRankData.generalItemDataDic.ContainsKey(rankType))
            {
                return;
            }

            currGeneralData = CSingleton<ClientRank>.Singleton.CurrRankData.generalItemDataDic[rankType];

            EffectNode = MGameObject.transform.Find(effectPath).gameObject;
            if (null != EffectNode)
            {
                // The platform effect shows only when the rank has at least one entry.
                EffectNode.SetActive(currGeneralData.Count > 0);
            }

            LoadCharacter();

            Common.Messenger.Messenger<ERankType, Transform>.Broadcast("CreatePlatformFlag",
                rankType, MGameObject.transform);

            MGameObject.SetActive(true);
        }

        private void LoadCharacter()
        {
            if (currGeneralData == null)
            {
                return;
            }

            // The total is fixed before any load starts so that callbacks compare against the full
            // count. With an empty list no callback fires, so isLoadModelComplete stays false and
            // Update stays idle.
            totalCount = currGeneralData.Count;

            foreach (var t in currGeneralData)
            {
                t.character.RoleId = t.otherRoleInfo.m_Info.m_nRoleID;
                // Each equipment key in m_ListEquip becomes an itemId, paired with its stored
                // value as discolor, and the list is passed to the character load.
                List<DiscolorCustomData> equipList = new List<DiscolorCustomData>();

                foreach (var key in t.otherRoleInfo.m_ListEquip.Keys)
                {
                    DiscolorCustomData tmpData = new DiscolorCustomData();
                    tmpData.itemId = key;
                    tmpData.discolor = t.otherRoleInfo.m_ListEquip[key];
                    equipList.Add(tmpData);
                }

                t.character.BeginLoad(LoadCharacterCallback, equipList, false);
            }
        }

        void LoadCharacterCallback()
        {
            // The counter is incremented before the destroyed check, and a callback that arrives
            // after destruction returns without touching any transform.
            currLoadCount++;

            if (null == this)
            {
                return;
            }

            if (totalCount == currLoadCount)
            {
                isLoadModelComplete = true;
                //队伍
                int count = 0;
                foreach (var t in currGeneralData)
                {
                    float offSetXPos = 0f;
                    // Models are spread sideways only when exactly two loaded: the first goes to x
                    // -0.25 and the second to x 0.25. With one model, or three or more, every
                    // model stays at x 0.
                    if (currLoadCount > 1 && currLoadCount <= 2)
                    {
                        if (count == 0)
                        {
                            offSetXPos = -offsetX;
                        }
                        else if (count == 1)
                        {
                            offSetXPos = offsetX;
                        }
                    }

                    if (null != t.character.gameObject)
                    {
                        t.character.gameObject.transform.parent = Parent;
                        t.character.gameObject.transform.localPosition = new Vector3(offSetXPos, -0.25f, 0f);
                        t.character.gameObject.transform.localRotation = Quaternion.identity;
                        t.character.gameObject.transform.localScale = Vector3.one;
                        t.character.RideOnVehicle();
                        t.ShowTopUI(targetCam);

                        // The UIModel layer is applied to Parent's object after each model is
                        // attached to it, so the stage camera, which culls on that layer, can see
                        // the model.
                        CommonFunc.SetLayer(Parent.gameObject, (int)CameraLayer.UIModel);
                    }

                    count++;
                }
            }
        }

        void Update()
        {
            // Nothing runs until every character in the list has finished loading and been placed.
            if (!isLoadModelComplete)
            {
                return;
            }

            if (null != Parent)
            {
                Parent.LookAt(LookAtDirection);
            }

            if (currGeneralData != null)
            {
                for (int i = 0; i < currGeneralData.Count; i++)
                {
                    // The characters are advanced by hand each frame through their own Update.
                    currGeneralData[i].character.Update();
                }
            }
        }

        public void Dispose()
        {
            if (currGeneralData != null)
            {
                for (int i = 0, imax = currGeneralData.Count; i < imax; i++)
                {
                    currGeneralData[i].Dispose();
                }
            }

            MGameObject.SetActive(false);
            Destroy(MGameObject);
        }
    }
}
