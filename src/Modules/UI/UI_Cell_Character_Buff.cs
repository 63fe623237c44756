/*
 * Shows one buff icon cell: ShowBuff loads the skill icon, stores skillId and activates the cell,
 * and Hide calls the texture's OnDestroy and deactivates the cell.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Character_Buff : MonoBehaviour
    {
        [SerializeField]
        private UITextureEx m_TexBuff;

        [HideInInspector]
        public uint skillId;

        private GameObject go;

        /// <summary>
        /// Caches gameObject on first access and reuses it afterwards.
        /// </summary>
        public GameObject cachedObj
        {
            get
            {
                if (go == null)
                {
                    go = gameObject;
                }
                return go;
            }
        }

        public void ShowBuff(uint skillId, string skillIcon)
        {
            // With no icon name it logs an error and returns, so the cell's active state and
            // skillId stay as before.
            if (string.IsNullOrEmpty(skillIcon))
            {
                Debug.LogError("buf icon is null");
                return;
            }
            cachedObj.SetActive(true);
            this.skillId = skillId;
            m_TexBuff.SetMainTexture("SpriteBattleSkillIcon/", skillIcon);
        }

        public void Hide()
        {
            m_TexBuff.OnDestroy();
            cachedObj.SetActive(false);
        }
    }
}
