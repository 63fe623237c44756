/*
 * Drives one reward box on an activity progress track. Show stores the box's config, the owning
 * MasterTaskCtrl and whether the box was claimed, and sets canGet when value reaches
 * f_ActiveValue. Both buttons share one handler. An unclaimed, reachable box sends a claim to the
 * controller; every other click previews the sex-specific reward at the button's position.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_MasterTaskBoxCtrl : MonoBehaviour
    {
        [SerializeField]
        GameObject btnOpen;
        [SerializeField]
        GameObject btnClose;
        [SerializeField]
        UILabel labelValue;
        [SerializeField]
        GameObject highlight;
        [SerializeField]
        GameObject effect;
        [SerializeField]
        GameObject recived;

        MasterTaskCtrl baseTaskCtrl = null;
        Item_t_master_active configActive = null;
        bool isGet = false;
        bool canGet = false;

        private void Awake()
        {
            UIEventListener.Get(btnOpen).onClick = OnClickOpen;
            UIEventListener.Get(btnClose).onClick = OnClickOpen;
        }

        void OnClickOpen(GameObject go)
        {
            if(!isGet && canGet)
            {
                // The claim key is the box's activity value narrowed to ushort.
                baseTaskCtrl.SendGetReward((ushort)configActive.f_ActiveValue);
                return;
            }
            var sex = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex;
            UI_RewardPreviewWnd.CreateUI(new RewardPreviewParam {
                type = ERewardPreviewType.Reward,
                pos = go.transform.position,
                reward = sex == ClientData.Sex_Type.Boy ? configActive.f_RewardMale : configActive.f_RewardFemale,
                activityBgPink = true
            });
        }

        public void Show(Item_t_master_active active,MasterTaskCtrl masterTask,uint value,bool isGet)
        {
            this.configActive = active;
            this.baseTaskCtrl = masterTask;
            this.isGet = isGet;
            this.labelValue.text = active.f_ActiveValue.ToString();
            btnOpen.SetActive(!isGet);
            recived.SetActive(isGet);
            // Example: value 80 against f_ActiveValue 60 sets canGet, turning on the highlight
            // and, while unclaimed, the optional effect.
            canGet = value >= active.f_ActiveValue;
            highlight.SetActive(canGet);
            if(effect!=null)
            {
                effect.SetActive(!isGet && canGet);
            }
        }
    }
}
