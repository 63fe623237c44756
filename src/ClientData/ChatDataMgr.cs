/*
 * Two byte-backed chat enums: which side of a private chat a message is on, and the auto-speech
 * playback state.
 */
using Hotfix;

namespace ClientData
{
    public enum PrivateType : byte
	{
        Other = 0,
        Me = 1,
	}

    public enum AutoSpeechState : byte
	{
        Stop = 0,
        Speeching,
        Pause,
	}
}
