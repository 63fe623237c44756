/*
 * A single note view that reports its type as Single and chooses the left or right sprite from the
 * note's direction on each InitData.
 */
using System;
using UnityEngine;
using Common;
using Modules.UI;
using JallaRa;
using Dance.MusicTool;

public class UI_TaikoNote_Single : UI_TaikoNoteBase
{
    [SerializeField]
    UISprite spNote;

    public override eTaikoNoteType NoteType
    {
        get
        {
            return eTaikoNoteType.Single;
        }
    }

    public override void InitData(TaikoNote noteData)
    {
        base.InitData(noteData);

        if (noteData.direction == eTaikoDirection.Left)
            spNote.spriteName = UI_TaikoNoteBase.leftSpName;
        else
            spNote.spriteName = UI_TaikoNoteBase.rightSpName;
    }
}
