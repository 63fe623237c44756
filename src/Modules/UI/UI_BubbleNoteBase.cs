/*
 * Serves as the base component for note visuals. It caches its own Transform and GameObject, holds
 * note data and a boom-effect type set from outside, and exposes virtual hooks (auto-play, combo
 * and love modifiers, judge level) that do nothing here so subclasses can override them.
 * ResetUIDepth records each child widget's depth on the first call, then sets every depth to that
 * recorded value plus an offset, so repeated calls do not add up. The static sprite-name and
 * colour tables are shared by all subclasses.
 */
using Dance; using MusicTool = Dance.MusicTool;
using UnityEngine;

namespace Modules.UI
{
    public abstract class UI_BubbleNoteBase : MonoBehaviour
    {
        /// <summary>
        /// All eight sprite tables have four entries with suffixes in the same order, 1, 2, 4, 3.
        /// </summary>
        protected static string[] spNameBtnArray = new string[] { "bglv_1", "bglv_2", "bglv_4", "bglv_3" };
        protected static string[] spNameLongBtnArray = new string[] { "longbglv_1", "longbglv_2", "longbglv_4", "longbglv_3" };
        protected static string[] spNameQuanArray = new string[] { "quanlv_1", "quanlv_2", "quanlv_4", "quanlv_3" };
        protected static string[] spNameRadiusArray = new string[] { "dilv_1", "dilv_2", "dilv_4", "dilv_3" };
        protected static string[] spNamePointArray = new string[] { "pointlv_1", "pointlv_2", "pointlv_4", "pointlv_3" };
        protected static string[] spNameHuaArray = new string[] { "hualv_1", "hualv_2", "hualv_4", "hualv_3" };
        protected static string[] spNameArrow1Array = new string[] { "arrow1lv_1", "arrow1lv_2", "arrow1lv_4", "arrow1lv_3" };
        protected static string[] spNameArrow2Array = new string[] { "arrow2lv_1", "arrow2lv_2", "arrow2lv_4", "arrow2lv_3" };

        /// <summary>
        /// Four colours, the same count as each sprite-name table.
        /// </summary>
        protected static Color32[] colFontArray = new Color32[]
        {
            new Color32(33, 133, 234, 255), new Color32(227, 36, 203, 255), new Color32(236, 0, 0, 255), new Color32(230, 111, 5, 255),
        };

        public Transform CachedTransform
        {
            get
            {
                // Filled on first access; later calls return the stored reference without looking
                // it up again.
                if (m_Trans == null)
                {
                    m_Trans = transform;
                }
                return m_Trans;
            }
        }

        public GameObject CachedGameObject
        {
            get
            {
                if (m_Go == null)
                {
                    m_Go = gameObject;
                }
                return m_Go;
            }
        }

        protected Transform m_Trans;
        protected GameObject m_Go;

        [HideInInspector]
        public MusicTool.BubbleNote bubbleNote;
        [HideInInspector]
        public BubbleNoteUIPool.eBoomEffectType BoomType;
        public bool IsInPool = false;

        /// <summary>
        /// Always false in the base class; a subclass must override this to report that it has
        /// finished.
        /// </summary>
        public virtual bool IsEnd { get { return false; } }

        protected virtual void Start()
        {

        }

        public virtual void AutoPlay()
        {

        }

        public virtual void RefreshComboModfiy(int lvl)
        {
        }

        public virtual void RefreshLoveModfiy(bool isOpen)
        {

        }

        protected UIWidget[] spriteArry;
        protected int[] initDepthArry;
        public virtual void ResetUIDepth(int offsetDepth)
        {
            // The widgets and their starting depths are captured only on the first call, so
            // widgets added under this object later are never adjusted. A widget that starts at
            // depth 5 gets 15 for offset 10, and then 7 for a later offset 2, not 17.
            if (spriteArry == null)
            {
                spriteArry = CachedGameObject.GetComponentsInChildren<UIWidget>();
                // Index-aligned with spriteArry: initDepthArry[i] holds the original depth of
                // spriteArry[i].
                initDepthArry = new int[spriteArry.Length];
                for (int i = 0, length = spriteArry.Length; i < length; i++)
                    initDepthArry[i] = spriteArry[i].depth;
            }
            for (int i = 0, length = spriteArry.Length; i < length; i++)
                spriteArry[i].depth = initDepthArry[i] + offsetDepth;
        }

        public virtual void ChangeJudgeLevel(MusicTool.eNoteJudgeLevel level)
        {

        }
    }
}
