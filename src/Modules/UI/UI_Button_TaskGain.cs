/*
 * Shows a task-gain button as locked or unlocked by comparing the player's role level with a
 * required level. InitButtonInfo writes the level label, then sets the lock markers, both tints
 * and the click collider from that one comparison.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Button_TaskGain : MonoBehaviour
    {
        [SerializeField]
        public UISprite m_btnButton;

        [SerializeField]
        public UILabel m_LevelLimit;

        [SerializeField]
        public GameObject m_ObjLevelLimit;

		[SerializeField]
		public GameObject m_LevelLock;

		[SerializeField]
        public BoxCollider m_boxButton;

        [SerializeField]
        public UILabel m_btnName;

        public void InitButtonInfo(int index, uint level)
        {
            this.m_LevelLimit.text = string.Format("Lv{0}", level.ToString());
            // The check is inclusive: with a required level of 20, a level-20 player gets the
            // unlocked branch. Turning off the BoxCollider in the other branch is what stops
            // clicks; the grey tint only changes how the button looks.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level >= level)
            {
                this.m_LevelLock.SetActive(false);
                this.m_ObjLevelLimit.SetActive(false);
                this.m_btnButton.color = new Color(1f, 1f, 1f, 1f);
                this.m_btnName.color = new Color(19f/255f, 93f/255f, 159f/255f, 1f);
                this.m_boxButton.enabled = true;
            }
            else
            {
                this.m_LevelLock.SetActive(true);
                this.m_ObjLevelLimit.SetActive(true);
                this.m_btnButton.color = new Color(72f/255f, 72f/255f, 72f/255f, 1f);
                this.m_btnName.color = new Color(72f/255f, 72f/255f, 72f/255f, 1f);
                this.m_boxButton.enabled = false;
            }
        }
    }
}
