/*
 * Animates one buff description. ShowBuffInfo reads the effect config for the text and colour,
 * places the label and starts the tween; the label rises 25 units, then fades while a timed
 * HideSelf destroys the object.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Spirit_Batttle_Buff_Info_Item : MonoBehaviour
    {
        #region Property
        private Vector3 topPos;
        [SerializeField]
        UILabel lbl_BuffInfo;
        [SerializeField]
        UISprite bg_BuffInfo;
        private Vector3 bigScale = new Vector3(1.5f, 1.5f, 1);
        private Color clearColor = new Color(1, 1, 1, 0);
        private bool DeBuff;
        private float PosDuatime = 2;
        private float HideDuatime = 2;
        GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }
        #endregion
        #region Method
        public void ShowBuffInfo(uint effectID,Vector3 pos,byte speed)
        {
            // Speeds above 1 halve both timings: a 0.5 s rise and a 0.25 s hide delay instead of 1
            // s and 0.5 s.
            PosDuatime = speed > 1 ? 0.5f : 1f;
            HideDuatime = speed > 1 ? 0.25f : 0.5f;
            var config = Config_t_spirit_skill_effect.Singleton.GetConfig(effectID);
            // An icon name containing '-' marks a debuff, shown in red; any other buff is green.
            DeBuff = config.f_BuffIcon.Contains("-");
            lbl_BuffInfo.text = config.f_Description;
            cachedGameObject.transform.localPosition = pos;
            topPos = new Vector3(pos.x, pos.y + 25, pos.z);
            cachedGameObject.SetActive(true);
            Tween();

        }
        void Tween()
        {
            if (DeBuff)
            {
                lbl_BuffInfo.color = Color.red;
            }
            else
            {
                lbl_BuffInfo.color = Color.green;
            }
            TweenPosition.Begin(gameObject, PosDuatime, topPos).AddOnFinished(() =>
            {
                // Invoke finds HideSelf by its name, so renaming that method stops the hide. The
                // fade lasts 0.5 s longer than the hide delay, e.g. 1 s against 0.5 s at normal
                // speed, so the object is destroyed partway through the fade.
                Invoke("HideSelf", HideDuatime);
                TweenColor.Begin(lbl_BuffInfo.gameObject, 0.5f + HideDuatime, clearColor);
            });
        }

        void HideSelf()
        {
            Destroy(cachedGameObject);
        }
        private void OnDestroy()
        {
            Destroy(this);
        }
        #endregion
    }
}
