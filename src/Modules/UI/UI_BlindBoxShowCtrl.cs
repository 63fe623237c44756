/*
 * Displays the contents of one blind-box series as a 3D preview: either the player's own character
 * wearing the box's equipment, or a baby model. Show stores both configs, picks the character or
 * baby path from the series, and starts the matching load. Both loads call GetShowEquip, which
 * reads m_config, so the config must be set before either load runs. ClickClose tears down
 * whichever model exists, clears the lists and configs, and hides the panel.
 */
using System.Collections; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_BlindBoxShowCtrl : MonoBehaviour
    {
        [SerializeField] private UISprite m_CloseBtn;
        [SerializeField] private UICharacterTextureCtrl m_CharacterCtr;
        [SerializeField] private UI_BabyTexture m_textureBaby;

        /// <summary>
        /// Filled by GetShowEquip. The character list holds item data and the baby list holds raw
        /// item IDs; only one of them is filled per showing.
        /// </summary>
        private List<ClientItemData> m_ListPlayerEquip = new List<ClientItemData>();
        private List<uint> m_ListBabyEquip = new List<uint>();

        private NewPlayer.UIPlayer mSelfCharacter;
        // Bumped on close so a model arriving for an earlier showing can be discarded.
        private int m_LoadId;
        private Baby.Baby mSelfBaby;
        private Item_t_blindbox m_config;

        private Item_t_blindbox_series m_seriesConfig;
        //性别
        private Sex_Type m_ShowSex;

        public void Start()
        {
            UIEventListener.Get(m_CloseBtn.cachedGameObject).onClick = ClickClose;
        }

        public void Show(Item_t_blindbox config, Item_t_blindbox_series seriesConfig)
        {
            m_config = config;
            m_seriesConfig = seriesConfig;
            // The series gender drives the baby unit choice in LoadBabyModel; the character path
            // does not use it.
            m_ShowSex = (Sex_Type)seriesConfig.f_Gender;
            //m_seriesConfig.f_Baby==0时为角色 否则为宝宝
            if (seriesConfig.f_Baby == 0)
            {
                m_CharacterCtr.gameObject.SetActive(true);
                m_textureBaby.gameObject.SetActive(false);
                // Runs on the shared UI coroutine host rather than on this component, so
                // deactivating this panel does not stop the load.
                UICoroutine.uiCoroutine.StartCoroutine(LoadPlayerModel());
            }
            else
            {
                m_CharacterCtr.gameObject.SetActive(false);
                m_textureBaby.gameObject.SetActive(true);
                LoadBabyModel();
            }
            gameObject.SetActive(true);
        }

        IEnumerator LoadPlayerModel()
        {
            bool isLoad = false;
            // Snapshot of the generation counter. A mismatch inside the callback means ClickClose
            // ran after this load began.
            int loadId = m_LoadId;
            GetShowEquip(false);
            Common.AppInterface.GUIModule.ShowUIPlayer(
                        CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ModelID,
                        m_ListPlayerEquip,
                        delegate (NewPlayer.UIPlayer result)
                        {
                            // Set first so the wait loop below ends even when the result is
                            // discarded.
                            isLoad = true;
                            if (loadId != m_LoadId)
                            {
                                // Stale model: it is released together with its manager entry
                                // instead of being attached to the closed panel.
                                result.Destroy();
                                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(result.number);
                                return;
                            }
                            mSelfCharacter = result;
                            mSelfCharacter.CreateRoleCamera();
                            mSelfCharacter.PutOnAllCostumes(m_ListPlayerEquip);
                            m_CharacterCtr.TargetPlayer = mSelfCharacter;
                        });
            // Keeps the coroutine alive one frame at a time until the load callback fires.
            while (!isLoad)
            {
                yield return null;
            }
        }

        //加载宝宝
        public void LoadBabyModel()
        {
            // Unit choice: Boy maps to 3 and Girl to 4. For Both, the first owned baby's sex
            // decides in the same way. With no babies, a random 2, 3 or 4 is used, because the
            // upper bound of Next is exclusive.
            uint unitId = 0;
            GetShowEquip(true);
            if (m_ShowSex == Sex_Type.Boy)
            {
                unitId = 3;
            }
            else if (m_ShowSex == Sex_Type.Girl)
            {
                unitId = 4;
            }
            else if (m_ShowSex == Sex_Type.Both)
            {
                if (CSingleton<ClientData.ClientBaby>.Singleton.Babies.Count > 0)
                {
                    if (CSingleton<ClientData.ClientBaby>.Singleton.Babies[0].EnumSex == Sex_Type.Boy)
                    {
                        unitId = 3;
                    }
                    else
                    {
                        unitId = 4;
                    }
                }
                else
                {
                    unitId = (uint)(new System.Random().Next(2, 5));
                }
            }
            mSelfBaby = m_textureBaby.BabyRenderer.CreateModel(unitId, m_ListBabyEquip);
            m_textureBaby.BabyRenderer.ShowBaby(mSelfBaby);
        }

        //获取展示相关装备
        public void GetShowEquip(bool isBaby)
        {
            // Both lists are cleared on every call, so the list for the model type not being shown
            // stays empty.
            m_ListBabyEquip.Clear();
            m_ListPlayerEquip.Clear();
            if (m_config != null)
            {
                // Only reward entries that are equipment are kept. For example, a box holding two
                // equips and one other item yields two entries.
                List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(m_config.f_ContainItemID);
                for (int i = 0, iMax = rewardList.Count; i < iMax; i++)
                {
                    ClientItemData clientItemData = ClientItemData.CreateItem(rewardList[i].ItemID);
                    if (clientItemData.IsEquip())
                    {
                        if (isBaby)
                        {
                            m_ListBabyEquip.Add(rewardList[i].ItemID);
                        }
                        else
                        {
                            m_ListPlayerEquip.Add(clientItemData);
                        }
                    }
                }
            }
            else
            {
                // A null config, as after ClickClose, leaves both lists empty.
                Debug.LogError("Error Config");
            }
        }

        public void ClickClose(GameObject go)
        {
            // Done before teardown so a pending LoadPlayerModel callback sees the mismatch and
            // destroys its own model.
            m_LoadId++;
            // Detached from the texture controller before the model it points at is destroyed.
            m_CharacterCtr.TargetPlayer = null;
            //角色
            if (mSelfCharacter != null)
            {
                mSelfCharacter.Destroy();
                mSelfCharacter.DestroyRoleCamera();
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(mSelfCharacter.number);
                mSelfCharacter = null;
            }
            //宝宝
            if (mSelfBaby != null)
            {
                mSelfBaby.PutOffAllCostumes();
                mSelfBaby.Destroy();
                mSelfBaby = null;
            }
            m_textureBaby.Clean();

            m_ListPlayerEquip.Clear();
            m_ListBabyEquip.Clear();
            m_config = null;
            m_seriesConfig = null;
            gameObject.SetActive(false);
        }
    }
}
