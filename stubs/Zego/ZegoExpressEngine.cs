// Stands in for the ZEGO Express voice-chat SDK (ZEGO): the engine and its range-audio module. No audio flows: calls
// return at once, a room login reports Logined and a logout reports Logout; no other user ever appears.
using System;
using System.Collections.Generic;

namespace ZEGO
{
    public enum ZegoScenario { General, Communication, HighQualityVideoCall }
    public enum ZegoUpdateType { Add, Delete }
    public enum ZegoPublisherState { NoPublish, PublishRequesting, Publishing }
    public enum ZegoPlayerState { NoPlay, PlayRequesting, Playing }
    public enum ZegoRoomStateChangedReason { Logining, Logined, LoginFailed, Reconnecting, Reconnected, ReconnectFailed, KickOut, Logout, LogoutFailed }
    public enum ZegoAudioCodecID { Default, Normal, Normal2, Normal3, Low, Low2, Low3 }
    public enum ZegoAudioChannel { Unknown, Mono, Stereo }
    public enum ZegoAECMode { Aggressive, Medium, Soft }
    public enum ZegoANSMode { Soft, Medium, Aggressive, AI }
    public enum ZegoRangeAudioMode { World, Team, SecretTeam }
    public enum ZegoRangeAudioMicrophoneState { Off, TurningOn, On }
    public enum ZegoVoiceChangerPreset
    {
        None, MenToChild, MenToWomen, WomenToChild, WomenToMen, Foreigner, OptimusPrime, Android, Ethereal,
        MaleMagnetic, FemaleFresh, MajorC, MinorA, HarmonicMinor
    }

    public class ZegoUser
    {
        public string userID;
        public string userName;
        public ZegoUser() { }
        public ZegoUser(string userID) { this.userID = userID; userName = userID; }
    }

    public class ZegoEngineProfile { public uint appID; public string appSign; public ZegoScenario scenario; }
    public class ZegoAudioConfig { public int bitrate; public ZegoAudioChannel channel; public ZegoAudioCodecID codecID; }
    public class ZegoRoomConfig { public uint maxMemberCount; public bool isUserStatusNotify; public string token; }
    public class ZegoReceiveRangeParam { public float min; public float max; }
    public class ZegoPublishStreamQuality { }
    public class ZegoPlayStreamQuality { }
    public class ZegoBroadcastMessageInfo { public string message; public ulong messageID; public ulong sendTime; public ZegoUser fromUser; }

    public delegate void OnRoomUserUpdate(string roomID, ZegoUpdateType updateType, List<ZegoUser> userList, uint userCount);
    public delegate void OnRoomStateChanged(string roomID, ZegoRoomStateChangedReason reason, int errorCode, string extendedData);
    public delegate void OnPublisherStateUpdate(string streamID, ZegoPublisherState state, int errorCode, string extendedData);
    public delegate void OnPublisherQualityUpdate(string streamID, ZegoPublishStreamQuality quality);
    public delegate void OnPlayerStateUpdate(string streamID, ZegoPlayerState state, int errorCode, string extendedData);
    public delegate void OnPlayerQualityUpdate(string streamID, ZegoPlayStreamQuality quality);
    public delegate void OnCapturedSoundLevelUpdate(float soundLevel);
    public delegate void OnRemoteSoundLevelUpdate(Dictionary<string, float> soundLevels);
    public delegate void OnIMRecvBroadcastMessage(string roomID, List<ZegoBroadcastMessageInfo> messageList);
    public delegate void OnIMSendBroadcastMessageResult(int errorCode, ulong messageID);
    public delegate void OnRangeAudioMicrophoneStateUpdate(ZegoRangeAudio rangeAudio, ZegoRangeAudioMicrophoneState state, int errorCode);

    public class ZegoExpressEngine
    {
        private static ZegoExpressEngine instance;
        private ulong nextMessageId;

        public OnRoomUserUpdate onRoomUserUpdate;
        public OnRoomStateChanged onRoomStateChanged;
        public OnPublisherStateUpdate onPublisherStateUpdate;
        public OnPublisherQualityUpdate onPublisherQualityUpdate;
        public OnPlayerStateUpdate onPlayerStateUpdate;
        public OnPlayerQualityUpdate onPlayerQualityUpdate;
        public OnCapturedSoundLevelUpdate onCapturedSoundLevelUpdate;
        public OnRemoteSoundLevelUpdate onRemoteSoundLevelUpdate;
        public OnIMRecvBroadcastMessage onIMRecvBroadcastMessage;

