/*
 * A lazily created singleton that wraps one ZEGO Express engine for voice chat. Either Init or
 * InitRangeAudio creates the engine and wires its callbacks. Init is for plain room voice: it
 * plays and stops users' streams as they join and leave. InitRangeAudio is for proximity voice: it
 * also creates the range-audio module and forwards events to ZegoManager. The remaining methods
 * pass straight through to the engine or the range-audio module, so they need the matching
 * initializer to have run first.
 */
using System;
using System.Collections.Generic;
using ZEGO;
public class ZegoSDKManager
{
    private static ZegoSDKManager singleton;

    public static ZegoSDKManager Singleton
    {
        get
        {
            // Created on first access; nothing in this class ever clears the instance.
            if (singleton == null)
            {
                singleton = new ZegoSDKManager();
            }
            return singleton;
        }
    }

    /// <summary>
    /// Set by Init or InitRangeAudio; every engine pass-through below needs one of them to have run
    /// first.
    /// </summary>
    ZegoExpressEngine engine;
    /// <summary>
    /// Used only by Init. User IDs are passed as stream IDs, so a joining user's stream is played
    /// and a leaving user's stream is stopped.
    /// </summary>
    void OnRoomUserUpdate(string roomId, ZegoUpdateType updateType, List<ZegoUser> userList, uint userCount)
    {
        if (userList.Count > 0)
        {
            for (int i = 0; i < userList.Count; i++)
            {
                switch (updateType)
                {
                    case ZegoUpdateType.Add:
                        OpenVoice(userList[i].userID);
                        break;
                    case ZegoUpdateType.Delete:
                        CloseVoice(userList[i].userID);
                        break;
                }
            }
        }
    }

    void OnPublisherStateUpdate(string streamId, ZegoPublisherState state, int errorCode, string extendedData)
    {
    }

    void OnPublisherQualityUpdate(string streamId, ZegoPublishStreamQuality quality)
    {
    }

    void OnPlayerStateUpdate(string streamId, ZegoPlayerState state, int errorCode, string extendedData)
    {
    }

    void OnPlayerQualityUpdate(string streamId, ZegoPlayStreamQuality quality)
    {
    }

    /// <summary>
    /// Forwards the local microphone level to ZegoManager, logging any exception rather than
    /// letting it escape into the engine callback.
    /// </summary>
    void OnCapturedSoundLevelUpdate(float soundLevel)
    {
        try
        {
            ZegoManager.instance.OnCapturedSoundLevelUpdate(soundLevel);
        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogException(err);
        }


    }

    /// <summary>
    /// Forwards the remote levels dictionary in the same way; errors are logged as text rather than
    /// as an exception object.
    /// </summary>
    void OnRemoteSoundLevelUpdate(Dictionary<string, float> soundLevels)
    {

        try
        {
            ZegoManager.instance.OnRemoteSoundLevelUpdate(soundLevels);
        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogError("zego OnRemoteSoundLevelUpdate error:" + err);
        }
    }

    /// <summary>
    /// Creates the engine with the camera off, hooks the room-user and sound-level callbacks, and
    /// turns on automatic gain control. A second call replaces the engine field with whatever
    /// CreateEngine returns.
    /// </summary>
    public void Init(uint appID, string appSign)
    {
        UnityEngine.Debug.Log("---zegoinit----");
        var profile = new ZegoEngineProfile();
        profile.appID = appID;
        profile.appSign = appSign;
        profile.scenario = ZegoScenario.HighQualityVideoCall;
        profile.scenario = ZegoScenario.Communication;
        engine = ZegoExpressEngine.CreateEngine(profile);
        engine.EnableCamera(false);


        engine.onRoomUserUpdate = OnRoomUserUpdate;
        // The publisher and player handlers are empty, so those events are received and ignored.
        engine.onPublisherStateUpdate = OnPublisherStateUpdate;
        engine.onPublisherQualityUpdate = OnPublisherQualityUpdate;
        engine.onPlayerStateUpdate = OnPlayerStateUpdate;
        engine.onPlayerQualityUpdate = OnPlayerQualityUpdate;
        engine.onCapturedSoundLevelUpdate = OnCapturedSoundLevelUpdate;
        engine.onRemoteSoundLevelUpdate = OnRemoteSoundLevelUpdate;

        //音量均衡-每路音视频对应的音频数据将会连续渐进式地调整到合适的音量
        engine.EnableAGC(true);



    }


