/*
 * Pauses the BGM and, at construction, preloads the effect sound for every SoundType value from
 * the sound-list config, recording each name. PreLoad adds further names. Play looks up a type's
 * config entry and plays it on its configured channel. Dispose deletes every recorded sound and
 * resumes the BGM, so it pairs with the constructor.
 */
using System;
using System.Collections.Generic;
using Common;
using NewPlayer;
using UnityEngine;

namespace SpriteBattle
{
    /// <summary>
    /// 战斗声音控制类；
    /// </summary>
    public class BattleSound
    {
        #region AssetName
        /// <summary>
        /// Values are config keys passed to GetBattleSound: 1–12 for battle events and 1001–1005
        /// for scenes.
        /// </summary>
        public enum SoundType : uint
        {
            BattleStart = 1,
            NormalAtk = 2,
            Hurt = 3,
            BoosAtkWarning = 4,
            CatchStar001 = 5,
            CatchStar002 = 6,
            CatchStar003 = 7,
            CatchStar004 = 8,
            CatchStar005 = 9,
            CatchStar006 = 10,
            BattleWin = 11,
            BattleFail = 12,

            //场景
            Sea = 1001,
            FantasyForest = 1002,
            Lava = 1003,
            Island = 1004,
            LifeForest= 1005,
        }
        #endregion

        private List<string> soundLists = new List<string>();

        //音频需要额外加载时达不到秒播效果，此处调取AudioManager的预载入接口；
        public BattleSound()
        {
            AudioManager.PauseBGM();
            foreach (var item in Enum.GetValues(typeof(SoundType)))
            {
                var soundItem = Config_t_soundlist.Singleton.GetBattleSound((uint)item);
                var channel = AudioManager.GetSubFolderByType((eAudioChannel)soundItem.f_SoundType);
                // Every sound is preloaded from the effect subfolder, whatever its configured
                // type.
                AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, soundItem.f_Sound);
                soundLists.Add(soundItem.f_Sound);
            }

        }

        public void PreLoad(string audioName)
        {
            AudioManager.PreLoadAudio(AudioAssetHelp.SubFolder_Effect, audioName);
            soundLists.Add(audioName);
        }

        public void Play(SoundType type)
        {
            var soundItem = Config_t_soundlist.Singleton.GetBattleSound((uint)type);
            AudioManager.PlayAudio(soundItem.f_Sound, (eAudioChannel)soundItem.f_SoundType);
        }

        public void Dispose()
        {
            foreach(var item in soundLists)
            {
                // Deletes names added through PreLoad as well as those preloaded in the
                // constructor.
                AudioManager.DeleteAudio(item);
            }
            AudioManager.RePlayBGM();
        }
    }
}
