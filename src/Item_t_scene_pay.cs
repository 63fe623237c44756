/*
 * One serialized scene pay row. TicketList and InviteTicketList parse the ticket strings with
 * GameHelper.ParseRewards on first read and cache the result, and a null result is parsed again on
 * the next read. Developing is true when f_Switch is 0.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Item_t_scene_pay
{
	[NonSerialized]
	private List<GameHelper.RewardItem> ticketList = null;
	public List<GameHelper.RewardItem> TicketList
	{
		get
		{
            if (null == ticketList)
            {
				ticketList = GameHelper.ParseRewards(f_AdmissionTickets);
            }
			return ticketList;
		}
	}

	[NonSerialized]
	private List<GameHelper.RewardItem> inviteTicketList = null;
	public List<GameHelper.RewardItem> InviteTicketList
	{
		get
        {
            if (null == inviteTicketList)
            {
                inviteTicketList = GameHelper.ParseRewards(f_InvitationTickets);
            }
            return inviteTicketList;
		}
	}

	[NonSerialized]
	private bool developing = false;
	public bool Developing { get { return f_Switch == 0; } }

	public uint f_SceneID;
	public string f_SceneName_old;
	/// <summary>
	/// Localized from the key in f_SceneName_old on each read.
	/// </summary>
	public string f_SceneName { get { return Localization.Get(f_SceneName_old); } }
	public ushort f_PayType;
	public string f_AdmissionTickets;
	public string f_InvitationTickets;
	public ushort f_Switch;

    public uint SceneID {  get { return f_SceneID; } }
}
