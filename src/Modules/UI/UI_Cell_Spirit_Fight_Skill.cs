/*
 * Drives one skill button in the spirit fight window. A normal button passes clicks to
 * mainWnd.OnClickSkill, but not while its cooldown runs, while CdStiff has locked it, or after the
 * death message. A boss button passes press and release to OnPressBossSkill instead, and
 * FixedUpdate skips it. SetInfo loads the skill config and starts a cooldown on normal buttons.
 * FixedUpdate advances that cooldown each physics step until the ring fills. Awake subscribes to
 * the death message and OnDestroy unsubscribes.
 */
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    //战斗技能
    public class UI_Cell_Spirit_Fight_Skill : MonoBehaviour
    {
        [SerializeField] private UI_Spirit_Fight_MainWnd mainWnd;
        [SerializeField] private GameObject m_BtnSkill;
        [SerializeField] private UITextureEx m_TexSkill;
        [SerializeField] private UISprite m_SpriteBg;
        [SerializeField] private UISprite m_SpriteRound;
        [SerializeField] private UISprite m_SpriteMask;
        [SerializeField] private UILabel m_LblSkillName;
        [SerializeField] private UILabel m_LeftTime;
        [SerializeField] private bool m_IsBoss = false;
        
        public byte pos
        {
            get;
            set;
        }

        public Item_t_spirit_skill Skill { get; set; }

        private void Awake()
        {
            // m_IsBoss comes from the inspector; onPress delivers both press and release as a
            // bool, so the boss skill can act while the button is held.
            if (m_IsBoss)
            {
                UIEventListener.Get(m_BtnSkill).onPress = OnPressSkill;
            }
            else
            {
                UIEventListener.Get(m_BtnSkill).onClick = OnClickSkill;
            }

            // SetInfo also sets totalCDTime, so this matters only if Skill was assigned before
            // Awake.
            if (Skill != null)
            {
                totalCDTime = Skill.f_CDTime;
            }
            Messenger<bool>.AddListener("Str_OnSpriteFightIsSelfDie",IsSelfDie);//自己死亡
        }

        private void OnDestroy()
        {
            Messenger<bool>.RemoveListener("Str_OnSpriteFightIsSelfDie", IsSelfDie);//自己死亡
        }

        /// <summary>
        /// The configured effect time divided by 1000; for example, 1500 gives 1.5.
        /// </summary>
        public float EffectTime => this.Skill.f_SkilleffectTime / 1000f;

        private void OnPressSkill(GameObject go,bool show)
        {
            mainWnd.OnPressBossSkill(show);
        }

        private void OnClickSkill(GameObject go)
        {
            // Clicks during a cooldown or after death start nothing; a locked button shows a tip
            // instead of casting.
            if (!showCD && !isSelfDie)
            {
                if (isLocked)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("正在施放其他技能"));
                }
                else
                {
                    mainWnd.OnClickSkill(this);
                }
            }

            // After death, every click shows the defeat tip, whatever the cooldown state.
            if (isSelfDie)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已战败，无法进行操作"));
            }
        }


        /// <summary>
        /// Seconds elapsed in the running cooldown; reset to 0 whenever a cooldown starts or is
        /// reset.
        /// </summary>
        private float skillTimeing = 0;
        /// <summary>
        /// Cooldown length used only for the countdown label.
        /// </summary>
        private float totalCDTime = 0;
        /// <summary>
        /// True while a cooldown runs; it changes only through LeftTimeShow, which also toggles the
        /// countdown label.
        /// </summary>
        private bool showCD = false;

        //循环播放读条
        private void FixedUpdate()
        {
            if (!m_IsBoss)
            {
                // The death message clears showCD, so the timer stops advancing once the player is
                // dead.
                if (showCD && !isSelfDie)
                {
                    skillTimeing += Time.fixedDeltaTime;
                    // The ring fills from 0 to 1 over f_CDTime seconds; for example, with CD 10
                    // after 2.5 s the ring is 0.25, the mask 0.75 and the label (int)(10 - 2.5) =
                    // 7.
                    m_SpriteRound.fillAmount = skillTimeing /
                                               Skill.
                                                   f_CDTime ;
                    var showTotalTime = (int)(totalCDTime - skillTimeing);
                    m_SpriteMask.fillAmount = 1f - m_SpriteRound.fillAmount;
                    // Keeps the label from going negative on the last step.
                    showTotalTime = showTotalTime < 0 ? 0 : showTotalTime;
                    if (m_LeftTime != null)
                    {
                        m_LeftTime.text = showTotalTime.ToString();
                    }

                    // A full ring ends the cooldown and hides the label, so clicks are accepted
                    // again.
                    if (m_SpriteRound.fillAmount >= 1)
                    {
                        LeftTimeShow(false);
                    }
                }
            }
        }

        public void SetInfo(uint skillID,byte pos)
        {
            this.pos = pos;
            Skill = Config_t_spirit_skill.Singleton.GetConfig(skillID);
            // An unknown id logs an error and returns, leaving the icon, name and cooldown state
            // unchanged.
            if(Skill==null)
            {
                Debug.LogError($"skillConfig is null  skillID = {skillID} ");
                    return;
            }
            totalCDTime = Skill.f_CDTime;
            m_TexSkill.SetMainTexture("SpriteBattleSkillIcon/", Skill.f_SkillIcon);
            if (!m_IsBoss)
            {
                // Loading a skill onto a normal button starts a full cooldown at once.
                UpdateSkillCD();
                if (m_LblSkillName != null)
                {
                    m_LblSkillName.text = Skill.f_SkillName;
                }
            }
        }

        /// <summary>
        /// Ends the cooldown at once: full ring, no mask and the label hidden.
        /// </summary>
        public void ResetSkill()
        {
            LeftTimeShow(false);
            m_SpriteRound.fillAmount = 1;
            m_SpriteMask.fillAmount = 0;
            skillTimeing = 0;
        }

        /// <summary>
        /// Starts a cooldown from zero: empty ring, full mask and the label shown.
        /// </summary>
        public void UpdateSkillCD()
        {
            LeftTimeShow(true);
            m_SpriteRound.fillAmount = 0;
            m_SpriteMask.fillAmount = 1;
            skillTimeing = 0;
        }

        private bool isLocked;
        private bool isSelfDie;

        /// <summary>
        /// The lock changes the mask only when no cooldown is running, because during a cooldown
        /// FixedUpdate sets the mask every step.
        /// </summary>
        public void CdStiff(bool stiff)
        {
            isLocked = stiff;
            if (!showCD)
            {
                m_SpriteMask.fillAmount = isLocked ? 1 : 0;
            }
        }

        //左边的cd时间
        private void LeftTimeShow(bool show)
        {
            showCD = show;
            if (m_LeftTime != null)
            {
                m_LeftTime.gameObject.SetActive(show);
            }
        }

        private void SetSkillState()
        {
            m_SpriteBg.spriteName = "";
            m_SpriteRound.spriteName = "";
        }

        /// <summary>
        /// UpdateSkillCD followed by LeftTimeShow(false) leaves an empty ring and a full mask with
        /// the timer stopped, so the button stays dimmed and still.
        /// </summary>
        private void IsSelfDie(bool isDie)
        {
            isSelfDie = isDie;
            UpdateSkillCD();
            LeftTimeShow(false);
        }
    }
}
