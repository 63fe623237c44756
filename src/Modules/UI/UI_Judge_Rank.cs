/*
 * Calls finishCallback once, about life seconds after the object is enabled; each re-enable
 * restarts the timer and rearms the callback.
 */
using System;
using UnityEngine;

using Dance;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_Judge_Rank : MonoBehaviour
    {
        private float startTime = 0.0f;
        public float life = 0.3f;
        public eNoteJudgeLevel Rank = eNoteJudgeLevel.Perfect;
        /// <summary>
        /// Stops Update from firing the callback again on later frames, until OnEnable clears it.
        /// </summary>
        private bool isNotify = false;
        public System.Action<UI_Judge_Rank> finishCallback = null;

        // Use this for initialization
        void OnEnable()
        {
            startTime = Time.time;
            isNotify = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (isNotify)
            {
                return;
            }

            if (Time.time - startTime > life)
            {
                isNotify = true;
                if (finishCallback != null)
                {
                    finishCallback(this);
                }
            }
        }
    }

}
