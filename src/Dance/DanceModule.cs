/*
 * Owns the single active dance-mode logic and passes calls to it. StartDance picks a BaseDance
 * subclass from the game mode and starts it with the given parameters. Update ticks it each frame,
 * and FinishDance disposes it. Every API member checks for a missing logic and then does nothing
 * or returns a default: 0 dancers, ended, music time 0 or a zero position.
 */
using Common;
using UnityEngine;

namespace Dance
{
    public class DanceModule : IModule,IDanceModule
    {
        public void Start()
        {

        }

        /// <summary>
        /// Null before StartDance and after FinishDance, and every member below treats null as no
        /// dance running.
        /// </summary>
        private BaseDance danceLogic = null;
        private eDanceGameMode _gameMode;
 
        /// <summary>
        /// Ticks the logic once per module Update; LateUpdate and OnGUI do nothing.
        /// </summary>
        public void Update()
        {
            if (danceLogic != null)
            {
                danceLogic.Update();
            }
            
        }
        public void LateUpdate()
        {
           
        }

        public void OnGUI()
        {
           
        }

        #region API

        /// <summary>
        /// Reports All once the dance has ended, which includes having no logic at all; otherwise
        /// returns the mode last passed to StartDance.
        /// </summary>
        public eDanceGameMode GetMode()
        {
            if (IsDanceEnd)
            {
                return eDanceGameMode.All;
            }
            return _gameMode;
        }

        public void StartDance(eDanceGameMode mode, DanceParameter param)
        {
            // The mode is stored before the lookup, so an unknown mode is still recorded even
            // though the call throws. StartDance does not dispose a logic that is already running,
            // so FinishDance must run first or that logic is replaced without Dispose.
            _gameMode = mode;
            // Some modes share a class: Bubble and DanceBall both use BubbleDance, and Track and
            // RoomDanceTaiko both use TrackDance. Each other listed mode has its own class.
            if (mode == eDanceGameMode.Bubble || mode == eDanceGameMode.DanceBall)
            {
                danceLogic = new BubbleDance();
            }
            else if (mode == eDanceGameMode.Audition)
            {
                danceLogic = new AuditionDance();
            }
            else if (mode == eDanceGameMode.Dynamic)
            {
                danceLogic = new DynamicDance();
            }
            else if (mode == eDanceGameMode.Track || mode == eDanceGameMode.RoomDanceTaiko)
            {
                danceLogic = new TrackDance();
            }
            else if (mode == eDanceGameMode.BurstAu)
            {
                danceLogic = new BurstAuDance();
            }
            else if (mode == eDanceGameMode.GALSAVAN)
            {
                danceLogic = new GALSAVANDance();
            }
            else if (mode == eDanceGameMode.BubbleGuide)
            {
                danceLogic = new BubbleDanceGuide();
            }
            else if (mode == eDanceGameMode.AuditionGuide)
            {
                danceLogic = new AuditionDanceGuide();
            }
            else if (mode == eDanceGameMode.DynamicGuide)
            {
                danceLogic = new DynamicDanceGuide();
            }
            else if (mode == eDanceGameMode.TrackGuide)
            {
                danceLogic = new TrackDanceGuide();
            }
            else if (mode == eDanceGameMode.StarlightTheatreBubble)
            {
                danceLogic = new StarlightTheatreBubbleDance();
            }
            else if (mode == eDanceGameMode.StarlightTheatreAudition)
            {
                danceLogic = new StarlightTheatreAuditionDance();
            }
            else if (mode == eDanceGameMode.StarlightTheatreDynamic)
            {
                danceLogic = new StarlightTheatreDynamicDance();
            }
            else if (mode == eDanceGameMode.StarlightTheatreTrack)
            {
                danceLogic = new StarlightTheatreTrackDance();
            }
            else if (mode == eDanceGameMode.SpiritOrdeal)
            {
                danceLogic = new SpiritOrdealDance();
            }
            else if (mode == eDanceGameMode.SpiritChallengeWith)
            {
                danceLogic = new SpriteChallengeWitchDance();
            }
            else if (mode == eDanceGameMode.IdolAudition)
            {
                danceLogic = new IdolAuditionDance();
            }
            else if (mode == eDanceGameMode.IdolBubble)
            {
                danceLogic = new IdolBubbleDance();
            }
            else if (mode == eDanceGameMode.IdolDynamic)
            {
                danceLogic = new IdolDynamicDance();
            }
            else if (mode == eDanceGameMode.IdolTrack)
            {
                danceLogic = new IdolTrackDance();
            }
            else if (mode == eDanceGameMode.PeakMatchBubble)
            {
                danceLogic = new PeakMatchBubbleDance();
            }
            else if (mode == eDanceGameMode.PeakMatchAudition)
            {
                danceLogic = new PeakMatchAuditionDance();
            }
            else if (mode == eDanceGameMode.PeakMatchDynamic)
            {
                danceLogic = new PeakMatchDynamicDance();
            }
            else if (mode == eDanceGameMode.PeakMatchTrack)
            {
                danceLogic = new PeakMatchTrackDance();
            }
            else if (mode == eDanceGameMode.PeakMatchGALSAVAN)
            {
                danceLogic = new PeakMatchGALSAVANDance();
            }
            else
            {
                // Throws before Start is reached, leaving danceLogic as it was.
                throw new System.InvalidOperationException("Unknown mode: " + mode.ToString());
            }
            
            // The chosen logic is started at once, and the module's Update ticks it from then on.
            danceLogic.Start(param);
        }

        public void FinishDance()
        {
            // Disposes the logic and then clears the field, so a second call does nothing and
            // IsDanceEnd returns true afterwards.
            if (danceLogic != null)
            {
                danceLogic.Dispose();
                danceLogic = null;
            }
        }

        public BaseDance DanceLogic
        {
            get { return danceLogic; }
        }

        public int DancerCount
        {
            get
            {
                // Without logic, no dancers are counted.
                if (danceLogic == null)
                {
                    return 0;
                }
                return danceLogic.DanceCount;
            }
        }
        
        public bool IsDanceEnd
        {
            get
            {
                // Having no logic counts as ended, which GetMode turns into All.
                if (danceLogic == null)
                {
                    return true;
                }
                return danceLogic.IsDanceEnd;
            }
        }

        public float DanceMusicTime
        {
            get
            {
                if (danceLogic == null)
                {
                    return 0;
                }
                return danceLogic.DanceMusicTime;
            }
        }

        public void ShowStage(bool state)
        {
            if (danceLogic != null)
            {
                danceLogic.ShowStage(state);
            }
        }

        public void EnableCameraMove(bool enable)
        {
            if (danceLogic != null)
            {
                danceLogic.EnableCameraMove(enable);
            }
        }

        public void BeginShowTime()
        {
            if (danceLogic != null)
            {
                danceLogic.BeginShowTime();
            }
        }

        public void QuitShowTime()
        {
            if (danceLogic != null)
            {
                danceLogic.QuitShowTime();
            }
        }

        /// <summary>
        /// Returns Vector3.zero when no dance runs, so a zero result may also mean there is no
        /// dance.
        /// </summary>
        public Vector3 GetPlayerPosByScreenPoint(int pos)
        {
            if (danceLogic != null)
            {
                return danceLogic.GetPlayerPosByScreenPoint(pos);
            }
            return Vector3.zero;
        }

        #endregion

    }
}
