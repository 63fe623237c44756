using UnityEngine;

namespace SpriteBattle
{
    /// <summary>
    /// One pooled battle effect: its instance and the trail renderer under it (if any), whose
    /// trail is cleared whenever the effect is reused or put away.
    /// </summary>
    public class BattleEffectModes
    {
        public GameObject effectObj;
        public TrailRenderer trailRenderer;

        public void TrailRenderClear()
        {
            if (trailRenderer != null)
            {
                trailRenderer.Clear();
            }
        }

        public void SetObjActive(bool active)
        {
            if (effectObj != null)
            {
                effectObj.SetActive(active);
            }
        }
    }
}
