/*
 * Slot cell of a member roster that shows either an empty slot or a filled one, with add and
 * unlock buttons only for the leader. Its Show hides the base Show, stores isLeader for the click
 * handlers, then fills the header. It must be called before clicks, since both handlers check
 * isLeader.
 */
using ClientData; using GameHelper = JallaRa.GameHelper;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
  public class UI_Cell_Master_MemberSimple :UI_Cell_Master_MemberBase
  {

    [SerializeField] private GameObject btnLock;
    [SerializeField] private GameObject btnAdd;
    [SerializeField] private GameObject infoObj;
    [SerializeField] private GameObject addLockObj;

    private bool isLeader;

    private void Awake()
    { 
      UIEventListener.Get(btnAdd).onClick = OnClickAdd;
      UIEventListener.Get(btnLock).onClick = OnClickLock;
    }

    new public void Show(uint roleId, Sex_Type sex, uint headFrame, uint level, bool isAdd ,bool isLeader)
    {
      this.isLeader = isLeader;
      base.Show(roleId, sex, headFrame, level);

      // Role ID 0 marks an empty slot: add appears for the leader on an empty slot when isAdd is
      // true, and lock appears for the leader whenever isAdd is false.
      bool hasRole = roleId != 0;
      infoObj.SetActive(hasRole);
      btnAdd.SetActive((isLeader && !hasRole) && isAdd);
      btnLock.SetActive(isLeader && !isAdd);
    }

    private void OnClickAdd(GameObject go)
    { 
      if(isLeader)
      { 
        UI_Master_InviteWnd.Create(true);
      }
      
    }

    /// <summary>
    /// Confirms the gem unlock cost from the first master constant row, then checks the gem balance
    /// or offers a purchase before asking for a higher member limit.
    /// </summary>
    private void OnClickLock(GameObject go)
    { 
      if (isLeader)
      {
        uint unlockCost = Config_t_master_constant.Singleton.Array[0].f_MasterUnlockCost;
        string content = string.Format(Localization.Get("解锁弟子位需要花费{0}####"), unlockCost);
        GameHelper.ShowMsgBoxNewWithCurrency(string.Format(content, unlockCost), 1,()=> {
          if (CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(MallCurrencyType.MallCurrencyType_Gem, unlockCost))
          {
            CSingleton<ClientMaster>.Singleton.SendMasterAddMemeberLimit();
          }
        }, null);
      }
      
    }
  }
}
