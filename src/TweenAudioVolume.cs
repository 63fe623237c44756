/*
 * NGUI tween that blends an AudioSource's volume linearly from 'from' to 'to' by the tween factor,
 * and disables itself when no source is assigned.
 */
using UnityEngine;

/// <summary>
/// Tween the volume of the specified AudioSource.
/// </summary>

public class TweenAudioVolume : UITweener
{
	public AudioSource audioSource;
	public float from = 1f;
	public float to = 1f;

	void Start ()
    {
		if(audioSource == null)
        {
            enabled = false;
            return;
        }
	}

	public float value { get
    {
        return audioSource.volume;
    } set
    {
        audioSource.volume = value;
    }
    }

	protected override void OnUpdate (float factor, bool isFinished)
    {
        if (audioSource == null)
        {
            enabled = false;
            return;
        }
        // Factor 0.25 with from 1 and to 0 gives a volume of 0.75.
        value = from * (1f - factor) + to * factor;
	}
}
