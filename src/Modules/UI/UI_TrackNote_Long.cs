/*
 * Long-note widget. After the base start logic, it picks its sprite from the note's channel and
 * direction and passes the same sprite and grey-tint choices down to its second note. On hide it
 * resets the grey tint.
 */
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public sealed class UI_TrackNote_Long : UI_TrackNoteBase
    {
        public override TrackUINoteType NoteType
        {
            get
            {
                return TrackUINoteType.Long;
            }
        }

        public UISprite spNote;
        public override void PlayShowAnim()
        {
            base.PlayShowAnim();
        }

        public override void StartJudge(TrackNote note, float tweenDuration, bool inCoupleLove)
        {
            base.StartJudge(note, tweenDuration, inCoupleLove);

            ResetNoteUISp(inCoupleLove);
        }
        /// <summary>
        /// Returns early without note data, so a second note that was never started keeps its
        /// sprite. LongSingle uses blue for Left and red for Right, LongBoth uses yellow, and any
        /// other channel leaves the sprite unchanged.
        /// </summary>
        public override void ResetNoteUISp(bool isInCoupleLove)
        {
            if (noteData == null)
            { return; }

            if (noteData.Channel == eTrackChannelType.LongSingle)
            {
                if (noteData.Direction == eTrackDirection.Left)
                { spNote.spriteName = isInCoupleLove ? NoteSpName_LongBlue_Love : NoteSpName_LongBlue; }
                else if (noteData.Direction == eTrackDirection.Right)
                { spNote.spriteName = isInCoupleLove ? NoteSpName_LongRed_Love : NoteSpName_LongRed; }
            }
            else if (noteData.Channel == eTrackChannelType.LongBoth)
            { spNote.spriteName = isInCoupleLove ?  NoteSpName_LongYellow_Love: NoteSpName_LongYellow; }

            if (secondNote != null)
            {
                secondNote.ResetNoteUISp(isInCoupleLove);
            }
        }
        public override void ChangeLongNoteGrey(bool isGrey)
        {
            spNote.color = isGrey ? Color.grey : Color.white;

            if (secondNote != null)
            {
                secondNote.ChangeLongNoteGrey(isGrey);
            }
        }

        /// <summary>
        /// The base clears state first. Then the grey tint is reset to white on this note and its
        /// second note.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            ChangeLongNoteGrey(false);
        }
    }
}
