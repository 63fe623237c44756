/*
 * Previews a spirit's skills on a model of the player's character. OnShowWnd builds display data
 * for the spirit ID passed as ExData, hides the evolve-chain window, shows one cell per skill type
 * the spirit has, and starts loading the model. Skill cells call ChangeSkill, which plays skills
 * on the loaded model one at a time. Closing re-shows the evolve-chain window.
 */
using System.Collections;
using UnityEngine;

namespace Modules.UI
{
    public sealed class UI_SpiritSkillPreviewWnd : UIWndBase
    {
        [SerializeField] UICharacterTextureCtrl txModel;
        [SerializeField] GameObject spriteGray;
        [SerializeField] UI_Cell_SkillPreview[] cellSkills;
        [SerializeField] UICenterGrid centerGrid;
        [SerializeField] GameObject btnClose;

        // eSpiritSkillType currentUseSkill는 null이 될 수 없음
        ClientData.eSpiritSkillType     currentUseSkill;
        ClientData.ClientSpiritData     spiritData;
        UIWndBase                       evolveChainWnd;
        /// <summary>
        /// Set while UseSkill runs, so that OnHideWnd can remove the empty mask if the window is
        /// hidden mid-playback.
        /// </summary>
        bool                            isShowEmptyMask;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_skill_preview;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            #region UIEventListener
            UIEventListener.Get(btnClose              ).onClick = OnClickBtnClose;
            UIEventListener.Get(spriteGray            ).onClick = OnClickBtnClose;
            #endregion
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            uint spiritID = (uint)wndData.ExData;
            spiritData    = ClientData.ClientSpiritData.CreateSpiritData(spiritID); // 진화 단계 최대치일 때에 대한 값. 시각적 효과 전용이므로 이후 사용 금지
            evolveChainWnd = UIManager.GetUIWnd(UIFlag.ui_spirit_evolve_chain);
            evolveChainWnd.SetActiveByRoot(false);

            // Cells are indexed by enum value minus one, so cellSkills must list the skill types
            // in enum order from Zoarium to Assist. Types without a full skill have their cell
            // hidden.
            for (ClientData.eSpiritSkillType i = ClientData.eSpiritSkillType.Zoarium; i <= ClientData.eSpiritSkillType.Assist; ++i)
            {
                if (spiritData.WhetherHasFullSkill(i))
                {
                    cellSkills[(int)i - 1].OnShow(this);
                }
                else
                {
                    cellSkills[(int)i - 1].cachedGameObject.SetActive(false);
                }
            }

            // Lays the grid out again after the cells are toggled, so that only the active cells
            // are arranged.
            centerGrid.Reposition();
            
            // Runs on the shared UI coroutine host rather than on this window.
            UICoroutine.uiCoroutine.StartCoroutine(ShowModel());
        }

        IEnumerator ShowModel()
        {
            bool isLoad = false;
            // The spirit data is attached to the player's model. isLoad flips only inside the load
            // callback, which also sets the role camera's field of view to 20 and hands the player
            // to txModel.
            Common.AppInterface.GUIModule.ShowUIPlayer(JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.ModelID, new System.Collections.Generic.List<ClientData.ClientItemData>(), delegate (NewPlayer.UIPlayer result)
            {
                isLoad = true;
                result.CreateRoleCamera().fieldOfView = 20;
                txModel.TargetPlayer = result;
            }, spiritData, false, true, true);

            // Keeps the coroutine alive until the load callback has run.
            while(!isLoad)
            {
                yield return null;
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // TargetPlayer is set only inside the load callback, so it may still be null here.
            if (txModel.TargetPlayer != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(txModel.TargetPlayer.number);
            }
            if(isShowEmptyMask)
            {
                UIMessageMgr.ShowMsgEmptyMask(false);
            }
        }


        void OnClickBtnClose(GameObject go)
        {
            // Restores the evolve-chain window that OnShowWnd hid, before hiding this one.
            evolveChainWnd.SetActiveByRoot(true);
            UIManager.HideUIWnd(m_UIID);
        }

        public void ChangeSkill(ClientData.eSpiritSkillType skillType)
        {
            // Runs on this window's own MonoBehaviour, unlike ShowModel. txModel.TargetPlayer must
            // already be loaded, because UseSkill uses it without a check.
            StartCoroutine(UseSkill(skillType));
        }

        IEnumerator UseSkill(ClientData.eSpiritSkillType skillType)
        {
            isShowEmptyMask = true;
            UIMessageMgr.ShowMsgEmptyMask(true);

            // Choosing the skill already playing turns it off and resets the current skill to
            // None. Choosing another skill first turns off the current one and then plays the new
            // one, so at most one skill is active at a time.
            if (currentUseSkill == skillType)
            {
                currentUseSkill = ClientData.eSpiritSkillType.None;
                yield return StartCoroutine(txModel.TargetPlayer.AsyncUseSpiritSkill(skillType, false));
            }
            else
            {
                if(currentUseSkill != ClientData.eSpiritSkillType.None)
                {
                    yield return StartCoroutine(txModel.TargetPlayer.AsyncUseSpiritSkill(currentUseSkill, false));
                }
                currentUseSkill = skillType;
                yield return StartCoroutine(txModel.TargetPlayer.AsyncUseSpiritSkill(currentUseSkill, true));
            }

            isShowEmptyMask = false;
            UIMessageMgr.ShowMsgEmptyMask(false);
        }
    }
}
