/*
 * Shared base for pooled note widgets. It caches the transform and GameObject and lets subclasses
 * override IsEnd, AutoPlay and ResetData. It also shifts the draw depth of every UIWidget beneath
 * the note by an offset from the depths captured on first use.
 */
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public abstract class UI_DanceBallNoteBase : MonoBehaviour
    {
        protected Transform m_Trans;
        protected GameObject m_Go;
        [HideInInspector]
        public DanceBallDanceNote bubbleNote;
        public bool IsInPool;
        protected UIWidget[] spriteArry;
        protected int[] initDepthArry;



        public Transform CachedTransform
        {
            get
            {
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

        public virtual bool IsEnd
        {
            get
            {
                return false;
            }
        }

        protected virtual void Start()
        {

        }
        public virtual void AutoPlay()
        {

        }

        public virtual void ResetUIDepth(int offsetDepth)
        {
            // The widgets and their starting depths are captured once, so widgets added later are
            // not shifted and offsets never accumulate. Example: a widget at depth 5 gets 15 with
            // offset 10, then 8 with offset 3.
            if (null == spriteArry)
            {
                spriteArry = CachedGameObject.GetComponentsInChildren<UIWidget>();
                initDepthArry = new int[spriteArry.Length];
                for (int i = 0, count = spriteArry.Length; i < count; ++i)
                {
                    initDepthArry[i] = spriteArry[i].depth;
                }
            }
            for (int i = 0, count = spriteArry.Length; i < count; ++i)
            {
                spriteArry[i].depth = initDepthArry[i] + offsetDepth;
            }
        }
        public virtual void ResetData()
        {

        }

    }
}
