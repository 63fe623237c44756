/*
 * Animates one pooled battle number: ShowNum sets its text and, for single numbers, its position;
 * the number then pops in, fades out and returns itself to the owning UI_Spirit_Battle_Num when
 * the fade ends.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Battle_NumItem : MonoBehaviour
    {
        #region 成员
        [SerializeField]
        UILabel m_Label_Num;
        private Vector3 curPos;
        private Vector3 bigScale = new Vector3(1.5f, 1.5f, 1);
        private Color clearColor = new Color(1, 1, 1, 0);
        UI_Spirit_Battle_Num.eBattleNumType numType;
        UI_Spirit_Battle_Num wnd;
        #endregion
        #region 方法
        //_num，伤害
        public void ShowNum(UI_Spirit_Battle_Num _wnd,UI_Spirit_Battle_Num.eBattleNumType _numType, string num, Vector3 pos,bool isNormal)
        {
            wnd = _wnd;
            numType = _numType;
            m_Label_Num.text = num;
            if (isNormal)
            {
                transform.localPosition = pos;
            }
            gameObject.SetActive(true);
            Tween();
        }
        void Tween()
        {
            // The colour is reset to opaque white because a reused object still carries the
            // transparent colour from its last fade.
            m_Label_Num.color = Color.white;
            // Scales up to 1.5 over 0.1 s, then back to normal over 0.05 s.
            TweenScale.Begin(gameObject, 0.1f, bigScale).AddOnFinished(()=> {
                TweenScale.Begin(gameObject, 0.05f, Vector3.one);            
            });
            // The one-second fade sets the item's lifetime; when it ends, the object goes back to
            // the pool.
            TweenColor.Begin(m_Label_Num.gameObject, 1, clearColor).AddOnFinished(() => { 
                wnd.DisposeObj(gameObject,numType);
            });
      
        }
        #endregion
    }
}
