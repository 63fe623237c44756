/*
 * Holds the static layout and timing values shared by the lane buttons and the falling notes: the
 * button row height, the note travel height, the lane spacing and the depth travel. It also builds
 * a note speed factor from a config table and a client setting.
 */
using System;

namespace Modules.UI
{
    public class GALSAVANDef
    {
        /// <summary>
        /// 按钮栏高 
        /// </summary>
        public static float BtnPosY
        {
            get
            {
                return btnPosY;
            }
            set
            {
                btnPosY = value;
            }
        }
        /// <summary>
        /// yui 长度
        /// </summary>
        public static float NoteHight
        {
            get
            {
                return noteHight;
            }
            set
            {
                noteHight = value;
            }
        }
        private static float btnPosY = -200;
        private static float noteHight = 1000;

        /// <summary>
        /// 按钮间距
        /// </summary>
        public static float BtnDistance = 264;

        /// <summary>
        /// 世界中心movez
        /// </summary>
        public static float NoteMoveZDistance
        {
            get
            {
                return noteMoveZDistance;
            }
            set
            {
                noteMoveZDistance = value;

            }
        }
        private static float noteMoveZDistance = 2000;

        /// <summary>
        /// 从大到小的速度系数
        /// </summary>
        private static float NoteMaxSpeedConf
        {
            get
            {
                // A negative value means the config has not been read yet. Once read, the first
                // row's value is cached; if that value is itself negative, it is read again on
                // every call.
                if (noteMaxSpeedConf < 0)
                {
                    noteMaxSpeedConf = Config_t_settlement_coefficient.Singleton.Array[0].f_GalsavanSpeed;
                }
                return noteMaxSpeedConf;
            }
        }

        private static float noteMaxSpeedConf = -1;

        /// <summary>
        /// 获得当前倍速
        /// </summary>
        public static float GetNoteSpeedValue
        {
            get
            {
                float f = NoteMaxSpeedConf;
                float per = JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.GALSAVANBtnSpeed;
                // Worked example: a config value of 2000 and a setting of 0.25 give (1 - 0.25) *
                // 2000 / 1000 = 1.5. A setting of 1 gives 0.
                return (1 - per) * f / 1000;
            }
        }

    }
}
