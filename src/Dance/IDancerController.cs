using Dance.DanceAnim;
using UnityEngine;

namespace Dance
{
    /// <summary>
    /// A character that can dance to a song (a player or a baby): DanceAnimController drives it
    /// through these calls.
    /// </summary>
    public interface IDancerController
    {
        GameObject gameObject { get; set; }
        Transform transform { get; set; }
        void PlayDanceAnim(DanceAnimData animConfig, float animTime, float bpm, AudioSource source, DanceAnimController animCtrl);
        void PlayDanceIdleAnim();
        void PlayDanceMissAnim(DanceAnimController animCtrl);
        void PlayIntervalAnim(string animName, float time);
        void LoadShadow();
    }
}
