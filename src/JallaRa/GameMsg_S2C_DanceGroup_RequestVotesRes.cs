/*
 * Reply decoded as an open time, a voting role ID and a ushort-counted list of VoteInfo entries;
 * each VoteInfo reads one entry's role ID, vote count and voted time from the shared buffer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace JallaRa
{
    public class VoteInfo
    {
        public uint nRoleId;
        public UInt16 nVotes;
        public uint nVotedTime;

        /// <summary>
        /// Reads role ID, vote count and voted time in that order; the count is a ushort, so one
        /// entry can hold at most 65535 votes.
        /// </summary>
        public void DoDecode(NetReadBuffer DataIn)
        {
            nRoleId = DataIn.GetUInt();
            nVotes = DataIn.GetUShort();
            nVotedTime = DataIn.GetUInt();
        }
    }
    public class GameMsg_S2C_DanceGroup_RequestVotesRes : GameMsgBase
    {
        public UInt32 m_nOpenTime;
        public UInt32 m_nVotingRoleId;
        public List<VoteInfo> voteList = new List<VoteInfo>();

        public GameMsg_S2C_DanceGroup_RequestVotesRes() : base(GameMsgType.MSG_S2C_DanceGroup_RequestVotesRes)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            m_nOpenTime = DataIn.GetUInt();
            m_nVotingRoleId = DataIn.GetUInt();
            // The entry count is read as a ushort, so a zero count leaves voteList empty and
            // nothing further is read.
            UInt16 len = DataIn.GetUShort();
            for (int i = 0; i < len; ++i)
            {
                VoteInfo vote = new VoteInfo();
                vote.DoDecode(DataIn);
                voteList.Add(vote);
            }
            return true;
        }
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_DanceGroup_RequestVotesRes();
        }
    }
}
