/*
 * Drives one pooled falling note. Init stamps its start and perfect times from the BGM clock and
 * turns the note's beat-based judge windows into times. UpdateTime then moves the note down and
 * into depth each frame, and CheakClick or AutoPlay judges it once against those windows. A double
 * note gets a second sprite on the other lane plus a link path through ShowDoubleLink, which needs
 * InitDoubleObj to have supplied the path prefab. ResetDate clears the judge state and drift so a
 * later Init can reuse the object.
 */
using System;
using UnityEngine;
using Common;
using Dance.MusicTool;

namespace Modules.UI
{
    public class UI_Note_GALSAVAN : MonoBehaviour
    {
        [HideInInspector]
        public GALSAVANNote galsavanNote;
        [HideInInspector]
        public float startTime;
        [HideInInspector]
        public float endTime;
		[HideInInspector]
		public float perfectTime;
		[HideInInspector]
		public float bpm;

		[HideInInspector]
		bool isShowOver;
        GameObject simpleNotePrefab;


        GameObject pathLeftPrefab;


        private Action<UI_Note_GALSAVAN> clickHandle;
		private eNoteJudgeLevel judgeLevel;
		private bool isJudge = false;
		private float startTimer;
		public bool isDone=false;


		[SerializeField]
		AnimationCurve aCurve;

        private float allTime;

		GameObject OtherNote;

        GameObject Path;
        [SerializeField]
        GameObject m_MainSpriteObj;
        [SerializeField]
        UITexture m_MainTexture;

		private int curNoteSkinNum;
		#region 双押

		/// <summary>
		/// Total sideways travel in local units for a slanted single note. appliedDirDistence is
		/// how much of it is already in the x position.
		/// </summary>
		private float dirDistence = 0;

		private float appliedDirDistence = 0;

		private bool isDoubleDone = false;

		public bool IsDoubleDone
		{
			set
			{
				isDoubleDone = value;
			}
			get
			{
				return isDoubleDone;
			}

		}
		#endregion
		public void UpdateTime()
		{
			if (galsavanNote == null || galsavanNote.doubleNoteType == eGALSAVANDoubleType.End)
				return;
			
			// Worked example: allTime 2 s with 0.5 s elapsed gives progress 0.25. With NoteHight
			// 1000 and BtnPosY -200 the note sits at y 750 - 200 = 550. It reaches the button row
			// at progress 1 and keeps moving below it after.
			float progress = (AudioManager.GetAudioTime(eAudioChannel.BGM) - startTime) / allTime;
			float yPos = GALSAVANDef.NoteHight * (1 - progress) ;
			// The sideways drift stops at progress 1 so a slanted single note ends on its target
			// lane. Only the change in drift since the last frame is added to the current x.
			float drift = dirDistence*(progress>1?1:progress);
			float xPos = transform.localPosition.x - appliedDirDistence + drift;
			appliedDirDistence = drift;

			Vector3 p = new Vector3(xPos, yPos + GALSAVANDef.BtnPosY, transform.localPosition.z);
			// Depth follows aCurve, clamped below at 0; Mathf.Lerp also clamps above 1, so z stays
			// within 0..NoteMoveZDistance.
			startTimer = aCurve.Evaluate(progress);
			if(startTimer<0)
			startTimer = 0;
            transform.localPosition = new Vector3(p.x, p.y, Mathf.Lerp(0, GALSAVANDef.NoteMoveZDistance, startTimer));
		}

		public void ResetDate()
		{
			clickHandle = null;
			isShowOver = false;
			isDone = false;
			isJudge = false;
			judgeLevel = eNoteJudgeLevel.Miss;
            if (Path != null)
            {
                Path.SetActive(false);
            }
            if (OtherNote != null)
			{
				OtherNote.SetActive(false);
			}
			// Shifts the reused object 1000 units along x; Init does not set the position.
			transform.localPosition = transform.localPosition + new Vector3(1000, 0, 0);
			dirDistence = 0;
			appliedDirDistence = 0;
			IsDoubleDone = false;
		}

        public void SetDepth(int p)
        {
            m_MainSpriteObj.GetComponent<UIWidget>().depth = p;
            if (OtherNote != null)
            {
                OtherNote.GetComponent<UIWidget>().depth = p;
            }
        }

		public void SetNoteSkin(Texture2D t)
		{
			// End-type double notes keep their texture, just as UpdateTime leaves them in place.
			if (galsavanNote.doubleNoteType == eGALSAVANDoubleType.End)
				return;
			m_MainTexture.mainTexture = t;
			if (OtherNote != null)
			{
				OtherNote.GetComponent<UITexture>().mainTexture = t;
			}
		}
		#region Outer Called



