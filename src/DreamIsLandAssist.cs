/*
 * Limits rendering load when the room is crowded. The constructor picks caps by device tier and
 * subscribes to remote-player changes. Once remote players reach the cap, Update shows only those
 * whose Character-layer colliders lie within a radius of the local player, rechecking every sixth
 * frame, and it shows everyone again when the count falls back. Changes to the remote list turn
 * off dynamic bones past a per-tier count, and Dispose unsubscribes and resets the resolution.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using Common;
using UnityEngine; using Room;

/// <summary>
///  MaiHuaDao 辅助系统
/// </summary>
class DreamIsLandAssist
{
    DreamIsLandRoom dlRoom;
    /// <summary>
    /// Update rechecks visibility only on frames whose number is a multiple of this.
    /// </summary>
    const int refreshRate = 6;
    Device.SystemLevel.SysLevel curLevele;


    /// <summary>
    /// Defaults used when the device level matches none of the switch cases.
    /// </summary>
    int maxShowPlyer = 10;
    float showRaduis = 12;
    int dynamicBoneCount = 3;
    bool hasHidden = false;

    /// <summary>
    /// Example: a Low device shows everyone until six remote players are present, then only those
    /// within 6 units.
    /// </summary>
    public DreamIsLandAssist(DreamIsLandRoom _dlRoom)
    {
        dlRoom = _dlRoom;
        curLevele = Device.SystemLevel.Level();
        switch (curLevele)
        {
            case Device.SystemLevel.SysLevel.Low:
                maxShowPlyer = 6;
                showRaduis = 12 * 0.5f;
                dynamicBoneCount = 3;
                break;
            case Device.SystemLevel.SysLevel.Midding:
                maxShowPlyer = 12;
                showRaduis = 10f;
                dynamicBoneCount = 6;
                break;
            case Device.SystemLevel.SysLevel.High:
                maxShowPlyer = 16;
                showRaduis = 12;
                dynamicBoneCount = 9;
                break;
            default:
                break;
        }
        dlRoom.ListenRemotePlayers += RoomRemotePlayerChange;
        GameHelper.SetResolution();
    }

    public void Update()
    {
        /// 不满足隐藏条件，直接返回，不处理
        if (!NeedHidePlyer())
        {
            if (hasHidden)
            {
                hasHidden = false;
                foreach (Room.RoomPlayer item in dlRoom.RemotePlayers.Values)
                {
                    if (item.player != null && item.player.gameObject != null)
                    {
                        item.SetPlayerAndBabyActive(true);
                    }
                }
            }
            return;
        }
        /// 隔帧执行
        if (Time.frameCount % refreshRate != 0)
        {
            return;
        }

        // Set before filtering so that a later drop below the cap restores every player once.
        hasHidden = true;
        // Visibility is matched by GameObject name, so a remote player stays shown if any in-range
        // collider has the same name.
        Collider[] allColl = Physics.OverlapSphere(dlRoom.LocalPlayer.player.transform.position, showRaduis, LayerMask.GetMask("Character"));
        List<string> lsstr = new List<string>();
        foreach (Collider coll in allColl)
        {
            if (coll.gameObject != dlRoom.LocalPlayer.player.gameObject)
            {
                lsstr.Add(coll.gameObject.name);
            }
        }

        foreach (Room.RoomPlayer item in dlRoom.RemotePlayers.Values)
        {
            if (item.player != null && item.player.gameObject != null)
            {
                item.SetPlayerAndBabyActive(lsstr.Contains(item.player.gameObject.name));
            }
        }
    }

    public void DecorationLight(Transform tra)
    {
        if (tra != null && curLevele == Device.SystemLevel.SysLevel.Low)
        {
            tra.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True only with a live local player and at least maxShowPlyer remote players.
    /// </summary>
    bool NeedHidePlyer()
    {
        if (dlRoom.LocalPlayer == null || dlRoom.LocalPlayer.player == null)
        {
            return false;
        }
        if (dlRoom.RemotePlayers.Count < maxShowPlyer)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Players at list indexes below dynamicBoneCount are left untouched and this handler only
    /// passes false; e.g. with a count of 3 and five players, indexes 3 and 4 lose dynamic bones.
    /// </summary>
    void RoomRemotePlayerChange()
    {
        /// 超过 dynamicBoneCount 个人的 将关闭dynamicBone 
        for (int i = dynamicBoneCount; i < dlRoom.ListRemotePlayers.Count; i++)
        {
            if (dlRoom.ListRemotePlayers[i].player.gameObject != null)
            {
                dlRoom.ListRemotePlayers[i].player.SdynamicBone(false);
            }
        }
    }
    public void Dispose()
    {
        dlRoom.ListenRemotePlayers -= RoomRemotePlayerChange;
        GameHelper.ResetResolution();
    }
}
