/*
 * Reports once, through finishCallback, when an effect object has stayed enabled for more than
 * half a second. OnEnable resets the timer and the flag, so an object reused by being re-enabled
 * reports again.
 */
using System;
using UnityEngine;
using Common;
using Modules.UI;
namespace Dance {
    public class BubbleNoteBoom : MonoBehaviour {
        float life=0.5f;
        float startTime;
        public Action<BubbleNoteUIPool.eBoomEffectType, GameObject> finishCallback;
        bool isNotify;
        public BubbleNoteUIPool.eBoomEffectType Type;
        private void OnEnable() {
            startTime = Time.time;
            isNotify = false;
        }
        private void Update() {
            if (isNotify) {
                return;
            }
            // Uses scaled Time.time, so a paused timescale delays the report.
            if (Time.time-startTime> life) {
                isNotify = true;
                if (finishCallback != null) {
                    finishCallback(Type, gameObject);
                }
            }
        }
    }
}
