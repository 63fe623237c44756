/*
 * Calibration page for the note offset stored in ClientSetting.BubbleOffsetTime, kept within
 * -1000..1000 by the buttons, which step it by 10. OnShow mutes the BGM channel and loads the
 * metronome clip once. It then loads a note prefab under noteTrans and starts a repeating beat
 * whose note animation is shifted by the offset. OnDisable cancels both invokes, unmutes BGM only
 * if OnShow ran, and releases the asset, note children and clip, so the next OnShow rebuilds them.
 * The slider maps the same range onto 0..1.
 */
using System;
using Common;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 校正
    /// </summary>
    public class UISettingCtrl_Adjust : MonoBehaviour
    {
        [SerializeField] private GameObject btnSub;
        [SerializeField] private GameObject btnAdd;
        [SerializeField] private UILabel lblValue;
        [SerializeField] private UISlider sliderBar;
        [SerializeField] private Transform noteTrans;
        [SerializeField] private AudioSource audioSource;
        private AudioClip clipBeat;
        private int currentValue;
        /// <summary>
        /// Width of the offset range, 2000, so slider value = (offset + 1000) / 2000.
        /// </summary>
        private float maxValue;

        /// <summary>
        /// Lead of the note animation ahead of its beat, in beats; it also sets the tween's
        /// duration.
        /// </summary>
        private float leadNoteBeat = 1.5f;
        private float oneBeatTime = 1f;

        //预制体
        private UI_SingleNote_Adjust noteAdjust;
        /// <summary>
        /// Records whether OnShow muted BGM, so OnDisable only unmutes after a matching OnShow.
        /// </summary>
        private bool isShow = false;
        
        //资源
        NGUIAssetItem m_asset;
        private void Awake()
        {
            UIEventListener.Get(btnSub).onClick = OnClickSubOneValue;
            UIEventListener.Get(btnAdd).onClick = OnClickAddOneValue;
            maxValue = 1000 + Mathf.Abs(-1000);
            EventDelegate.Set(sliderBar.onChange, SliderOnChange);
            sliderBar.onDragFinished += SliderOnDragFinished;
        }

        /// <summary>
        /// OnShow is also called by the settings tabs when tab 1 is chosen, not only on enable.
        /// </summary>
        private void OnEnable()
        {
            OnShow();
        }

        public void OnShow()
        {
            isShow = true;
            AudioManager.GetAudioSource(eAudioChannel.BGM).mute = true;
            currentValue = JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime;
            RefreshValue();

            if (clipBeat == null)
            {
                AudioManager.PlayAudio("metronome", eAudioChannel.Sound_Effect, (AudioAssetItem item) =>
                {
                    clipBeat = item.Clip;
                    ShowAdjustNote();
                });
            }
            else
            {
                ShowAdjustNote();
            }
        }
        private void ShowAdjustNote()
        {
            // An eighth of the clip length; a 4 s clip gives 0.5 s.
            oneBeatTime = clipBeat.length / 8;
            // The prefab is loaded only when no note exists; OnDisable nulls noteAdjust, so each
            // re-enable loads it again.
            if (noteAdjust == null)
            {
                m_asset = new NGUIAssetItem("ui_dance_bubble.u", "ui_single_note_adjust");
                m_asset.Load(() =>
                {
                    GameObject goNote = UnityEngine.Object.Instantiate(m_asset.Prefab) as GameObject;
                    goNote.transform.parent = noteTrans;
                    goNote.transform.localPosition = Vector3.zero;
                    goNote.transform.localRotation = Quaternion.identity;
                    goNote.transform.localScale = Vector3.one;
                    noteAdjust = goNote.GetComponent<UI_SingleNote_Adjust>();

                    audioSource.clip = clipBeat;
                    audioSource.Play();

                    // RepeatPlayBeat fires at once, then every half clip length.
                    InvokeRepeating("RepeatPlayBeat", 0, clipBeat.length / 2);
                });
            }
        }
        private void RepeatPlayBeat()
        {
            // Delay is half the clip, minus the lead time, plus the offset in seconds. For a 4 s
            // clip with offset 200: 2 - 0.5 * 1.5 + 0.2 = 1.45 s. Dividing by 1000f turns the
            // integer milliseconds into fractional seconds.
            Invoke("PlayAnim", clipBeat.length / 2 - oneBeatTime * leadNoteBeat + currentValue / 1000f);
        }
        private void PlayAnim()
        {
            noteAdjust.tweenScale_circle.duration = oneBeatTime * leadNoteBeat;
            noteAdjust.Play();
        }

        private void OnDisable()
        {
            CancelInvoke("RepeatPlayBeat");
            CancelInvoke("PlayAnim");
            if (isShow)
                AudioManager.GetAudioSource(eAudioChannel.BGM).mute = false;
            isShow = false;
            noteAdjust = null;

            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }

            // Children are destroyed from the last index down, because DestroyImmediate removes
            // each child at once and would shift the indexes still to visit.
            if (noteTrans.childCount > 0)
            {
                for (int i = noteTrans.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(noteTrans.GetChild(i).gameObject);
                }
            }
            // Clearing clipBeat makes the next OnShow fetch the metronome again and rebuild the
            // note.
            if (clipBeat != null)
            {
                AudioManager.DeleteAudio("metronome");
                clipBeat = null;
            }

        }

        private void RefreshValue()
        {
            lblValue.text = currentValue.ToString();
            // For example, an offset of -500 gives (1000 - 500) / 2000 = 0.25.
            sliderBar.value = (1000 + currentValue) / maxValue;
        }

        private void OnClickSubOneValue(GameObject go)
        {
            // Starts from the stored value, not currentValue, so a slider move whose drag has not
            // finished is dropped.
            currentValue = JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime;
            currentValue -= 10;
            if (currentValue < -1000)
            {
                currentValue = -1000;
            }

            JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime = currentValue;
            RefreshValue();
        }

        private void OnClickAddOneValue(GameObject go)
        {
            currentValue = JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime;
            currentValue += 10;
            if (currentValue > 1000)
            {
                currentValue = 1000;
            }

            JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime = currentValue;
            RefreshValue();
        }
        void SliderOnChange()
        {
            // Inverse of RefreshValue: 0.25 * 2000 - 1000 = -500. This only updates the label; the
            // stored offset changes when the drag finishes.
            currentValue = Mathf.RoundToInt(sliderBar.value * maxValue) - 1000;
            lblValue.text = currentValue.ToString();
        }

        /// <summary>
        /// Only a finished drag writes the slider's value back to ClientSetting; values here are
        /// not clamped beyond what the 0..1 slider range gives.
        /// </summary>
        void SliderOnDragFinished()
        {
            currentValue = Mathf.RoundToInt(sliderBar.value * maxValue) - 1000;
            lblValue.text = currentValue.ToString();
            JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.BubbleOffsetTime = currentValue;
        }
    }
}
