/*
 * Plays a vehicle's mount sound once and its movement sound on a loop, using clip names from the
 * equipment config given to Init. Each clip is loaded on first play and reused afterwards. Init
 * must run before the play methods, since they read the config.
 */
using UnityEngine;
using System;
using Common;

public class VehicleEffectAudio : MonoBehaviour
{
    private AudioSource putonAudio;//上载具音效
    private AudioSource moveAudio;//载具移动时的音效
    private Item_t_equip equipConfig;
    private AudioAssetItem putonAsset;
    private AudioAssetItem moveAsset;
    public void Init(Item_t_equip config)
    {
        equipConfig = config;
        // A source is added only when the config names a clip and none exists yet, so repeated
        // Init calls add no extra components. Volume is read from the sound effect channel once,
        // here.
        if (!putonAudio && !string.IsNullOrEmpty(equipConfig.f_PutonEffAudio))
        {
            putonAudio = gameObject.AddComponent<AudioSource>();
            putonAudio.loop = false;
            putonAudio.playOnAwake = false;
            putonAudio.volume = AudioManager.GetAudioVolume(eAudioChannel.Sound_Effect);
        }    
        if(!moveAudio && !String.IsNullOrEmpty(equipConfig.f_MoveEffAudio))
        {
            moveAudio = gameObject.AddComponent<AudioSource>();
            moveAudio.loop = true;
            moveAudio.playOnAwake = false;
            moveAudio.volume = AudioManager.GetAudioVolume(eAudioChannel.Sound_Effect);
        }
    }

    public void PlayPutonEffectAudio()
    {
        if (!String.IsNullOrEmpty(equipConfig.f_PutonEffAudio) && putonAudio != null)
        {
            if(putonAsset == null)
            {
                putonAsset = new AudioAssetItem(AudioAssetHelp.SubFolder_Effect, equipConfig.f_PutonEffAudio);
                putonAsset.Load(() =>
                {
                    putonAudio.clip = putonAsset.Clip;
                    putonAudio.Play();
                });
            }
            else
            {
                // While the first load is still pending the clip is empty, so these calls play
                // nothing.
                if (putonAudio.clip)
                {
                    putonAudio.Play(); 
                }
            }
        }
    }

    private bool IsPlayMoveAudio { get; set; }
    public void PlayMoveEffectAudio()
    {
        if (!String.IsNullOrEmpty(equipConfig.f_MoveEffAudio) && moveAudio != null)
        {
            // The flag blocks restarts, so calling this every frame while moving keeps one loop
            // running.
            if (IsPlayMoveAudio)
            {
                return;
            }
            IsPlayMoveAudio = true;
            if (moveAsset == null)
            {
                moveAsset = new AudioAssetItem(AudioAssetHelp.SubFolder_Effect, equipConfig.f_MoveEffAudio);
                moveAsset.Load(() =>
                {
                    moveAudio.clip = moveAsset.Clip;
                    if (IsPlayMoveAudio)
                    {
                        moveAudio.Play();
                    }
                });
            }
            else
            {
                // After a stop, the cached clip is replayed without loading again.
                if (moveAudio.clip)
                {
                    moveAudio.Play(); 
                }
            }
        }
    }

    public void StopMoveEffectAudio()
    {
        // The flag is cleared even while the clip is loading, and the load callback checks it
        // before starting the loop.
        IsPlayMoveAudio = false;
        if (moveAudio != null && moveAudio.isPlaying)
        {
            moveAudio.Stop();
        }
    }
}
