/*
 * Tracks two muwu, each with a left and a right place, keyed by chair index, and keeps each seated
 * player's animation in step with whether the other place is taken. Chair indices 40 to 43 map
 * onto them: the even index is the left place and the next odd index is the right place of the
 * same muwu. Init must run before SitDown, StandUp or GetSitDownIndex, because it fills the
 * dictionary from the stage's Chair children. After any sit or stand, the animations of both
 * occupants are chosen again.
 */
using System.Collections.Generic;
using UnityEngine;
using Dance.Behavior;

namespace Room
{
    public class MuwuCtrl
    {
        public const uint BeginIndex = 40;
        public const uint EndIndx = 43;            //40-41,42-43
        public const int MaxMuwuCount = 2;
        public static bool IsMuwuPos(uint index)
        {
            return index >= BeginIndex && index <= EndIndx;
        }

        private class OneMuwu
        {
            public Transform sitPos;
            public Transform movePos;
            public RoomPlayer left;
            public RoomPlayer right;
            public SitDownMuwuState leftState;
            public SitDownMuwuState rightState;

            /// <summary>
            /// A place with a partner on the other side gets the paired clip (_01 for left, _02 for
            /// right); an occupant sitting alone gets a clip chosen by their sex.
            /// </summary>
            public string GetPlayerAnim(bool isLeft)
            {
                if (isLeft)
                {
                    if(null != rightState)
                        return "youlun_muwu_01";
                    if (left.player.PlayerSex == ClientData.Sex_Type.Boy)
                        return "youlun_muwu_b";

                    return "youlun_muwu_g";
                }
                else
                {
                    if (null != leftState)
                        return "youlun_muwu_02";
                    if (right.player.PlayerSex == ClientData.Sex_Type.Boy)
                        return "youlun_muwu_b";

                    return "youlun_muwu_g";
                }
            }

            public void SitDown(RoomPlayer player, bool isLeft)
            {
                if (isLeft)
                {
                    left = player;
                    leftState = left.SitDownMuwu(sitPos, movePos);
                }
                else
                {
                    right = player;
                    rightState = right.SitDownMuwu(sitPos, movePos);
                }
                // Both sides are refreshed, so a lone occupant switches to the paired clip once
                // someone sits opposite.
                if(null != leftState)
                    leftState.PlayAnim(GetPlayerAnim(true));
                if (null != rightState)
                    rightState.PlayAnim(GetPlayerAnim(false));
            }

            public void StandUp(bool isLeft)
            {
                if (isLeft)
                {
                    left.player.PlayIdleAnim();
                    left = null;
                    leftState = null;
                }
                else
                {
                    right.player.PlayIdleAnim();
                    right = null;
                    rightState = null;
                }
                // The occupant who is still seated drops back to the solo clip chosen by their
                // sex.
                if (null != leftState)
                    leftState.PlayAnim(GetPlayerAnim(true));
                if (null != rightState)
                    rightState.PlayAnim(GetPlayerAnim(false));
            }
        }

        private Dictionary<uint, OneMuwu> dicMuwu = new Dictionary<uint, OneMuwu>();
        public void Init(GameObject stage)
        {
            Transform chairRoot = stage.transform.Find("Chair");
            for(int i = 1; i <= MaxMuwuCount; ++i)
            {
                // i = 1 gives 40 and i = 2 gives 42; these even indices are the dictionary keys.
                byte index = (byte)(40 + (i - 1) * 2);
                Transform muwuTran = chairRoot.Find(index.ToString());

                OneMuwu muwu = new OneMuwu();
                muwu.sitPos = muwuTran.Find("BreakPoint");
                muwu.movePos = muwuTran.Find("MovePoint");
                dicMuwu[index] = muwu;
            }
        }

        public void SitDown(RoomPlayer player, uint index)
        {
            bool left = true;
            OneMuwu muwu = null;
            // An even key means the left place; otherwise index - 1 is tried for the right place,
            // e.g. 43 maps to the right place of muwu 42. Indices that match neither are ignored.
            if(dicMuwu.ContainsKey(index))
            {
                muwu = dicMuwu[index];
            }
            else if(dicMuwu.ContainsKey(index - 1))
            {
                left = false;
                muwu = dicMuwu[index - 1];
            }
            if (null != muwu)
                muwu.SitDown(player, left);
        }

        public void StandUp(uint index)
        {
            bool left = true;
            OneMuwu muwu = null;
            if (dicMuwu.ContainsKey(index))
            {
                muwu = dicMuwu[index];
            }
            else if (dicMuwu.ContainsKey(index - 1))
            {
                left = false;
                muwu = dicMuwu[index - 1];
            }
            if (null != muwu)
                muwu.StandUp(left);
        }

        public uint GetSitDownIndex(uint index)
        {
            if(dicMuwu.ContainsKey(index))
            {
                // If the left place of this muwu is taken and the right is free, the player is
                // sent to the right index, e.g. 40 becomes 41; any other index comes back
                // unchanged.
                if (null != dicMuwu[index].left && null == dicMuwu[index].right)
                    return index + 1;
            }
            return index;
        }
    }
}
