/*
 * Pairs two room players with an optional effect object. The effect can be shown or hidden, placed
 * halfway between the players, and destroyed. CoupleDis and GetEffectId read from the same pair,
 * and Dispose clears both players.
 */
using System;
using UnityEngine;

namespace Room
{
    /// <summary>
    ///     日盘连线信息
    /// </summary>
    public class AllCoupleInfo
    {
        public RoomPlayer role1;
        public RoomPlayer role2;
        public GameObject obj;
        public byte effectId;

        public bool IsCouple(uint roleid)
        {
            // Both role1 and role2 must be non-null, so calling this after Dispose throws.
            if (role1.roleId == roleid || role2.roleId == roleid)
            {
                return true;
            }

            return false;
        }

        public AllCoupleInfo(RoomPlayer player1, RoomPlayer player2)
        {
            role1 = player1;
            role2 = player2;
        }

        public void IsShowEffect(bool isShow)
        {
            // A null obj is ignored, and SetActive runs only when the state actually changes.
            if (obj != null && obj.activeSelf != isShow)
            {
                obj.SetActive(isShow);
            }
        }

        //显示特效位置,两个角色中点
        public void EffectPos()
        {
            // For example, positions (0,0,0) and (4,2,0) give (2,1,0); unlike IsShowEffect, a null
            // obj is not guarded here.
            obj.transform.position = Vector3.Lerp(role1.player.transform.position, role2.player.transform.position, 0.5f);
        }

        public float CoupleDis()
        {
            return Vector3.Distance(role1.player.transform.position, role2.player.transform.position);
        }

        public byte GetEffectId()
        {
            // The id comes only from role2 and is cached in effectId.
            effectId = role2.roomPlayer.m_nRingEffectID;
            return effectId;
        }

        public void Dispose()
        {
            UnityEngine.Object.Destroy(obj);
            role1 = null;
            role2 = null;
        }
    }
}
