/*
 * Shows the player's saved clothing groups beside a 3D preview of their character. Every show or
 * hide bumps showVersion. A show starts a coroutine that blurs and captures the screen for the
 * background, loads the preview character in its current outfit, and only then builds the group
 * cells. If the window was hidden or shown again in the meantime, the coroutine discards what it
 * loaded. The Save and Use buttons send the fitting-room outfit, or a selection request, for the
 * selected group to ClientClothGroups. Response messages, registered in RegisterMessage and
 * removed in RemoveMessage, rebuild the matching cell, reload the fitting data and re-dress the
 * character. Public methods let other components select a group, rename one and borrow pooled
 * cloth item cells.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using NewPlayer;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_ClothGroupsWnd : UIWndBase
    {
        [SerializeField]
        private GameObject btn_Close;
        [SerializeField]
        private GameObject btn_SaveGroup;
        [SerializeField]
        private GameObject btn_UseGroup;
        /// <summary>
        /// Vertical spacing between group cells. Cell i is placed at y = -i * groupCellHeight, so
        /// with 176 the third cell (i = 2) sits at -352.
        /// </summary>
        [SerializeField]
        private float groupCellHeight = 176f;
        [SerializeField]
        private GameObject clothGroupPrefab;
        [SerializeField]
        private UI_Cell_ClothOverdueGroup clothOverdueGroup;
        [SerializeField]
        private UIScrollView groupView;
        [SerializeField]
        private Transform groupCellRoot;

        [SerializeField]
        private GameObject clothPrefab;

        [SerializeField]
        private UITexture tx_BG;

        [SerializeField]
        private UICharacterTextureCtrl characterCtrl;

        /// <summary>
        /// cell回收队列
        /// </summary>
        private Queue<UI_Cell_ClothItem> clothCellQueue = new Queue<UI_Cell_ClothItem>();

        /// <summary>
        /// 当前选中的搭配下标
        /// </summary>
        private byte curSelectGroupID = byte.MaxValue;

        /// <summary>
        /// 衣橱试穿逻辑
        /// </summary>
        private BagFittingClothesLogic bagFittingCloths;
        /// <summary>
        /// 角色
        /// </summary>
        private UIPlayer selfCharacter;
        /// <summary>
        /// 搭配Cell列表
        /// </summary>
        private List<UI_Cell_ClothGroup> clothGroupList;
        /// <summary>
        /// Generation counter, incremented on every show and every hide. OnShowWndAsync captures it
        /// at its start and compares it after the character loads, to tell whether its show is
        /// still current.
        /// </summary>
        private int showVersion;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_cloth_groups;

            // Button handlers are wired here in SetWndFlag rather than in Awake.
            UIEventListener.Get(btn_Close).onClick = OnClickBtnClose;
            UIEventListener.Get(btn_SaveGroup).onClick = OnClickBtnSaveGroup;
            UIEventListener.Get(btn_UseGroup).onClick = OnClickBtnUseGroup;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener registered here has a matching RemoveListener with the same delegate
            // in RemoveMessage. The two lists must be kept in step when a message is added or
            // removed.
            Messenger<byte, string>.AddListener("UpdateClothNameRes", OnUpdateClothGroupNameRes);
            Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnUpdateCurrentClothGroupRes);
            Messenger<byte>.AddListener("UpdateClothGroupByIDRes", OnUpdateClothGroupByIDRes);
            Messenger<bool, List<uint>>.AddListener("SelectClothGroupRes", OnSelectClothGroupRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte, string>.RemoveListener("UpdateClothNameRes", OnUpdateClothGroupNameRes);
            Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnUpdateCurrentClothGroupRes);
            Messenger<byte>.RemoveListener("UpdateClothGroupByIDRes", OnUpdateClothGroupByIDRes);
            Messenger<bool, List<uint>>.RemoveListener("SelectClothGroupRes", OnSelectClothGroupRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Incremented before the coroutine starts, so the coroutine captures this show's
            // value.
            showVersion++;
            // The coroutine runs on the shared UICoroutine host, not on this component. It
            // therefore keeps running after this window hides, which is why it checks showVersion
            // itself.
            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());

            UI_BagWnd bagWnd = (UI_BagWnd)UIManager.GetUIWnd(UIFlag.ui_bag);
            // The fitting-room logic comes from the bag window; the cast assumes that window
            // exists. Save, Use and the response handlers all rely on this reference, and
            // OnHideWnd clears it.
            bagFittingCloths = bagWnd.m_FittingClothes;
        }

        private IEnumerator OnShowWndAsync()
        {
            int version = showVersion;
            // The wait indicator stays up until the preview character has loaded.
            UIMessageMgr.ShowMsgWait(true);
            RapidBlurEffect.RenderStart();
            // Waiting for end of frame means the capture reads a fully rendered frame, taken
            // between RenderStart and RenderEnd.
            yield return new WaitForEndOfFrame();
            // The captured texture is a new object on each show; OnHideWnd destroys it.
            tx_BG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer),
                new Rect(0, 0, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();

            // isLoad and loadedPlayer are set by the load callback; the loop below polls isLoad
            // once per frame.
            bool isLoad = false;
            UIPlayer loadedPlayer = null;

            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(),
                delegate (UIPlayer result)
                {
                    isLoad = true;
                    loadedPlayer = result;
                    // selfCharacter is assigned even when the load has become stale, which is why
                    // the stale branch compares it against loadedPlayer before clearing it.
                    selfCharacter = result;
                    selfCharacter.CreateRoleCamera();
                    characterCtrl.TargetPlayer = selfCharacter;
                }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, false, true, true);

            while (!isLoad)
            {
                yield return null;
            }

            UIMessageMgr.ShowMsgWait(false);

            // Example: a show captures version 1, then a hide raises it to 2 before the character
            // finishes loading. Because 1 != 2, the character is destroyed and no cells are built.
            if (version != showVersion)
            {
                // Clear the shared references only if they still point to this load, since a newer
                // show may already have stored its own character.
                if (selfCharacter == loadedPlayer)
                {
                    characterCtrl.TargetPlayer = null;
                    selfCharacter = null;
                }
                if (loadedPlayer != null)
                {
                    AppInterface.GUIModule.PlayerManager.DestroyUICharacter(loadedPlayer.number);
                }
                yield break;
            }

            // Cells are built only after the character exists and the show is confirmed current.
            InitCell();
            Messenger.Broadcast("EnterClothGroups");
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Makes any pending show coroutine treat itself as stale.
            showVersion++;

            bagFittingCloths = null;

            characterCtrl.TargetPlayer = null;

            if (selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(selfCharacter.number);
            }

            if (tx_BG.mainTexture != null)
            {
                // Destroys the screenshot texture created by CaptureCamera on show, so repeated
                // opens do not accumulate textures.
                GameObject.Destroy(tx_BG.mainTexture);
                tx_BG.mainTexture = null;
            }

            // imax is 0 when the cells were never built, for example when hidden before the first
            // load finished.
            for (int i = 0, imax = clothGroupList != null ? clothGroupList.Count : 0; i < imax; i++)
            {
                clothGroupList[i].OnHide();
            }

            Messenger.Broadcast("ExitClothGroups");
        }

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnClickBtnSaveGroup(GameObject go)
        {
            // The selected id must exist in the group table.
            if (!CSingleton<ClientClothGroups>.Singleton.ClothGroups.ContainsKey(curSelectGroupID))
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("请先选择需要保存的搭配位!"));
                return;
            }

            // The fitting-room outfit is converted to the group format and stored under the
            // selected id. curSelectGroupID is byte.MaxValue after InitCell, so the check above
            // blocks saving until a group is chosen, unless that id is a real key.
            CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(bagFittingCloths.GetConvertClothGroupInfo(), curSelectGroupID);
        }

        private void OnClickBtnUseGroup(GameObject go)
        {
            // Same guard as Save: byte.MaxValue acts as "nothing selected".
            if (!CSingleton<ClientClothGroups>.Singleton.ClothGroups.ContainsKey(curSelectGroupID))
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("请先选择需要使用的搭配位!"));
                return;
            }

            CSingleton<ClientClothGroups>.Singleton.SelectClothGroup(curSelectGroupID);
        }

        private void InitCell()
        {
            //初始化list cell
            List<ClientClothGroupData> clothGropuList = new List<ClientClothGroupData>(CSingleton<ClientClothGroups>.Singleton.ClothGroups.Values);
            // Sorting by groupID makes cell i match the i-th group by id, both in the build loop
            // and in the OnShow loop.
            clothGropuList.Sort(delegate (ClientClothGroupData a, ClientClothGroupData b)
            {
                return a.groupID.CompareTo(b.groupID);
            });
            // Cells are created only on the first InitCell, one per group. Later shows reuse them,
            // and the loop below indexes the group list by cell index, so it relies on the group
            // count matching the cells built the first time.
            if (clothGroupList == null)
            {
                clothGroupList = new List<UI_Cell_ClothGroup>();
                for (int i = 0, imax = clothGropuList.Count; i < imax; i++)
                {
                    GameObject go = Instantiate(clothGroupPrefab);
                    go.SetActive(true);
                    UI_Cell_ClothGroup cell = go.GetComponent<UI_Cell_ClothGroup>();
                    cell.cachedTransform.parent = groupCellRoot;
                    cell.cachedTransform.localRotation = Quaternion.identity;
                    cell.cachedTransform.localScale = Vector3.one;
                    // Stacks cells downward from the root at groupCellHeight spacing.
                    cell.transform.localPosition = new Vector3(0, i * -groupCellHeight, 0);

                    clothGroupList.Add(cell);
                }
            }

            for (int i = 0, imax = clothGroupList.Count; i < imax; i++)
            {
                clothGroupList[i].OnShow(clothGropuList[i], i);
            }
            // Returns the scroll view to its start after the cells are refreshed.
            groupView.ResetPosition();

            // Selection is cleared on every show, so the user must pick a group again before
            // saving or using one.
            curSelectGroupID = byte.MaxValue;
        }

        /// <summary>
        /// 获得衣服cell
        /// </summary>
        /// <returns></returns>
        public UI_Cell_ClothItem GetClothItemCell()
        {
            UI_Cell_ClothItem cell = null;
            // The pool grows on demand. A new cell is parented under this window and left
            // inactive, so the caller must activate and place it.
            if (clothCellQueue.Count == 0)
            {
                GameObject go = Instantiate(clothPrefab);
                go.transform.parent = CachedTransform;
                go.SetActive(false);
                cell = go.GetComponent<UI_Cell_ClothItem>();
            }
            else
            {
                cell = clothCellQueue.Dequeue();
            }
            return cell;
        }

        /// <summary>
        /// 回收衣服cell
        /// </summary>
        /// <param name="cell"></param>
        public void RecycleClothItemCell(UI_Cell_ClothItem cell)
        {
            // Recycled cells are hidden, moved back under this window and deactivated, then kept
            // for reuse rather than destroyed.
            cell.OnHide();
            cell.cachedTransform.parent = CachedTransform;
            cell.cachedGameObject.SetActive(false);

            clothCellQueue.Enqueue(cell);
        }

        /// <summary>
        /// 选择搭配group
        /// </summary>
        /// <param name="id"></param>
        public void SelectGroup(byte id)
        {
            // Selecting the already selected id does nothing, so a second click does not deselect.
            // Every cell receives the new id and updates its own highlight.
            if (curSelectGroupID != id)
            {
                curSelectGroupID = id;
                for (int i = 0, imax = clothGroupList.Count; i < imax; i++)
                {
                    clothGroupList[i].UpdateSelectState(curSelectGroupID);
                }


            }


        }

        /// <summary>
        /// 魔法装扮定制
        /// </summary>
        /// <param name="id"></param>
        /// <param name="newName"></param>
        public void ChangeGroupName(byte id, string newName)
        {
            // Only sends the request. The cell text changes later, when UpdateClothNameRes reaches
            // OnUpdateClothGroupNameRes.
            CSingleton<ClientClothGroups>.Singleton.UpDateClothGroupName(newName, id);
        }

        private void OnUpdateClothGroupNameRes(byte groupID, string groupName)
        {
            for (int i = 0, imax = clothGroupList.Count; i < imax; i++)
            {
                // Every cell receives the id and the name, so a cell is expected to apply the name
                // only when the id matches its own group.
                clothGroupList[i].UpdateGroupName(groupID, groupName);
            }
        }

        private void OnSelectClothGroupRes(bool isSucceed, List<uint> errorIDs)
        {
            if (isSucceed)
            {
                // A non-empty errorIDs list opens the overdue panel. Its callback saves the group
                // again with the current fitting-room outfit.
                if (errorIDs != null && errorIDs.Count > 0)
                {
                    //有过期的搭配

                    clothOverdueGroup.OnShow(errorIDs, delegate ()
                    {
                        OverdueMessageBoxOnClickedHandle();
                    });
                }
                // Runs on every success, with or without overdue items. The fitting data is
                // reloaded and the preview is re-dressed from ClientClothGroups' current outfit,
                // so selfCharacter must already be loaded.
                bagFittingCloths.InitData();

                //更换当前角色服装
                selfCharacter.ChangeAllCostumes(CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth(), true);
            }


        }

        private void OverdueMessageBoxOnClickedHandle()
        {
            // Uses curSelectGroupID at the moment the panel is confirmed, which can differ from
            // the group originally used if the selection changed meanwhile.
            CSingleton<ClientClothGroups>.Singleton.UpdateClothGroup(bagFittingCloths.GetConvertClothGroupInfo(), curSelectGroupID);
        }

        private void OnUpdateCurrentClothGroupRes(bool result)
        {
            if (result)
            {
                //强制改变当前选中格子
                byte groupIndex = CSingleton<ClientClothGroups>.Singleton.CurGroupID;
                for (int i = 0, imax = clothGroupList.Count; i < imax; i++)
                {
                    if (clothGroupList[i].GroupID == groupIndex)
                    {
                        clothGroupList[i].OnHide();
                        clothGroupList[i].OnShow(CSingleton<ClientClothGroups>.Singleton.ClothGroups[groupIndex], i);
                        clothGroupList[i].UpdateSelectState(curSelectGroupID);
                        break;
                    }
                }

                bagFittingCloths.InitData();

                UIMessageMgr.ShowMessageTipsById(Localization.Get(Localization.Get("形象保存成功！")));
            }
        }

        private void OnUpdateClothGroupByIDRes(byte groupID)
        {
            //强制改变当前选中格子
            for (int i = 0, imax = clothGroupList.Count; i < imax; i++)
            {
                // Same rebuild as above, but it targets the id from the message, and the success
                // tip is shown even when no cell matches.
                if (clothGroupList[i].GroupID == groupID)
                {
                    clothGroupList[i].OnHide();
                    clothGroupList[i].OnShow(CSingleton<ClientClothGroups>.Singleton.ClothGroups[groupID], i);
                    clothGroupList[i].UpdateSelectState(curSelectGroupID);
                    break;
                }
            }

            UIMessageMgr.ShowMessageTipsById(Localization.Get(Localization.Get("形象保存成功！")));
        }
    }
}