    /// <summary>
    /// 范围语音的初始化
    /// </summary>
    public void InitRangeAudio(uint appID, string appSign, ZegoManager zegoManager)
    {
        UnityEngine.Debug.Log("---InitRangeAudio----"+ ZegoExpressEngine.GetVersion());

        var profile = new ZegoEngineProfile();
        profile.appID = appID;
        profile.appSign = appSign;
        profile.scenario = ZegoScenario.Communication;
        engine = ZegoExpressEngine.CreateEngine(profile);
        // On failure it returns before any callbacks are set, and the engine field stays null.
        if (engine == null)
        {
            UnityEngine.Debug.LogError("---创建引擎失败----");
            return;
        }

        // Audio is set to mono at bitrate 48 with the Low3 codec, and this happens before the
        // range-audio module is created.
        ZegoAudioConfig config = new ZegoAudioConfig();
        config.codecID = ZegoAudioCodecID.Low3;
        config.bitrate = 48;
        config.channel = ZegoAudioChannel.Mono;
        engine.SetAudioConfig(config);

        engine.EnableCamera(false);

        // Every range-audio method below goes through this field and assumes it is non-null.
        rangeAudio = engine.CreateRangeAudio();

        if (rangeAudio == null)
        {
            UnityEngine.Debug.LogError("---创建范围语音实例模块失败----");
            return;
        }
        //回声消除 - 可以在外放时防止采集到的声音再次播放导致听众听到回声 解决回音问题 
        engine.EnableAEC(true);
        engine.SetAECMode(ZegoAECMode.Aggressive);
        //音量均衡-每路音视频对应的音频数据将会连续渐进式地调整到合适的音量
        engine.EnableAGC(true);
        //ANS 降噪 - 在录制或通话时，可以将环境噪声（如键盘敲击声、桌椅碰撞声、料引擎模块电器声等）过滤掉
        engine.EnableANS(true);
        engine.SetANSMode(ZegoANSMode.Medium);

        // Room-state changes go directly to the ZegoManager passed in. User, message and
        // sound-level events go through this class's wrappers, which call ZegoManager.instance.
        engine.onRoomStateChanged = zegoManager.OnRoomStateChanged;
        engine.onRoomUserUpdate = OnRangeRoomUserUpdate;
        engine.onIMRecvBroadcastMessage = OnIMRecvBroadcastMessage;
        // 返回近距离麦克风打开结果
        rangeAudio.onRangeAudioMicrophoneStateUpdate = OnRangeAudioMicrophoneStateUpdate;
        engine.onCapturedSoundLevelUpdate = OnCapturedSoundLevelUpdate;
        engine.onRemoteSoundLevelUpdate = OnRemoteSoundLevelUpdate;

    }


    /// <summary>
    /// 范围消息登录房间
    /// </summary>
    /// <param name="roomid"></param>
    /// <param name="userid"></param>
    public void LoginRoom(string roomid, string userid)
    {
        
        UnityEngine.Debug.Log("---LoginRoom----");
        //创建用户对象
        var user = new ZegoUser(userid);
        var config = new ZegoRoomConfig();
        // Makes the engine report other users joining and leaving, which drives the
        // onRoomUserUpdate handler set by the initializer.
        config.isUserStatusNotify = true;
        engine.LoginRoom(roomid, user, config);

    }
    /// <summary>
    /// 群切换房间流程
    /// </summary>
    /// <param name="fromRoomID"></param>
    /// <param name="toRoomID"></param>
    public void SwitchRoom(string fromRoomID, string toRoomID)
    {
        // Moves between rooms in one engine call instead of a separate logout and login.
        engine.SwitchRoom(fromRoomID, toRoomID);
    }
    /// <summary>
    /// 登出房间
    /// </summary>
    /// <param name="roomid"></param>
    public void LogoutRoom(string roomid)
    {
        engine.LogoutRoom(roomid);
    }
    /// <summary>
    /// 打开语音播放
    /// </summary>
    /// <param name="streamid"></param>
    public void OpenVoice(string streamid)
    {
        engine.StartPlayingStream(streamid);
    }
    /// <summary>
    /// 关闭语音播放
    /// </summary>
    /// <param name="streamid"></param>
    public void CloseVoice(string streamid)
    {
        engine.StopPlayingStream(streamid);
    }
    /// <summary>
    /// 打开发言
    /// </summary>
    /// <param name="streamid"></param>
    public void OpenMicrophone(string streamid)
    {
        engine.StartPublishingStream(streamid);
    }


