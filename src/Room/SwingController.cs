/*
 * Plays a furniture object's legacy Animation through start, idle and end phases by cross-fading.
 * Each clip name comes from the scene interaction config for the scene id and index given to
 * SetSceneId, falling back to the constant names. If the root is null or has no Animation
 * component, every phase call only logs.
 */
using UnityEngine;

namespace Room {
    public class SwingController {
        private GameObject swingRoot;
        private Animation swingAnim;

        private uint m_SceneId;

        private uint m_Index;

        public SwingController(GameObject root) {
            if (null != root) {
                swingRoot = root;
                swingAnim = swingRoot.GetComponent<Animation>();
            }
        }

        public void SetSceneId(uint id, uint index) {
            m_SceneId = id;
            m_Index = index;
        }

        public void Start() {
            PlayAnimByStatus(eSwingStatus.Start);
        }

        /// <summary>
        /// If the character is already playing the given clip, that clip is rewound to zero and
        /// re-faded with no blend, so it restarts along with the furniture's idle.
        /// </summary>
        public void Idle(NewPlayer.Player character = null, string animName = null, eActionStatus actionStatus = eActionStatus.Swing) {
            if (null != character && !string.IsNullOrEmpty(animName) && character.CharacterAim.IsPlaying(animName)) {
                character.CharacterAim[animName].time = 0f;
                character.CharacterCrossAnim(animName, 0f);
            }
            PlayAnimByStatus(eSwingStatus.Idle, actionStatus);
        }

        public void End() {
            PlayAnimByStatus(eSwingStatus.End);
        }

        private void PlayAnimByStatus(eSwingStatus _status, eActionStatus actionStatus = eActionStatus.Swing) {
            if (null == swingAnim) {
                Debug.Log("SwingController.PlayAnimByStatus : swingAnim is null");
                return;
            }
            string animName = GetAnimNameByStatus(_status, actionStatus);
            // An empty name, such as the default case, means nothing is played.
            if (!string.IsNullOrEmpty(animName)) {
                swingAnim.CrossFade(animName);
            }
        }

        private string GetAnimNameByStatus(eSwingStatus status, eActionStatus actionStatus = eActionStatus.Swing) {
            Item_t_scene_interaction config = null;
            // An index of 0 skips the config lookup, so only the constant names are used.
            if (0 != m_Index) {
                config = Config_t_scene_interaction.Singleton.GetConfig(m_SceneId, m_Index);
            }

            switch (status) {
                case eSwingStatus.Start:
                    if (null != config && !string.IsNullOrEmpty(config.f_FurnitureStartAction)) {
                        return config.f_FurnitureStartAction;
                    } else {
                        return SwingAnimDefine.Start;
                    }
                case eSwingStatus.Idle:
                    if (null != config && !string.IsNullOrEmpty(config.f_FurnitureIdleAction)) {
                        return config.f_FurnitureIdleAction;
                    } else {
                        // The KTV status changes only the idle fallback; start and end always fall
                        // back to the swing names.
                        if (actionStatus == eActionStatus.KTV) {
                            return KTVAnimDefine.Idle;
                        } else {
                            return SwingAnimDefine.Idle;
                        }
                    }
                case eSwingStatus.End:
                    if (null != config && !string.IsNullOrEmpty(config.f_FurnitureEndAction)) {
                        return config.f_FurnitureEndAction;
                    } else {
                        return SwingAnimDefine.End;
                    }
                default: return "";
            }
        }
    }
}
