/*
 * A long note view that reports its type as Long and sizes its hit-scope sprite to the note's
 * precomputed pixel length.
 */
using UnityEngine;
using Common;
using Modules.UI;
using JallaRa;
using Dance.MusicTool;

public class UI_TaikoNote_Long : UI_TaikoNoteBase
{
    [SerializeField]
    UISprite spHitScope;

    public override eTaikoNoteType NoteType
    {
        get
        {
            return eTaikoNoteType.Long;
        }
    }

    public override bool IsHit
    {
        get
        {
            return base.IsHit;
        }
        set
        {
            base.IsHit = value;
        }
    }

    public override void InitData(TaikoNote noteData)
    {
        base.InitData(noteData);

        // The width is longNoteLenght truncated to an int, for example 400 px for a two-beat note
        // at 200 px per beat.
        spHitScope.width = (int)noteData.longNoteLenght;
    }
}
