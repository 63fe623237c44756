/*
 * Controls one treasure box in the open window. Show gives it an index and the owning window, and
 * a click sends an extract request with that index. Each box listens for the extract result and
 * turns off its collider when it arrives. The box whose index matches broadcasts its magnification
 * and turns the mask on. It shakes at once, opens with its value and effect at 1.5 seconds, and
 * lifts the mask at 3 seconds. The other boxes shake at 1.5 seconds and open at 3 seconds to show
 * their own values. ReSetBoxState closes the box again.
 */
using ClientData;
using Common.Messenger;
using System;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_SongZi_Treasure_Button : MonoBehaviour
    {
        public interface IHandler
        {
            void OnClickBox(UI_SongZi_Treasure_Button w);
        }
        [SerializeField]
        GameObject m_Box;
        [SerializeField]
        UILabel m_DoubleLbl;
        [SerializeField]
        ActionRunner actionRunner;
        /// <summary>
        /// Slot index from Show; the request sends it and the response is matched against it.
        /// </summary>
        byte m_Index;
        Common.EffectAssetItem m_BoxAsset;
        GameObject m_BoxEffect;
        /// <summary>
        /// Magnification in hundredths, shown when the box opens.
        /// </summary>
        uint curTimes;
        /// <summary>
        /// Key count from the last response, passed along in the mask messages.
        /// </summary>
        byte keyCount;
        UI_SongZi_OpenTreasure SongZiOpenWnd;

        void Awake()
        {
            UIEventListener.Get(m_Box).onClick = OnClickBox;
        }

        void Start()
        {
            // Subscribed in Start and removed in OnDestroy, so each live box reacts to every
            // extract result.
            Messenger<GameMsg_S2C_ExtractMagnificationRes>.AddListener("Str_ExtractMagnificationRes", Reset);
        }

        void OnDestroy()
        {
            GameHelper.UnLoadEffect(m_BoxAsset, m_BoxEffect);
            Messenger<GameMsg_S2C_ExtractMagnificationRes>.RemoveListener("Str_ExtractMagnificationRes", Reset);
        }

        void OnClickBox(GameObject go)
        {
            CSingleton<ClientActivity>.Singleton.SendMsgExtractMagnification(m_Index);
            // Hides retry while the request is in progress; the mask message brings it back.
            SongZiOpenWnd.m_Btn_Again.SetActive(false);
        }

        public void Show(int index, UI_SongZi_OpenTreasure wnd)
        {
            SongZiOpenWnd = wnd;
            m_Index = (byte)index;
            m_Box.GetComponent<UISprite>().spriteName = "box1_close";
        }

        void ShowEffect()
        {
            // The first call loads the effect asynchronously and keeps it through the callback;
            // later calls only show the kept object again.
            if (m_BoxAsset == null)
            {
                GameHelper.LoadEffect(Common.EffectAssetHelp.Subfolder_UI, "uifx_songzibaoxiang_001", m_Box.transform, true, new Vector3(0, 0, 0), (assest, obj) =>
                {
                    m_BoxAsset = assest;
                    m_BoxEffect = obj;
                });

            }
            else
            {
                if (m_BoxEffect != null)
                {
                    m_BoxEffect.SetActive(true);
                }
            }
        }
        void ShowAnim()
        {
            actionRunner.Run();
        }
        void HideAnim()
        {
            actionRunner.Stop();
            m_Box.transform.localRotation = Quaternion.identity;
            m_Box.GetComponent<UISprite>().spriteName = "box1_open";
            // For example, 275 shows as 2.75.
            double times = System.Math.Round(curTimes / 100.0, 2);
            m_DoubleLbl.text = times.ToString();
            m_DoubleLbl.cachedGameObject.SetActive(true);

        }

        void HideMask()
        {
            // Turning the mask off also makes the open window show its retry button.
            Common.Messenger.Messenger<bool, byte>.Broadcast("Str_ShowSongZiTreasureMask", false, keyCount);
        }

        public void ReSetBoxState()
        {
            m_Box.transform.localRotation = Quaternion.identity;
            m_Box.GetComponent<UISprite>().spriteName = "box1_close";
            m_DoubleLbl.cachedGameObject.SetActive(false);
            // Turns back on the collider that Reset turned off.
            m_Box.GetComponent<BoxCollider>().enabled = true;
            if (m_BoxEffect != null)
            {
                m_BoxEffect.SetActive(false);
            }
        }
        public void Reset(GameMsg_S2C_ExtractMagnificationRes res)
        {
            keyCount = res.m_nKeyCount;
            // Every box turns its collider off, so no box can be clicked until ReSetBoxState.
            m_Box.GetComponent<BoxCollider>().enabled = false;
            if (res.m_Index == m_Index)
            {
                // Uses this box's own index in the result list, so the list needs an entry for
                // each box index.
                Common.Messenger.Messenger<uint, byte>.Broadcast("Str_ShowSongZiTreasureStrMagnification", res.m_listStrMagnification[m_Index], res.m_nKeyCount);
                curTimes = res.m_listStrMagnification[m_Index];
                Common.Messenger.Messenger<bool, byte>.Broadcast("Str_ShowSongZiTreasureMask", true, keyCount);
                // Timeline for the chosen box: shake at 0, open at 1.5, effect at 1.5 and mask off
                // at 3 seconds; Invoke finds each method by name.
                Invoke("ShowAnim", 0);
                Invoke("HideAnim", 1.5f);
                Invoke("ShowEffect", 1.5f);
                Invoke("HideMask", 3);
            }
            else
            {
                // The other boxes open later with their own values and never touch the mask.
                curTimes = res.m_listStrMagnification[m_Index];
                Invoke("ShowAnim", 1.5f);
                Invoke("HideAnim", 3);
            }
        }

	}
}
