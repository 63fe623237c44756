/*
 * UI overlay for one aquarium fish controller: it shows a hunger marker and a gift button, and
 * turns presses on the fish into either a state change on a short tap or a delete menu when held
 * for a second. Init links controller and overlay both ways and must run before the other methods,
 * which read info and fishCtrl. ShowSelfMess sets up the player's own fish with press, delete and
 * gift handlers; ShowFriendFishMess sets up only the gift button and remembers the family ID for
 * collect requests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Aquarium_FishOpObj : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ObjRoot;
        [SerializeField]
        private GameObject m_BtnDel;
        [SerializeField]
        private GameObject m_Btn_Gif;
        [SerializeField]
        private UISprite m_Sprite_Hanger;

        private Aquarium.AquariumFishCtrl fishCtrl;

        public JallaRa.FishInfo info;


        /// <summary>
        /// Copy of info.m_nHungary; a value below 50 shows the hunger marker.
        /// </summary>
        int hanger;//饥饿值
        List<int> gift = new List<int>();//鱼的奖励
        bool isSelf = true;//是自己的鱼塘
        uint familyID = 0;
        uint selfID = 0;

        //按鱼拖走
        float pressTime = 0;
        bool isStartPress = false;//是否开始按
        bool isTimerAdd = false;//是否启动计时器
        bool isHovered = false;//是否在悬停的显示中

        /// <summary>
        /// Tap: a press sets both flags, and if release comes before 1 second, the next frame stops
        /// the timer, resets it and calls ChangeNextState. Hold: at 1 second while pressed, the
        /// delete button shows and movement stops. Because isHovered blocks the tap branch,
        /// releasing afterward does nothing until 5 seconds.
        /// </summary>
        void Update()
        {
            if (isTimerAdd)
            {
                pressTime += Time.deltaTime;
            }
            if (isStartPress)
            {
                if (pressTime >= 1 && !isHovered)
                {
                    OnPressFish(true);
                    isHovered = true;
                }
            }
            else
            {
                if (pressTime < 1 && !isHovered && isTimerAdd)
                {
                    //更改当前鱼的状态
                    isTimerAdd = false;
                    pressTime = 0;
                    fishCtrl.ChangeNextState();
                }
            }
            if (isHovered)
            {
                //悬停的显示中计时
                if (pressTime >= 5)
                {
                    //停止计数
                    isTimerAdd = false;
                    pressTime = 0;
                    //停止动作
                    isHovered = false;
                    //删除与打赏按钮
                    m_BtnDel.SetActive(false);
                    fishCtrl.StopMove(false);
                }
            }
        }
        //初始化鱼的信息
        public void Init(Aquarium.AquariumFishCtrl _fishCtrl)
        {
            // The back-reference lets the controller reach this overlay; info is then read from
            // the controller's fishInfo.
            fishCtrl = _fishCtrl;
            fishCtrl.UICtrl = this;
            info = fishCtrl.fishInfo;
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        //显示自己信息
        public void ShowSelfMess()
        {
            m_BtnDel.SetActive(false);
            // Only the player's own fish get the press handler, so tap and hold actions are
            // limited to the player's aquarium.
            UIEventListener.Get(m_ObjRoot).onPress = OnPressStart;
            UIEventListener.Get(m_BtnDel).onClick = OnClickDel;
            UIEventListener.Get(m_Btn_Gif).onClick = OnClickGif;
            isSelf = true;
            UpdateFishHangerInfo();
            UpdateFishGiftInfo();
        }

        /// <summary>
        /// The family ID is later sent with collect requests, and selfID is the key for this
        /// player's last collect time in the fish's collect map.
        /// </summary>
        public void ShowFriendFishMess(uint _id)
        {
            m_BtnDel.SetActive(false);
            UIEventListener.Get(m_Btn_Gif).onClick = OnClickGif;
            isSelf = false;
            familyID = _id;
            selfID = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID;
        }

        public void UpdateFishHangerInfo()
        {
            // Unity's bool conversion is false once the object is destroyed, so calls after
            // DestroySelf do nothing.
            if (!gameObject)
            {
                return;
            }
            hanger = info.m_nHungary;
            if (hanger < 50)
            {
                m_Sprite_Hanger.gameObject.SetActive(true);
            }
            else
            {
                m_Sprite_Hanger.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Own fish show the gift button whenever the drop list is non-empty. A friend's fish hides
        /// it if the fish ID is in localCollectData; otherwise, with drops, it shows when this
        /// player has no collect entry or last collected on an earlier date. Collecting at 23:00
        /// and checking at 00:10 the next day shows it.
        /// </summary>
        public void UpdateFishGiftInfo()
        {
            if (!gameObject)
            {
                return;
            }
            gift = info.m_listDrop;
            if (isSelf)
            {
                if (gift != null && gift.Count > 0)
                {
                    m_Btn_Gif.SetActive(true);
                }
                else
                {
                    m_Btn_Gif.SetActive(false);
                }
            }
            else
            {
                if (familyID == 0)
                {
                    // A zero family ID is only logged; the checks below still run.
                    Debug.Log("ErrorID");
                }
                //判断当前鱼是否已领取
                if (CSingleton<ClientData.ClientFish>.Singleton.localCollectData.Contains(info.m_nFishID))
                {
                    m_Btn_Gif.SetActive(false);
                    return;
                }

                if (gift != null && gift.Count > 0)
                {
                    var localCollect = info.m_mapCollect;
                    if (localCollect.ContainsKey(selfID))
                    {
                        uint tmeS = 0;
                        if (localCollect.TryGetValue(selfID, out tmeS))
                        {
                            //超过一天就显示可领
                            DateTime getTime = Common.CommonFunc.ConvertIntDateTime(tmeS);
                            // Compares whole calendar dates, so any later day shows the button,
                            // including across month and year boundaries.
                            if (CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime.Date > getTime.Date)
                            {
                                m_Btn_Gif.SetActive(true);
                            }
                            else
                            {
                                m_Btn_Gif.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        m_Btn_Gif.SetActive(true);
                    }
                }
                else
                {
                    m_Btn_Gif.SetActive(false);
                }
            }
        }

        public void SetPos(Vector3 pos)
        {
            transform.localPosition = pos;
        }

        /// <summary>
        /// A press sets both flags, while a release clears only isStartPress, leaving Update to
        /// decide between tap and hold from the running timer.
        /// </summary>
        void OnPressStart(GameObject go, bool state)
        {
            if (state)
            {
                isStartPress = true;
                isTimerAdd = true;
            }
            else
            {
                isStartPress = false;
            }
        }

        void OnPressFish(bool state)
        {
            if (state)
            {
                m_BtnDel.SetActive(true);
                fishCtrl.StopMove(true);
            }
        }

        /// <summary>
        /// Opens a confirm box and passes SendDelFish as its callback.
        /// </summary>
        void OnClickDel(GameObject go)
        {
            //发送给服务器消息 删除自己指定的鱼
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("删除后将消失，是否继续?"), SendDelFish);
        }

        void SendDelFish()
        {
            var gameMsg = new JallaRa.GameMsg_C2S_DeleteAquarium();
            // The delete message takes a list; here it holds only this fish's ID.
            gameMsg.m_nFishIDs = new List<long>() { info.m_nFishID };
            CSingleton<ClientData.ClientFish>.Singleton.SendDelFish(gameMsg);
        }

        /// <summary>
        /// A local named info shadows the field, hence this.info. Own fish send a reward request
        /// and a friend's fish a collect request with the family ID. The button is hidden right
        /// away, before any result arrives.
        /// </summary>
        void OnClickGif(GameObject go)
        {
            //奖励点击
            if (isSelf)
            {
                JallaRa.GameMsg_C2S_Reward info = new JallaRa.GameMsg_C2S_Reward();
                info.m_nFishID = this.info.m_nFishID;
                CSingleton<ClientData.ClientFish>.Singleton.SendFishReward(info);
            }
            else
            {
                var info = new JallaRa.GameMsg_C2S_Collect();
                info.m_nFishID = this.info.m_nFishID;
                info.m_nFamilyID = familyID;
                CSingleton<ClientData.ClientFish>.Singleton.SendFishCollect(info);
            }
            //隐藏领取按钮
            m_Btn_Gif.SetActive(false);
        }

        public void DestroySelf()
        {
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Adds the byte to hunger and caps it at 100, so 90 plus 20 gives 100, then refreshes the
        /// marker.
        /// </summary>
        public void EatFoodRes(byte hanger)
        {
            info.m_nHungary += hanger;
            if (info.m_nHungary > 100)
            {
                info.m_nHungary = 100;
            }
            UpdateFishHangerInfo();
        }
    }
}
