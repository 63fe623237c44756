/*
 * Tracks one skill's cooldown: Use sets cooling and starts a 1f timer through TimerManager, whose
 * callback clears cooling and then notifies the Unseal subscriber, if any.
 */
using System;
using ClientData;
using Common;

public class BattleSkill
{
      public Action<BattleSkill> Unseal;
      private Item_t_spirit_skill itemTSpiritSkill;
      private Timer timer;
      public bool cooling { get; set; }
      
      
      public void Use()
      {
            this.cooling = true;
            this.timer = TimerManager.AddTimerReturn(1f,CoolFinish);
      }
      private void CoolFinish()
      {
            this.cooling = false;
            if (this.Unseal != null)
            {
                  this.Unseal(this);
            }
      }
}
