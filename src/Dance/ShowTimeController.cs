/*
 * Shows the show-time effects during a dance. Init listens for begin, end and couple love-level
 * messages and loads a light effect and a UI effect, plus a heart effect and three love-level
 * effects for couple dances. OnLoadFinish counts completions and, once the expected number
 * arrives, spawns the light and UI objects hidden under the given root and reports through the
 * callback. Begin messages show the effects, moving the UI object into the dance window and
 * creating per-couple hearts on first use, and end messages hide them again. Destroy releases the
 * spawned objects and loaded effects and removes the listeners Init added.
 */
using Common;
using Common.Messenger;
using UnityEngine;
using Modules.UI;

namespace Dance
{
    public class ShowTimeController
    {
        /// <summary>
        /// Scene parent for spawned effects; the UI object returns here when show time ends.
        /// </summary>
        private Transform root;
        private EffectAssetItem lightEff;
        private GameObject lightObj;
        private EffectAssetItem uiEff;
        private GameObject uiObj;

        private EffectAssetItem loveEff;
        /// <summary>
        /// Love-level effects indexed by level minus one; hearts spawned from them are kept per
        /// team in blueLoveObj and redLoveObj.
        /// </summary>
        private EffectAssetItem[] loveLvlEff;
        private GameObject[] loveObjs;
        private GameObject blueLoveObj;
        private GameObject redLoveObj;

        private System.Action loadFinishCallback;
        /// <summary>
        /// Completed loads so far against loads issued by Init; needLoadCount must equal the number
        /// of Load calls or OnLoadFinish never spawns anything.
        /// </summary>
        private ushort loadCount;
        private ushort needLoadCount;
        public void Init(Transform parent, System.Action callback)
        {
            this.root = parent;
            this.loadFinishCallback = callback;

            // OnBeginShowTime and OnEndShowTime use lightObj and uiObj, which exist only after
            // loading completes.
            Messenger.AddListener("DanceBeginShowTime", this.OnBeginShowTime);
            Messenger.AddListener("DanceEndShowTime", this.OnEndShowTime);
            Messenger<JallaRa.ERoomTeamColor, int>.AddListener("ChangeCoupleLoveLevel", this.OnChangeCoupleLoveLevel);

            this.loadCount = 0;
            // Idol playoff uses its own light effect and the standard show-time UI, for two loads.
            if (AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.IdolPlayoff)
            {
                this.needLoadCount = 2;
                this.lightEff = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "idodance_showtimefx");
                this.uiEff = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_showtime");
            }
            else
            {
                if (AppInterface.DanceModule.DanceLogic.IsCoupleDance)
                {
                    // Six loads: the heart, the three love levels, and the light and UI effects
                    // loaded below.
                    this.needLoadCount = 6;
                    this.lightEff = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "ShowTime_Light");
                    this.loveEff = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "QLFX_Light_Showtime");
                    this.loveEff.Load(this.OnLoadFinish);

