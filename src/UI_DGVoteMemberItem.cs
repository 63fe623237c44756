/*
 * Shows one dance group member in a vote list and lets the player cast the single group vote for
 * that member. InitItem fills the labels and sets the vote button from the group's current vote
 * id. A click asks for confirmation and then sends the vote. Each row listens for the vote
 * response, which triggers DanceGroupRequestVote(true).
 */
using UnityEngine;
using Common.Messenger;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_DGVoteMemberItem : MonoBehaviour
{
    [SerializeField]
    UILabel Name;
    [SerializeField]
    UILabel Level;
    [SerializeField]
    UILabel Contribute;
    [SerializeField]
    UILabel Count;
    [SerializeField]
    GameObject Vote;
    [SerializeField]
    UILabel voteText;
    UISprite btnBg;
    BoxCollider btnCollider;

    uint openTime;
    uint voteId;

    DanceGroupMember self;

    public void InitItem(DanceGroupMember data,uint openTime, uint voteId)
    {
        this.openTime = openTime;
        this.voteId = voteId;
        this.self = data;

        Name.text = data.m_strName;
        Level.text = data.m_nLev.ToString();
        Contribute.text = data.m_nTotalBuild.ToString();
        Count.text = data.nVotes.ToString();

        //投票按钮的逻辑
        UIEventListener.Get(Vote).onClick = OnVoteClick;
        btnBg = Vote.GetComponent<UISprite>();
        btnCollider = Vote.GetComponent<BoxCollider>();
        // voteId is the role id already voted for, with 0 meaning none. 0 shows an active yellow
        // button. This member's id shows a grey button with its collider disabled. Any other id
        // hides the button.
        if (voteId == 0)//目前没人投票
        {
            Vote.gameObject.SetActive(true);
            btnBg.spriteName = "election/btn_yellow";
            btnCollider.enabled = true;
            voteText.text = Localization.Get("投票");
        }
        else if(voteId == self.m_nRoleID)//投给了该成员
        {
            btnBg.spriteName = "election/btn_grey";
            btnCollider.enabled = false;
            voteText.text = Localization.Get("已投票");
            voteText.color = Color.white;
        }
        else//已投给其他成员
        {
            Vote.gameObject.SetActive(false);            
        }
    }

 
    void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so every live row handles the response,
        // and one response calls DanceGroupRequestVote(true) once per row.
        Messenger<GameMsg_S2C_DanceGroup_VoteRes>.AddListener("SendMsgDanceGroupVoteRes", okClickCallBack);
    }

    //投票点击
    void OnVoteClick(GameObject go)
    {
        UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("每个舞团，每人只能投票一次，是否继续？"), okClick);
    }

    void okClick()
    {
        GameMsg_C2S_DanceGroup_Vote msg = new GameMsg_C2S_DanceGroup_Vote();
        // The vote names this row's member by role id.
        msg.m_nRoleId = self.m_nRoleID;
        CSingleton<ClientDanceRegiment>.Singleton.SendMsgVote(msg);
    }

    void okClickCallBack(GameMsg_S2C_DanceGroup_VoteRes res)
    {
        CSingleton<ClientDanceRegiment>.Singleton.DanceGroupRequestVote(true);
    }


    private void OnDestroy()
    {
        Messenger<GameMsg_S2C_DanceGroup_VoteRes>.RemoveListener("SendMsgDanceGroupVoteRes", okClickCallBack);

    }
}
