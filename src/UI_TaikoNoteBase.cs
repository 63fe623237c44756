/*
 * Base view for a pooled note. The controller calls InitData each time a view is reused, which
 * rebinds the note and clears the hit state, and Hide deactivates the view before it goes back to
 * the pool.
 */
using UnityEngine;
using Common;
using Modules.UI;
using JallaRa;
using Dance.MusicTool;

public class UI_TaikoNoteBase : MonoBehaviour
{
    GameObject mObj        = null;
    Transform mTrans       = null;
    public GameObject cachedGameObject
    {
        get
        {
            if (mObj == null)
            {
                mObj = gameObject;
            }
            return mObj;
        }
    }
    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    public eNoteJudgeLevel JudgeLevel;
    public int HitNumb;

    public TaikoNote noteData   = null;

    protected static string leftSpName = "sp_left";
    protected static string rightSpName = "sp_right";

    #region 扩展属性
    /// <summary>
    /// 是否参考判定点
    /// </summary>
    public bool isJudgeLevel { get; set; }
    /// <summary>
    /// 音符类型
    /// </summary>
    public virtual eTaikoNoteType NoteType { get; set; }
    /// <summary>
    /// 音符是否击打
    /// </summary>
    public virtual bool IsHit { get; set; }
    #endregion

    /// <summary>
    /// Resets the judge level, the hit count and the hit flag so that no state from a previous use
    /// of the view carries over.
    /// </summary>
    public virtual void InitData(TaikoNote noteData)
    {
        this.noteData = noteData;
        JudgeLevel = eNoteJudgeLevel.Miss;
        HitNumb = 0;

        IsHit = false;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public virtual void Hide()
    {
        cachedGameObject.SetActive(false);
    }
}
