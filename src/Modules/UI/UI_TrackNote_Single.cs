/*
 * Single-note widget. After the base start logic it sets its sprite: yellow for the Both channel,
 * otherwise blue for Left and red for Right, each in its couple-love variant when that flag is
 * set.
 */
using UnityEngine;
using Dance.MusicTool;

namespace Modules.UI
{
    public sealed class UI_TrackNote_Single : UI_TrackNoteBase
    {
        public override TrackUINoteType NoteType
        {
            get
            {
                return TrackUINoteType.Single;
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
        /// Needs noteData to be set, which StartJudge does before calling this. Directions other
        /// than Left or Right leave the sprite unchanged.
        /// </summary>
        public override void ResetNoteUISp(bool isInCoupleLove)
        {
            if (noteData.Channel == eTrackChannelType.Both)
            {
                spNote.spriteName = isInCoupleLove ? NoteSpName_Yellow_Love : NoteSpName_Yellow;
            }
            else
            {
                if (noteData.Direction == eTrackDirection.Left)
                    spNote.spriteName = isInCoupleLove ? NoteSpName_Blue_Love : NoteSpName_Blue;
                else if (noteData.Direction == eTrackDirection.Right)
                    spNote.spriteName = isInCoupleLove ? NoteSpName_Red_Love : NoteSpName_Red;
            }
        }
    }
}