        /// <summary>
        /// The profile is ignored here, so no app ID or sign is checked as the SDK checks them.
        /// </summary>
        public static ZegoExpressEngine CreateEngine(ZegoEngineProfile profile) => instance ?? (instance = new ZegoExpressEngine());
        public static void DestroyEngine() { instance = null; }
        /// <summary>
        /// Returns a fixed string here, not the SDK's version.
        /// </summary>
        public static string GetVersion() => "stand-in";

        /// <summary>
        /// Reports Logined with error 0 inside the call, whatever user or config is given. The SDK
        /// reports room state later through this callback, after a Logining step.
        /// </summary>
        public void LoginRoom(string roomID, ZegoUser user, ZegoRoomConfig config = null)
            => onRoomStateChanged?.Invoke(roomID, ZegoRoomStateChangedReason.Logined, 0, "{}");
        public void LogoutRoom(string roomID)
            => onRoomStateChanged?.Invoke(roomID, ZegoRoomStateChangedReason.Logout, 0, "{}");
        public void SwitchRoom(string fromRoomID, string toRoomID)
        {
            LogoutRoom(fromRoomID);
            LoginRoom(toRoomID, null);
        }

        /// <summary>
        /// The result comes back at once as success, with ids counting up from 1. No message
        /// reaches anyone.
        /// </summary>
        public void SendBroadcastMessage(string roomID, string message, OnIMSendBroadcastMessageResult onResult)
            => onResult?.Invoke(0, ++nextMessageId);

        public ZegoRangeAudio CreateRangeAudio() => new ZegoRangeAudio();
        public void DestroyRangeAudio(ZegoRangeAudio rangeAudio) { }

        /// <summary>
        /// From here down the bodies are empty: no camera, audio processing, stream, volume,
        /// sound-level or voice change happens. The player, publisher and sound-level callbacks are
        /// never invoked.
        /// </summary>
        public void EnableCamera(bool enable) { }
        public void EnableAGC(bool enable) { }
        public void EnableAEC(bool enable) { }
        public void SetAECMode(ZegoAECMode mode) { }
        public void EnableANS(bool enable) { }
        public void SetANSMode(ZegoANSMode mode) { }
        public void SetAudioConfig(ZegoAudioConfig config) { }
        public void StartPlayingStream(string streamID) { }
        public void StopPlayingStream(string streamID) { }
        public void StartPublishingStream(string streamID) { }
        public void StopPublishingStream() { }
        public void StartPreview() { }
        public void SetCaptureVolume(int volume) { }
        public void SetPlayVolume(string streamID, int volume) { }
        public void SetAllPlayStreamVolume(int volume) { }
        public void StartSoundLevelMonitor(uint millisecond) { }
        public void StopSoundLevelMonitor() { }
        public void SetVoiceChangerPreset(ZegoVoiceChangerPreset preset) { }
        public void MuteMicrophone(bool mute) { }
    }

    /// <summary>Range audio: the microphone state it is switched to is reported back at once.</summary>
    public class ZegoRangeAudio
    {
        public OnRangeAudioMicrophoneStateUpdate onRangeAudioMicrophoneStateUpdate;

        public void EnableMicrophone(bool enable)
            => onRangeAudioMicrophoneStateUpdate?.Invoke(this, enable ? ZegoRangeAudioMicrophoneState.On : ZegoRangeAudioMicrophoneState.Off, 0);
        public void EnableSpeaker(bool enable) { }
        public void EnableSpatializer(bool enable) { }
        public void SetAudioReceiveRange(float range) { }
        public void SetAudioReceiveRange(ZegoReceiveRangeParam param) { }
        public void UpdateAudioSource(string userID, float[] position) { }
        public void UpdateSelfPosition(float[] position, float[] axisForward, float[] axisRight, float[] axisUp) { }
        public void SetTeamID(string teamID) { }
        public void SetRangeAudioMode(ZegoRangeAudioMode mode) { }
    }
}
