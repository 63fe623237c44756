/*
 * Sends marry tree watering and wedding ring requests through the shared Net property and keeps
 * their reply handlers in CoupleMsgProcesser slots via Processer. Each request stores its handler
 * before calling SendMessage, and each slot holds one handler that the next call replaces. The
 * three Regist methods only store listeners for star changes, ring sync and the partner's equip
 * effect.
 */
using System;

namespace JallaRa
{
    public partial class CClientCore
    {
        public void SendMsgWatering(GameMsg_C2S_WaterMarryTree msg, Action<GameMsg_S2C_WaterMarryTreeRes> onReturn)
        {
            Processer.OnWaterMarryTreeRes = onReturn;
            Net.SendMessage(msg);
        }

        //请求佩戴婚戒
        public void SendMsgRingEquip(GameMsg_C2S_Ring_Equip msg, Action<GameMsg_S2C_Ring_EquipRes> onReturn)
        {
            Processer.OnRingEquipRes = onReturn;
            Net.SendMessage(msg);
        }

        //设置佩戴婚戒特效
        public void SendMsgRingEquipEffect(GameMsg_C2S_Ring_EquipEffect msg, Action<GameMsg_S2C_Ring_EquipEffectRes> onReturn)
        {
            Processer.OnRingEquipEffectRes = onReturn;
            Net.SendMessage(msg);
        }

        //婚戒升级
        public void SendMsgRingLevelUp(GameMsg_C2S_Ring_LevelUp msg, Action<GameMsg_S2C_Ring_LevelUpRes> onReturn)
        {
            Processer.OnRingLevelUpRes = onReturn;
            Net.SendMessage(msg);
        }

        //婚戒保级
        public void SendMsgRingKeepLevel(GameMsg_C2S_Ring_KeepLevel msg, Action<GameMsg_S2C_Ring_KeepLevelRes> onReturn)
        {
            Processer.OnRingKeepLevelRes = onReturn;
            Net.SendMessage(msg);
        }

        //婚戒星级变更通知
        public void RegistRingNotifyStarChange(Action<GameMsg_S2C_Ring_NotifyStarChange> onReturn)
        {
            // Registers a listener only and sends nothing; a new registration replaces the
            // OnRingNotifyStarChange handler.
            Processer.OnRingNotifyStarChange = onReturn;
        }

        //婚戒信息同步
        public void RegistRingSyncInfo(Action<GameMsg_S2C_Ring_SyncInfo> onReturn)
        {
            Processer.OnRegistRingSyncInfo = onReturn;
        }

        //通知对方婚戒佩戴特效时间
        public void RegistRingNotifyEquipEffect(Action<GameMsg_S2C_Ring_NotifyEquipEffect> onReturn)
        {
            Processer.OnRingNotifyEquipEffect = onReturn;
        }
    }
}
