/*
 * Shared behaviour for a rhythm note widget. StartJudge activates it, stores the note data and
 * tween duration, and replays the root scale tween. ShowCircleAnim later runs the circle scale and
 * alpha tweens over that same duration. An optional secondNote is hidden on start, positioned and
 * started by DisplayScenondNote, and hidden again with its owner. Subclasses supply NoteType and
 * the sprite choice in ResetNoteUISp. HideUI clears state and stops any looping audio so the
 * widget can be started again.
 */
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_TrackNoteBase : MonoBehaviour
    {
        public TweenScale tsRoot;
        public TweenScale tsCircle;
        public TweenAlpha taCircle;
        /// <summary>
        /// Sprite names the subclasses choose from in ResetNoteUISp. Each colour has a plain name
        /// and a couple-love variant.
        /// </summary>
        public static string NoteSpName_Red = "sp_note_red";
        public static string NoteSpName_Red_Love = "sp_note_red_love";
        public static string NoteSpName_Blue = "sp_note_blue";
        public static string NoteSpName_Blue_Love = "sp_note_blue_love";
        public static string NoteSpName_Yellow = "sp_note_yellow";
        public static string NoteSpName_Yellow_Love = "sp_note_yellow_love";
        public static string NoteSpName_LongRed = "sp_long_red";
        public static string NoteSpName_LongRed_Love = "sp_long_red_love";
        public static string NoteSpName_LongYellow = "sp_long_yellow";
        public static string NoteSpName_LongYellow_Love = "sp_long_yellow_love";
        public static string NoteSpName_LongBlue = "sp_long_blue";
        public static string NoteSpName_LongBlue_Love = "sp_long_blue_love";

        [HideInInspector]
        public TrackNote noteData;
        [HideInInspector]
        public bool isShowCircle;
        [HideInInspector]
        public float tDuration;

        [HideInInspector]
        public AudioSource LongEffAudio = null;
        /// <summary>
        /// Turns off looping before stopping, then drops the reference, so a second call does
        /// nothing. HideUI calls it on every hide.
        /// </summary>
        public void ClearlongEffAudio()
        {
            if (LongEffAudio != null)
            {
                LongEffAudio.loop = false;
                LongEffAudio.Stop();
                LongEffAudio = null;
            }
        }


        /// <summary>
        /// Optional second widget. DisplayScenondNote starts it with this note's own noteData.
        /// </summary>
        public UI_TrackNoteBase secondNote;

        [HideInInspector]
        public Transform critCircleObj;

        GameObject mObj;
        public GameObject cachedGameObject
        {
            get
            {
                if (mObj == null)
                    mObj = gameObject;
                return mObj;
            }
        }

        Transform mRootTrans;
        public Transform rootTransform
        {
            get
            {
                if (mRootTrans == null)
                    mRootTrans = tsRoot.transform;
                return mRootTrans;
            }
        }

        Transform mTrans;
        public Transform cachedTransform
        {
            get
            {
                if (mTrans == null)
                    mTrans = transform;
                return mTrans;
            }
        }

        public virtual TrackUINoteType NoteType { get; set; }

        /// <summary>
        /// Snaps the root to the tween's starting scale before replaying it, and keeps the circle
        /// hidden until ShowCircleAnim.
        /// </summary>
        public virtual void PlayShowAnim()
        {
            tsRoot.cachedTransform.localScale = tsRoot.from;
            tsRoot.ResetToBeginning();
            tsRoot.PlayForward();

            tsCircle.gameObject.SetActive(false);
        }

        /// <summary>
        /// noteData is assigned after PlayShowAnim, so subclasses read it only after calling base.
        /// The second note is hidden here and shows again only through DisplayScenondNote.
        /// </summary>
        public virtual void StartJudge(TrackNote note, float tweenDuration, bool inCoupleLove)
        {
            if (!cachedGameObject.activeSelf)
                cachedGameObject.SetActive(true);
            if (secondNote != null)
            {
                if (secondNote.cachedGameObject.activeSelf)
                    secondNote.cachedGameObject.SetActive(false);
            }
            tDuration = tweenDuration;
            PlayShowAnim();
            noteData = note;
        }

        public virtual void ResetNoteUISp(bool isInCoupleLove)
        {

        }

        /// <summary>
        /// Both circle tweens take tDuration from the last StartJudge, so the circle animation runs
        /// for the tweenDuration given there.
        /// </summary>
        public virtual void ShowCircleAnim()
        {
            isShowCircle = true;
            tsCircle.gameObject.SetActive(true);
            tsCircle.ResetToBeginning();
            tsCircle.duration = tDuration;
            tsCircle.PlayForward();

            taCircle.ResetToBeginning();
            taCircle.duration = tDuration;
            taCircle.PlayForward();
        }
        /// <summary>
        /// Places the second note by world position and starts it with this note's data, which
        /// reactivates the object StartJudge had hidden.
        /// </summary>
        public virtual void DisplayScenondNote(Vector3 pos, float tweenDuration, bool inCoupleLove)
        {
            if (secondNote != null)
            {
                secondNote.rootTransform.position = pos;
                secondNote.StartJudge(noteData, tweenDuration, inCoupleLove);
            }
        }
        public virtual void ShowScenondCircleAnim()
        {
            if (secondNote != null)
            {
                secondNote.ShowCircleAnim();
            }
        }

        public virtual void ChangeLongNoteGrey(bool isGrey)
        {

        }
        /// <summary>
        /// Hides the second note recursively before deactivating it, and clears the looping audio
        /// last.
        /// </summary>
        public virtual void HideUI()
        {
            noteData = null;
            isShowCircle = false;
            if (secondNote != null)
            {
                secondNote.HideUI();
                secondNote.cachedGameObject.SetActive(false);
            }

            ClearlongEffAudio();
        }
    }
}
