/*
 * Slider variant of the track note. After the base class sets up judging, it turns the direction
 * marker about z to match the note's direction: 0° for Left, 90° for Down, 180° for Right and 270°
 * for Up.
 */
using Dance.MusicTool;
using UnityEngine;


namespace Modules.UI
{


    public sealed class UI_TrackNote_Slider : UI_TrackNoteBase
    {
        public Transform transDir;
        public override TrackUINoteType NoteType
        {
            get
            {
                return TrackUINoteType.Slider;
            }
        }
        public override void StartJudge(TrackNote note, float tweenDuration, bool inCoupleLove)
        {
            base.StartJudge(note, tweenDuration,inCoupleLove);
            // The rotation is reapplied on every StartJudge, so a reused note picks up its new
            // direction. Any other direction value keeps the previous rotation.
            if (note.Direction==eTrackDirection.Up)
            { 
                transDir.localRotation = Quaternion.Euler(0, 0, 270); 
            }
            else if (note.Direction == eTrackDirection.Down)
            {
                transDir.localRotation = Quaternion.Euler(0, 0, 90);
            }
            else if (note.Direction == eTrackDirection.Right)
            {
                transDir.localRotation = Quaternion.Euler(0, 0, 180);
            }
            else if (note.Direction == eTrackDirection.Left)
            {
                transDir.localRotation = Quaternion.Euler(0, 0, 0);
            }
            
        }
    }
}
