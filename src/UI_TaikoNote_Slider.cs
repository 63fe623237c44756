/*
 * Displays a taiko slider note, running the base setup and then choosing the note sprite by the
 * note's direction.
 */
using Dance.MusicTool;
using UnityEngine;


//太鼓长音符prefab上
public class UI_TaikoNote_Slider:UI_TaikoNoteBase
{
    [SerializeField]
    private UISprite spNote;

    public override eTaikoNoteType NoteType => eTaikoNoteType.Slider;

    public override void InitData(TaikoNote noteData)
    {
        base.InitData(noteData);
        // Any direction other than Left takes the right sprite.
        if (noteData.direction == eTaikoDirection.Left)
        {
            spNote.spriteName = leftSpName;
        }
        else
        {
            spNote.spriteName = rightSpName;
        }
    }
}
