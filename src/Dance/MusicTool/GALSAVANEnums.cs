namespace Dance.MusicTool
{
    /// <summary>
    /// Lane of a GALSAVAN note. Lanes 1..7 are the key lanes (their buttons are named by the
    /// number, 0 meaning no lane); Type is the lane of the typing notes.
    /// </summary>
    public enum eGALSAVANChannel
    {
        None = 0,
        Channel1 = 1,
        Channel2 = 2,
        Channel3 = 3,
        Channel4 = 4,
        Channel5 = 5,
        Channel6 = 6,
        Channel7 = 7,
        Type = 8,
    }

    /// <summary>
    /// Kind of a GALSAVAN note: single key (单键), long key (长键), slide key (滑键), or the
    /// show-time marker.
    /// </summary>
    public enum eGALSAVANNoteType
    {
        单键 = 0,
        长键 = 1,
        滑键 = 2,
        ShowTime = 3,
    }

    /// <summary>
    /// Direction of a slide note: left (左) or right (右).
    /// </summary>
    public enum eGALSAVANSliderDir
    {
        左 = 0,
        右 = 1,
    }

    /// <summary>
    /// Colour of a GALSAVAN note.
    /// </summary>
    public enum eGALSAVANColor
    {
        White = 0,
        Blue = 1,
        Yellow = 2,
    }

    /// <summary>
    /// Piece of a long note: its start, a node on the way, a dragged part, or its end.
    /// </summary>
    public enum eGALSAVANLongType
    {
        None = 0,
        Start = 1,
        Node = 2,
        Drag = 3,
        End = 4,
    }

    /// <summary>
    /// Piece of a double (repeated) note.
    /// </summary>
    public enum eGALSAVANDoubleType
    {
        None = 0,
        Single = 1,
        Head = 2,
        End = 3,
    }

    /// <summary>
    /// Piece of a typing note.
    /// </summary>
    public enum eGALSAVANTypeNote
    {
        None = 0,
        Start = 1,
        End = 2,
    }

    /// <summary>
    /// The four spawn points (出生点) notes fly in from.
    /// </summary>
    public enum eGALSAVANStartPos
    {
        出生点1 = 0,
        出生点2 = 1,
        出生点3 = 2,
        出生点4 = 3,
    }
}