                    this.loveLvlEff = new EffectAssetItem[3];
                    this.loveLvlEff[0] = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "QLFX_Xin01");
                    this.loveLvlEff[1] = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "QLFX_Xin02");
                    this.loveLvlEff[2] = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "QLFX_Xin03");
                    this.loveLvlEff[0].Load(this.OnLoadFinish);
                    this.loveLvlEff[1].Load(this.OnLoadFinish);
                    this.loveLvlEff[2].Load(this.OnLoadFinish);

                    this.uiEff = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_sweettime");
                }
                else
                {
                    this.needLoadCount = 2;
                    this.lightEff = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "ShowTime_Light");
                    this.uiEff = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Dance, "UIFX_showtime");
                }
            }
            // Light and UI load in every mode, so each needLoadCount includes them.
            this.lightEff.Load(this.OnLoadFinish);
            this.uiEff.Load(this.OnLoadFinish);
        }

        /// <summary>
        /// Listeners are removed with the same names and handlers used in Init, so the messenger no
        /// longer calls into this instance.
        /// </summary>
        public void Destroy()
        {
            this.root = null;
            GameObject.Destroy(this.lightObj);
            this.lightEff.Destroy();
            GameObject.Destroy(this.uiObj);
            this.uiEff.Destroy();

            if (this.loveObjs != null)
            {
                for (int i = 0; i < this.loveObjs.Length; i++)
                {
                    if (this.loveObjs[i] != null)
                    {
                        GameObject.Destroy(this.loveObjs[i]);
                    }
                }
                this.loveObjs = null;
            }
            if (this.loveEff != null)
            {
                this.loveEff.Destroy();
                this.loveEff = null;
            }

            if (this.blueLoveObj != null)
            {
                GameObject.Destroy(this.blueLoveObj);
                this.blueLoveObj = null;
            }
            if (this.redLoveObj != null)
            {
                GameObject.Destroy(this.redLoveObj);
                this.redLoveObj = null;
            }
            if (this.loveLvlEff != null)
            {
                for (int i = 0; i < this.loveLvlEff.Length; i++)
                {
                    this.loveLvlEff[i].Destroy();
                }
                this.loveLvlEff = null;
            }
            Messenger.RemoveListener("DanceBeginShowTime", this.OnBeginShowTime);
            Messenger.RemoveListener("DanceEndShowTime", this.OnEndShowTime);
            Messenger<JallaRa.ERoomTeamColor, int>.RemoveListener("ChangeCoupleLoveLevel", this.OnChangeCoupleLoveLevel);
        }

        /// <summary>
        /// Both objects start inactive under root and wait for OnBeginShowTime.
        /// </summary>
        private void OnLoadFinish()
        {
            loadCount++;
            if (loadCount == needLoadCount)
            {
                this.lightObj = GameObject.Instantiate(lightEff.Prefab) as GameObject;
                this.lightObj.transform.parent = root;
                this.lightObj.transform.localPosition = Vector3.zero;
                this.lightObj.transform.localRotation = Quaternion.identity;
                this.lightObj.transform.localScale = Vector3.one;
                this.lightObj.SetActive(false);

                this.uiObj = GameObject.Instantiate(uiEff.Prefab) as GameObject;
                this.uiObj.transform.parent = root;
                this.uiObj.transform.localPosition = Vector3.zero;
                this.uiObj.transform.localRotation = Quaternion.identity;
                if (AppInterface.DanceModule.DanceLogic.IsCoupleDance)
                {
                    this.uiObj.transform.localScale = Vector3.one;
                }
                this.uiObj.SetActive(false);

                if (this.loadFinishCallback != null) { this.loadFinishCallback(); }
            }
        }
        /// <summary>
        /// Moves the UI effect into the dance window and gives it that window's layer if it
        /// differs.
        /// </summary>
        private void OnBeginShowTime()
        {
            var wnd = UIManager.GetUIWnd(UIFlag.ui_dance) as Modules.UI.UI_Dance;
            // 因UIRoot缩放不为1导致  transform.Find报错  应该使用其已缓存的Transform属性
            if (wnd == null)
            {
                Debug.LogError("ShowTimeCtrl not find UI_Dance!");
            }
            this.uiObj.transform.parent = wnd.CachedTransform;
            this.uiObj.transform.localPosition = Vector3.zero;
            this.uiObj.transform.localRotation = Quaternion.identity;
            if (!uiObj.layer.Equals(wnd.CachedGameObject.layer))
            {
                CommonFunc.SetLayer(uiObj, wnd.CachedGameObject.layer);
            }
            // Switching each object off and then on re-enables it even when it is already active,
            // so its enable runs again on every show time.
            this.uiObj.SetActive(false);
            this.uiObj.SetActive(true);

            this.lightObj.SetActive(false);
            this.lightObj.SetActive(true);

            if (AppInterface.DanceModule.DanceLogic.IsCoupleDance)
            {
                // Hearts are created once, at the dancers' positions on the first show time, and
                // reused after that.
                if (this.loveObjs == null)
                {
                    var dancers = AppInterface.DanceModule.DanceLogic.DancersCtrl;
                    // One heart per couple, e.g. 5 dancers gives 3 slots. A slot with no partner
                    // stays null, and the SetActive loop below skips it.
                    this.loveObjs = new GameObject[(dancers.Count + 1) / 2];
                    for (int i = 0; i < this.loveObjs.Length; i++)
                    {
                        // Pairs are dancers 2i and 2i+1, and each heart sits at the midpoint
                        // between the two.
                        if (i * 2 + 1 < dancers.Count)
                        {
                            var loveObj = GameObject.Instantiate(this.loveEff.Prefab) as GameObject;
                            loveObj.transform.parent = this.root;
                            loveObj.transform.position = Vector3.Lerp(dancers[i * 2].ModelTrans.position,
                                dancers[i * 2 + 1].ModelTrans.position, 0.5f);
                            loveObj.transform.localRotation = Quaternion.identity;
                            loveObj.transform.localScale = Vector3.one;
                            this.loveObjs[i] = loveObj;
                        }
                    }
                }
                for (int i = 0; i < this.loveObjs.Length; i++)
                {
                    if (this.loveObjs[i] != null)
                    {
                        this.loveObjs[i].SetActive(true);
                    }
                }
            }
            if (AppInterface.DanceModule.DanceLogic.IsCoupleDance)
            {
                AudioManager.PlayAudio("sweettime", eAudioChannel.Sound_UI);
            }
            else
            {
                AudioManager.PlayAudio("showtime", eAudioChannel.Sound_UI);
            }
        }

        /// <summary>
        /// Returns the UI object to root before hiding it, so it is not left under the dance
        /// window.
        /// </summary>
        private void OnEndShowTime()
        {
            this.lightObj.SetActive(false);
            this.uiObj.transform.parent = this.root;
            this.uiObj.SetActive(false);
            if (this.loveObjs != null)
            {
                for (int i = 0; i < this.loveObjs.Length; i++)
                {
                    if (this.loveObjs[i] != null)
                    {
                        this.loveObjs[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the team's current heart with one for the new level. Levels 1 to 3 map to
        /// indexes 0 to 2, so level 2 spawns the second effect, while a level outside that range
        /// only removes the old heart. Teams other than blue and red are ignored.
        /// </summary>
        private void OnChangeCoupleLoveLevel(JallaRa.ERoomTeamColor team, int lvl)
        {
            if (team == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
            {
                if (this.blueLoveObj != null)
                {
                    GameObject.Destroy(this.blueLoveObj);
                }
            }
            else if (team == JallaRa.ERoomTeamColor.ERoomTeamColor_Red)
            {
                if (this.redLoveObj != null)
                {
                    GameObject.Destroy(this.redLoveObj);
                }
            }
            else { return; }

            if (lvl - 1 >= 0 && lvl - 1 < loveLvlEff.Length)
            {
                var pos = AppInterface.DanceModule.DanceLogic.GetTeamCenterPos(team);
                var loveObj = GameObject.Instantiate(this.loveLvlEff[lvl - 1].Prefab) as GameObject;
                loveObj.transform.parent = this.root;
                // Placed one unit above the team's center and one and a half units toward negative
                // world z.
                loveObj.transform.position = pos + new Vector3(0f, 1f, -1.5f);
                loveObj.transform.localRotation = Quaternion.identity;
                loveObj.transform.localScale = Vector3.one;
                loveObj.SetActive(true);
                if (team == JallaRa.ERoomTeamColor.ERoomTeamColor_Blue)
                {
                    this.blueLoveObj = loveObj;
                }
                else if (team == JallaRa.ERoomTeamColor.ERoomTeamColor_Red)
                {
                    this.redLoveObj = loveObj;
                }
            }
        }
    }
}
