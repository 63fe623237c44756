/*
 * Drives a voice-message button: a click on its own GameObject, or a call to PlayAudioMsg, goes to
 * OnClickBtn, and while isPlaying is set, Update lights the indicator objects in signArray one by
 * one every intervalTime seconds, then hides them all and starts the sequence again.
 */
namespace Modules.UI
{
    using UnityEngine;

    /// <summary>
    /// 语音消息控制脚本
    /// </summary>
    public class UI_Chat_VoiceMsgBtnCtrl : MonoBehaviour
    {
        #region 成员变量
        /// <summary>
        /// 时间
        /// </summary>
        [SerializeField]
        private UILabel timeLbl;

        /// <summary>
        /// 红点
        /// </summary>
        [SerializeField]
        private GameObject redPoint;
        #region 语音内容状态标示
        /// <summary>
        /// 语音内容状态标示
        /// </summary>
        [SerializeField]
        private GameObject[] signArray;

        /// <summary>
        /// 间隔时间默认0.3秒
        /// </summary>
        private float intervalTime = 0.3f;

        /// <summary>
        /// 时间
        /// </summary>
        private float time = 0.29f;

        /// <summary>
        /// 是否正在播放
        /// </summary>
        private bool isPlaying = false;
        #endregion

        #region 播放进度
        /// <summary>
        /// 当前显示的标示索引
        /// </summary>
        private int index = 0;

        private float currPlayeTime;
        #endregion
        #endregion

        private void Awake()
        {
            // Routes NGUI clicks on this button to OnClickBtn; PlayAudioMsg takes the same path,
            // so a tap and a playback started from code behave the same.
            UIEventListener.Get(this.gameObject).onClick = OnClickBtn;
        }

        public void PlayAudioMsg()
        {
            // Passes this button's own GameObject so the handler sees the same argument a real
            // click would give.
            this.OnClickBtn(this.gameObject);
        }

        /// <summary>
        /// 点击按钮
        /// </summary>
        private void OnClickBtn(GameObject go)
        {
        }

        /// <summary>
        /// 状态标示开关
        /// </summary>
        /// <param name="isShow">是否显示</param>
        private void StateSignState(bool isShow)
        {
            // A null array is skipped; an empty array loops zero times, so either way nothing
            // changes.
            if (signArray != null)
            {
                for (int i = 0, max = signArray.Length; i < max; i++)
                {
                    signArray[i].SetActive(isShow);
                }
            }
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        private void Update()
        {
            // Update reads signArray.Length while playing, so signArray must be assigned whenever
            // isPlaying is true.
            if (isPlaying)
            {
                // time starts at 0.29, so the first sign lights almost at once (after about 0.01
                // s) instead of after a full 0.3 s interval.
                time += Time.deltaTime;

                //播放到什么位置
                if (time >= intervalTime)
                {
                    time = 0;
                    // With 3 signs and 0.3 s steps, signs 0, 1 and 2 light on three ticks, the
                    // fourth tick hides all of them and resets index, and the fifth tick lights
                    // sign 0 again.
                    if (index >= signArray.Length)
                    {
                        StateSignState(false);
                        index = 0;
                        return;
                    }
                    signArray[index].SetActive(true);
                    index++;
                }
            }
        }
    }
}