    /// <summary>
    /// 关闭发言
    /// </summary>
    public void CloseMicrophone()
    {
        engine.StopPublishingStream();
    }
    /// <summary>
    /// 设置发言音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetMicrophone(int volume)
    {

        engine.SetCaptureVolume(volume);

    }

    /// <summary>
    /// 设置播放方音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetPlayVolume(string userid, int volume)
    {
        engine.SetPlayVolume(userid,volume);
    }
    /// <summary>
    /// 设置全部人的播放音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetAllPlayVolume(int volume)
    {
        engine.SetAllPlayStreamVolume(volume);
    }
    /// <summary>
    /// 开启语音监控
    /// </summary>
    /// <param name="millisecond"></param>
    public void StartSoundLevelMonitor(uint millisecond)
    {
        // The interval in milliseconds controls how often the two sound-level callbacks fire.
        engine.StartSoundLevelMonitor(millisecond);
    }
    /// <summary>
    /// 开启本地预览
    /// </summary>
    public void StartPreview()
    {
        
        engine.StartPreview();
    }
    /// <summary>
    /// 停止语音监控
    /// </summary>
    public void StopSoundLevelMonitor()
    {
        engine.StopSoundLevelMonitor();
    }

    private ZegoRangeAudio rangeAudio;

    public void ZegoSoundChangeType(int sound)
    {
        // Maps 1 to 13 onto the voice-changer presets in the order listed; any other value,
        // including 0, turns the effect off.
        switch (sound)
        {
            case 1:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.MenToChild);
                break;
            case 2:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.MenToWomen);
                break;
            case 3:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.WomenToChild);
                break;
            case 4:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.WomenToMen);
                break;
            case 5:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.Foreigner);
                break;
            case 6:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.OptimusPrime);
                break;
            case 7:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.Android);
                break;
            case 8:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.Ethereal);
                break;
            case 9:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.MaleMagnetic);
                break;
            case 10:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.FemaleFresh);
                break;
            case 11:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.MajorC);
                break;
            case 12:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.MinorA);
                break;
            case 13:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.HarmonicMinor);
                break;
            default:
                engine.SetVoiceChangerPreset(ZegoVoiceChangerPreset.None);
                break;
        }
    }

    /// <summary>
    /// zego范围语音的玩家进出状态改变回调
    /// </summary>
    /// <param name="roomID"></param>
    /// <param name="updateType"></param>
    /// <param name="userList"></param>
    /// <param name="userCount"></param>
    void OnRangeRoomUserUpdate(string roomID, ZegoUpdateType updateType, List<ZegoUser> userList, uint userCount)
    {
        // Exceptions from ZegoManager are logged so that they do not escape into the engine
        // callback.
        try
        {
            ZegoManager.instance.OnRangeRoomUserUpdate(roomID, updateType, userList, userCount);
        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogError("zego OnRangeRoomUserUpdate error:" + err);
        }
    }
    /// <summary>
    /// zego范围语音的收到消息透传回调
    /// </summary>
    /// <param name="roomID"></param>
    /// <param name="messageList"></param>
    void OnIMRecvBroadcastMessage(string roomID, List<ZegoBroadcastMessageInfo> messageList)
    {
        try
        {
            ZegoManager.instance.OnIMRecvBroadcastMessage(roomID, messageList);
        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogError("zego OnIMRecvBroadcastMessage error:" + err);
        }
    }

    public void SendBroadcastMessage(string roomID,string pos_msg)
    {
        // The callback only logs a nonzero error code; the caller is not told of the result.
        engine.SendBroadcastMessage(roomID, pos_msg,
            (errorCode, messageID) => {
            if (errorCode != 0)
            {
                UnityEngine.Debug.LogError(string.Format("sendBroadcastMessage fail,errorCode:{0},messageID:{1}", errorCode, messageID));
                return;
            }
        });
    }
    /// <summary>
    /// zego范围语音的麦克风状态回调
    /// </summary>
    /// <param name="rangeAudio"></param>
    /// <param name="state"></param>
    /// <param name="errorCode"></param>
    void OnRangeAudioMicrophoneStateUpdate(ZegoRangeAudio rangeAudio, ZegoRangeAudioMicrophoneState state, int errorCode)
    {
        try
        {
            // Only logs the state; errorCode is not examined.
            if (ZegoRangeAudioMicrophoneState.TurningOn == state)
            {
                UnityEngine.Debug.Log("麦克风打开中");
            }
            else if (ZegoRangeAudioMicrophoneState.Off == state)
            {
                UnityEngine.Debug.Log("麦克风关闭");
            }
            else if (ZegoRangeAudioMicrophoneState.On == state)
            {
                UnityEngine.Debug.Log("麦克风已成功打开");
            }

        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogError("zego Microphone error:" + err);
        }
    }

    /// <summary>
    /// 更新玩家位置坐标
    /// </summary>
    public void UpdateAudioSource(string userID, float[] position)
    {
        // Position arrays are passed to the range-audio module exactly as given, with no length
        // check here.
        rangeAudio.UpdateAudioSource(userID, position);
    }
    /// <summary>
    /// 更新本人位置坐标
    /// </summary>
    /// <param name="position"></param>
    /// <param name="axisForward"></param>
    /// <param name="axisRight"></param>
    /// <param name="axisUp"></param>
    public void UpdateSelfPosition(float[] position, float[] axisForward, float[] axisRight, float[] axisUp)
    {
        rangeAudio.UpdateSelfPosition(position, axisForward, axisRight, axisUp);
    }

    /// <summary>
    /// 设置范围语音的最大范围
    /// </summary>
    /// <param name="range"></param>
    public void SetAudioReceiveRange(float range)
    {
        // Sets a single range value; SetAudioReceiveRangeAdvanced below sets a min/max pair
        // through an overload of the same module call.
        rangeAudio.SetAudioReceiveRange(range);
    }
    /// <summary>
    /// 设置音量随距离衰减参数，需要在引擎初始化后使用
    /// 与上面setAudioReceiveRange一起控制其他用户的声音衰减
    /// </summary>
    /// <param name="reciveRangeMin"></param>
    /// <param name="reciveRangeMax"></param>
    public void SetAudioReceiveRangeAdvanced(float reciveRangeMin, float reciveRangeMax)
    {
        // 设置接收范围音量从100% 随距离线性衰减到 0%，reciveRangeMin为开始衰减的最小距离，reciveRangeMax为衰减到0的距离，单位：米
        ZegoReceiveRangeParam reciveRange = new ZegoReceiveRangeParam();
        // With min 5 and max 20, volume stays full up to 5 m, is at (20-12.5)/15 = 50% at 12.5 m,
        // and reaches zero at 20 m.
        reciveRange.min = reciveRangeMin;
        reciveRange.max = reciveRangeMax;
        rangeAudio.SetAudioReceiveRange(reciveRange);
    }
    /// <summary>
    /// 开启语音位置模拟，在引擎初始化后设置
    /// </summary>
    /// <param name="enable"></param>
    public void EnableSpatializer(bool enable)
    {
        rangeAudio.EnableSpatializer(enable);
    }

    /// <summary>
    /// 关闭/打开麦克风-整体推流的值，这个是直接停止拾音的
    /// </summary>
    /// <param name="enable"></param>
    public void MuteMicrophone(bool enable)
    {
        engine.MuteMicrophone(enable);
    }
    
    /// <summary>
    /// 范围麦克风开启/关闭，这个控制的是采集采样的使用情况
    /// </summary>
    /// <param name="enable"></param>
    public void EnableMicrophone(bool enable)
    {
        rangeAudio.EnableMicrophone(enable);
    }
    /// <summary>
    /// 开启/关闭扬声器，扬声器是用来接收所有人说的话
    /// </summary>
    /// <param name="enable"></param>
    public void EnableSpeaker(bool enable)
    {
        
        rangeAudio.EnableSpeaker(enable);
    }

    public void SetTeamID(string teamID)
    {
        // Like the other range-audio pass-throughs, this needs InitRangeAudio to have created
        // rangeAudio.
        rangeAudio.SetTeamID(teamID);
    }

    public void SetRangeAudioMode(ZegoRangeAudioMode mode)
    {
        rangeAudio.SetRangeAudioMode(mode);
    }



    public void DestroyRangeAudio()
    {
        // The rangeAudio field keeps its reference after this call, so range methods should not be
        // called again until InitRangeAudio runs.
        engine.DestroyRangeAudio(rangeAudio);
    }
    /// <summary>
    /// 销毁引擎
    /// </summary>
    public void ondestory()
    {
        // Destroys the engine through the static API but leaves the engine field and the singleton
        // set, so Init or InitRangeAudio must run again before further use.
        ZegoExpressEngine.DestroyEngine();
    }



}