		public void Init(GALSAVANNote _note, float tweenDuration,float _bpm, Action<UI_Note_GALSAVAN> callClick, int _skinNum)
		{
			galsavanNote = _note;
			bpm = _bpm;
			clickHandle = callClick;
			isJudge = false;
            NoteJudgeRange range;
            judgeLevel = eNoteJudgeLevel.Miss;


            startTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
			perfectTime = startTime + tweenDuration;

            allTime = tweenDuration;
            curNoteSkinNum = _skinNum;
            dirDistence = 0;
            appliedDirDistence = 0;
            if (galsavanNote.doubleNoteType == eGALSAVANDoubleType.Single)
            {
                // Lane difference times spacing: StartPos 1 and Channel 3 give 2 * 264 = 528 units
                // of drift.
                dirDistence = ((int)galsavanNote.Channel - (int)galsavanNote.StartPos) * GALSAVANDef.BtnDistance;
            }


            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
			{
				range = galsavanNote.RangeList[i];
				// Beats convert to seconds at 60 / bpm: at 120 BPM a StartBeat of -0.5 is 0.25 s
				// before perfectTime. Neither end may fall before startTime.
				range.StartTime = perfectTime + range.StartBeat * 60 / bpm;
				range.StartTime = Mathf.Max(startTime, range.StartTime);
				range.EndTime = perfectTime + range.EndBeat * 60 / bpm;
				range.EndTime = Mathf.Max(startTime, range.EndTime);
				// endTime comes from the last range only. With an empty list, endTime keeps its
				// previous value.
				if (i == galsavanNote.RangeList.Count - 1)
				{
					endTime = range.EndTime;
				}
			}

			
		}
		
		//双押链接器
		public void ShowDoubleLink()
		{
			//双押边框
			int _dis = (int)galsavanNote.Channel - (int)galsavanNote.doubleOtherChannel;

            // Example: Channel 3 and other channel 1 give 528, so the second sprite sits at x -528
            // and the path at -264 with scale 1.76.
            float distenceNum = GALSAVANDef.BtnDistance * _dis;

			// OtherNote and Path are created once and kept for later uses of this pooled note.
			OtherNote = OtherNote == null ? Instantiate(m_MainSpriteObj) : OtherNote;

			OtherNote.SetActive(true);
            OtherNote.name = "Sprite2";
			OtherNote.transform.SetParent(transform);
			OtherNote.transform.localScale = Vector3.one;
            OtherNote.transform.localPosition = new Vector2(-distenceNum, 0);

			if(Path == null)
			{
				Path = Instantiate(pathLeftPrefab);

				Path.transform.SetParent(transform);
				Path.transform.localScale = Vector3.one;
				Path.SetActive(false);

				GALSAVAN_DoubleLineEffect eff = Path.AddComponent<GALSAVAN_DoubleLineEffect>();
				eff.Init();
				eff.ChangeScale( distenceNum/300, false);


			}
			else
			{
                Path.GetComponent<GALSAVAN_DoubleLineEffect>().ChangeScale(distenceNum / 300, false);
			}
			Path.SetActive(true);
            Path.transform.localPosition = new Vector2(-distenceNum / 2, 0);
		}


		


        public void InitDoubleObj( GameObject _pathLeftNote)
        {
            pathLeftPrefab = _pathLeftNote;            
        }


        #endregion

        private void OnDestroy()
        {
			if (m_MainTexture != null)
				m_MainTexture.mainTexture = null;
        }

        public void CheakClick(float _clickTime)
        {

            if (isJudge)
            {
                return;
            }

            for (int i = 0; i < galsavanNote.RangeList.Count; i++)
            {
                NoteJudgeRange range = galsavanNote.RangeList[i];
				// The first window containing the time wins, so list order sets priority. A time
				// outside every window leaves the note unjudged.
				if (range.IsInRange(_clickTime))
				{
					isJudge = true;
					isDone = true;

					judgeLevel = range.RangeRank;
                    
                    if (clickHandle != null)
                        clickHandle(this);

					break;
				}
            }
        }

		public eNoteJudgeLevel ClickRank
		{
			get { return judgeLevel; }
		}


		
		public eNoteJudgeLevel SetDoubleLowRank
		{
			set
			{
				judgeLevel = value;
			}
		}

		#region 自动演奏
		float timer;
		public void AutoPlay()
		{
			if (isJudge)
				return;
			timer = AudioManager.GetAudioTime(eAudioChannel.BGM);

			// Auto play fires on the first call at or after perfectTime.
			if (timer >= perfectTime)
			{
				CheakClick(timer);
			}
			return;
		}
		#endregion 自动演奏
		public bool IsEnd
		{
			// Past endTime no judge window can match any more.
			get { return AudioManager.GetAudioTime(eAudioChannel.BGM) > endTime; }
		}
		

		public void ChangeJudgeLevel(eNoteJudgeLevel level)
		{
			judgeLevel = level;
		}
    }
}
