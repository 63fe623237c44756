/*
 * Plays the chip animation and result reveal for one bet round. Chip icons are scattered in one of
 * three result slots, and a timed chain of steps ends with a reward panel. Start reads the current
 * bet config and subscribes to ClientDreamIsLand events: bet replies and the chip-creation event
 * add icons, and the result event starts the reveal. The chain runs from the tween finish to
 * PlayGuessAnim, then OnAnimFinish after 7.5 s, PlayFirework after 2 s and ShowResult after 2 s.
 * Closing cancels pending steps, clears assets, chips and the camera, and reports m_result through
 * OnAnimFinish.
 */
using System;
using System.Collections.Generic;
using ClientData;
using Common;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using static ClientData.ClientDreamIsLand;
using Random = UnityEngine.Random;

public class UI_DreamisLand_BetAnim : MonoBehaviour
{
    /// <summary>
    /// width and heigh are half-ranges for random chip offsets; integer Random.Range excludes its
    /// max, so x falls in [-60, 59] and y in [-88, 87].
    /// </summary>
    private int width = 60;
    private int heigh = 88;
    //动画界面
    [SerializeField] private GameObject panel_anim;
    [SerializeField] private GameObject spr_bg;
    [SerializeField] private GameObject spr_collider;
    [Header("_JettonAnim")]
    [SerializeField] private Transform[] anim_root;
    [SerializeField] private GameObject[] spr_mark;
    [SerializeField] private GameObject iconItem;

    //可爱滑入动画
    [Header("_CuteAnim")]
    [SerializeField] private UILabel lb_start;  //开始提示
    [SerializeField] private Transform m_center;
    [SerializeField] private TweenPositionCurve tp_lable;
    [SerializeField] private UITexture ui_Tx; //模型截图
    [SerializeField] private GameObject obj_dabai_win;  //大白猜赢的类型
    [SerializeField] private UISprite spr_dabai_res;  //大白猜赢的类型
    [SerializeField] private GameObject obj_songzi_win;  //雪人猜赢的类型
    [SerializeField] private UISprite spr_songzi_res;  //雪人猜赢的类型
    [SerializeField] private GameObject anchor_top;

    //结算显示
    [Header("_ResultUI")]
    [SerializeField] private GameObject btn_close;  //关闭按钮
    [SerializeField] private UILabel lb_result;     //结果
    [SerializeField] private GameObject m_showResult;   //猜赢显示
    [SerializeField] private UITexture m_rewardBg;   //背景
    [SerializeField] private UISprite sp_icon;
    [SerializeField] private UILabel lb_reward;   //猜赢的奖励个数
    [SerializeField] private UILabel lb_prereward;  //猜赢的投注基数
    [SerializeField] private GameObject ob_resultWin;  //赢了的底图
    [SerializeField] private GameObject ob_resultLose;  //输了的底图
    [SerializeField] private GameObject m_DabaiClickRoot;   //大白猜赢的爱心爆炸
    [SerializeField] private GameObject m_XiaohuliClickRoot;    //雪人猜赢的爱心爆炸
    [SerializeField] private GameObject m_ResultAnim;   //讲结果数据放到结果动画里

    //消除缓存
    private int m_result;
    private RenderTexture rtt;
    private GameObject m_cuteCam;
    private uint m_count;
    private MainImageAssetItem m_imageAsset;    //奖励底图
    private string m_betType;
    private string[] iconNames;
    /// <summary>
    /// Chip objects per 1-based result slot; a slot appears as a key once its marker has been
    /// shown.
    /// </summary>
    private Dictionary<int, List<GameObject>> dic_allicon = new Dictionary<int, List<GameObject>>();
    private Item_t_partyisland_bet config;
    private EffectAssetItem m_effectRibbons;    //彩带的特效
    private GameObject m_ribbons;   //彩带的特效
    private EffectAssetItem m_effectClick;  //点击的特效
    private GameObject m_eclick_dabai;  //大白点击的特效
    private GameObject m_eclick_xiaohuli; //小壁虎点击的特效
    /// <summary>
    /// The singleton's own-bet map, keyed by result slot; each entry's m_mapJetton maps a jetton to
    /// its chip count.
    /// </summary>
    private Dictionary<uint, DreamIslandGuessBetRole> dicMy;

    void Start()
    {
        //获取当前的投注类型
        config = Config_t_partyisland_bet.Singleton.GetCurConfig();
        // Without a current config nothing is subscribed or loaded, so none of the event handlers
        // that read config and iconNames can run.
        if (config == null) return;
        m_betType = config.BetType;
        // Icon names are indexed by the position that config.GetJettonIndex returns for a jetton.
        iconNames = config.f_JettonIcon.Split('|');

        //转换成配置表
        EBetConsumeType temp = (EBetConsumeType)(int)config.f_BetType;
        // The sprite name is "new/" followed by the enum member name of the configured bet type.
        sp_icon.spriteName = "new/" + temp.ToString();

        //绑定事件
        CSingleton<ClientDreamIsLand>.Singleton.OnGuessResultRes += OnResultRes;
        CSingleton<ClientDreamIsLand>.Singleton.OnBetSuccessRes += OnJettonSuc;
        CSingleton<ClientDreamIsLand>.Singleton.OnCreateJettons += OnCreateJettons;
        UIEventListener.Get(btn_close).onClick = OnCloseAnim;

        //获取底图
        m_imageAsset = new MainImageAssetItem("UI_BG/", "reward_lowbg", true);
        // The background loads asynchronously; its texture is assigned only in the load callback.
        m_imageAsset.Load(() =>
        {
            m_rewardBg.mainTexture = m_imageAsset.TexObject;
        });
    }

    private void OnDestroy()
    {
        CSingleton<ClientDreamIsLand>.Singleton.OnGuessResultRes -= OnResultRes;
        CSingleton<ClientDreamIsLand>.Singleton.OnBetSuccessRes -= OnJettonSuc;
        CSingleton<ClientDreamIsLand>.Singleton.OnCreateJettons -= OnCreateJettons;
        // A texture taken with GetTemporary has to be handed back with ReleaseTemporary.
        if (rtt != null)
            RenderTexture.ReleaseTemporary(rtt);
        if (m_cuteCam != null)
            Destroy(m_cuteCam);
    }
    #region 播放结果

    //点击关闭的图标
    private void OnCloseAnim(GameObject btn)
    {
        // Stops any step of the timed reveal chain that is still pending, so closing mid-reveal
        // does not later reopen panels or spawn effects.
        CancelInvoke();

        panel_anim.SetActive(false);
        ClearData();

        CSingleton<ClientDreamIsLand>.Singleton.OnAnimFinish?.Invoke(m_result);
    }

    //创建页面图标：展示
    private void OnCreateJettons()
    {
        //打开页面时
        ClientDreamIsLand client = CSingleton<ClientDreamIsLand>.Singleton;
        dicMy = client.MyBetJetton;
        // Each dicMy key is cast to int and used as the 1-based slot that receives the icons.
        if (dicMy == null || dicMy.Count == 0) return;
        foreach (var item1 in dicMy)
        {
            foreach (var item in item1.Value.m_mapJetton)
            {
                int index = config.GetJettonIndex(item.Key);
                CreateIcon(iconNames[index], (int)item1.Key, (int)item.Value);
            }
        }
        spr_collider.SetActive(false);
        spr_bg.SetActive(false);
        panel_anim.SetActive(true);
    }

    //生成投注图标
    private void TryCreateJetton(int result, int sum)
    {
        int index = 3; //从大到小依次加进去
        while (index >= 0)
        {
            int count = (config.GetJettonIndex(index)) % sum;
            if (count == 0)
            {
                index--;
            }
            else
            {
                CreateIcon(iconNames[index], result, count);
                sum -= count * config.GetJettonIndex(index);
            }
        }
    }
    //截获投注成功
    private void OnJettonSuc(GameMsg_S2C_DreamIsland_GuessGambleRes res)
    {
        spr_collider.SetActive(false);
        spr_bg.SetActive(false);
        // A jetton the config does not know gives a negative index: no icons are created, but the
        // panel is still shown.
        int index = config.GetJettonIndex(res.m_nBetJetton);
        if (index >= 0)
        {
            CreateIcon(iconNames[index], res.m_nResult, (int)res.m_nCount);
        }
        panel_anim.SetActive(true);
    }
    //测则生成投注底图
    private void CreateIcon(string jetton, int result, int count)
    {
        List<GameObject> icons = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // The result is 1-based, so slot 1 uses anim_root[0] and spr_mark[0]; a result outside
            // 1–3 throws an index error.
            GameObject go = Instantiate(iconItem, anim_root[result - 1], false);
            int randomx = Random.Range(width * -1, width);
            int randomy = Random.Range(heigh * -1, heigh);
            Vector3 pos = new Vector3(randomx, randomy, 0);
            go.transform.localPosition = pos;
            go.GetComponent<DreamIsLand_BeticonItem>().InitInfo(jetton, pos); //在此绑定正在运动的key
            icons.Add(go);
            go.SetActive(true);
        }
        // The first chips for a slot turn on its marker; later chips for the same slot are
        // appended to the existing list.
        if (!dic_allicon.ContainsKey(result))
        {
            spr_mark[result - 1].SetActive(true);
            dic_allicon.Add(result, icons);
        }
        else dic_allicon[result].AddRange(icons);
    }

    //得到骰子结果
    private void OnResultRes(int res, uint count)
    {
        if (dic_allicon == null) return;
        // A slot that already has chips is ignored when count is 0; a slot without chips always
        // plays, even with count 0.
        if (dic_allicon.ContainsKey(res) && count < 1) return;

        spr_collider.SetActive(true);
        m_count = count;

        spr_bg.SetActive(true);
        panel_anim.SetActive(true);
        m_result = res;
        m_ResultAnim.SetActive(true);
        //播放结果滑入动画
        tp_lable.PlayForward();
        // EventDelegate.Set replaces earlier onFinished handlers, so repeated results do not stack
        // calls to PlayGuessAnim.
        EventDelegate.Set(tp_lable.onFinished, PlayGuessAnim);
    }

    //播放猜骰子动画
    private void PlayGuessAnim()
    {
        GetUICamera();
        // Listeners get false and the result; the next step is found by its method name after 7.5
        // seconds.
        CSingleton<ClientDreamIsLand>.Singleton.OnAnimationPlay?.Invoke(false, m_result);
        //计算时间，播放结束后调用消息，播放爆裂特效
        Invoke("OnAnimFinish", 7.5f);
    }

    //播放特效
    private void OnAnimFinish()
    {
        anchor_top.SetActive(true);
        // The items are used only in the non-draw branch below.
        EBetGuess[] items = GetGuessResult(m_result == 2);

        if (m_result == 2)
        {
            // In a draw, one random index from 0 to 2 is shared by both result sprites.
            int index = UnityEngine.Random.Range(0, 3);
            spr_dabai_res.spriteName = "spr_" + (EBetGuess)index;
            spr_songzi_res.spriteName = "spr_" + (EBetGuess)index;
        }
        else
        {
            // Result 1 gives spr_dabai_res items[0] and spr_songzi_res items[1]; result 3 swaps
            // them. Example: items {2,1} and result 1 set spr_dabai_res to "spr_" plus the name of
            // (EBetGuess)2.
            spr_dabai_res.spriteName = m_result == 1 ? "spr_" + items[0] : "spr_" + items[1];
            spr_songzi_res.spriteName = m_result == 3 ? "spr_" + items[0] : "spr_" + items[1];
        }

        // Result 1 shows only obj_dabai_win, 3 shows only obj_songzi_win, and 2 shows both.
        obj_songzi_win.SetActive(m_result > 1);
        obj_dabai_win.SetActive(m_result < 3);

        //播放爆炸效果
        m_effectClick = new EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "uifx_party_click");
        //添加到爆炸特效中
        m_effectClick.Load(() =>
        {
            // Follows the same split as the win objects: a result above 1 adds an effect under
            // m_DabaiClickRoot, and a result below 3 adds one under m_XiaohuliClickRoot.
            if (m_result > 1)
            {
                m_eclick_dabai = Instantiate(m_effectClick.Prefab, m_DabaiClickRoot.transform) as GameObject;
                m_eclick_dabai.transform.localPosition = Vector3.zero;
                m_eclick_dabai.SetActive(true);
            }

            if (m_result < 3)
            {
                m_eclick_xiaohuli = Instantiate(m_effectClick.Prefab, m_XiaohuliClickRoot.transform) as GameObject;
                m_eclick_xiaohuli.transform.localPosition = Vector3.zero;
                m_eclick_xiaohuli.SetActive(true);
            }
        });
        lb_result.text = CSingleton<ClientDreamIsLand>.Singleton.GetResultString(m_result);
        Invoke("PlayFirework", 2f);
    }
    //播放烟花
    private void PlayFirework()
    {
        spr_bg.SetActive(false);
        anchor_top.SetActive(false);
        ui_Tx.gameObject.SetActive(false);

        //添加彩带特效
        m_effectRibbons = new EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI, "uifx_party_ribbons");
        m_effectRibbons.Load(() =>
        {
            // The ribbons attach to the result's own slot, using the same 1-based offset as
            // CreateIcon.
            m_ribbons = Instantiate(m_effectRibbons.Prefab, anim_root[m_result - 1].transform) as GameObject;
            m_ribbons.transform.localPosition = Vector3.zero;
            m_ribbons.SetActive(true);
        });
        
        Invoke("ShowResult", 2f);
    }
    private void ShowResult()
    {
        spr_bg.SetActive(true);
        anchor_top.SetActive(true);
        m_showResult.SetActive(true);
        m_ResultAnim.SetActive(false);
        // ClearData nulls m_imageAsset, so a later round reloads the background here.
        if (m_imageAsset == null)
        {
            MainImageAssetItem asset = new MainImageAssetItem("UI_BG/", "reward_lowbg", true);
            m_imageAsset = asset;
            asset.Load(() =>
            {
                m_rewardBg.mainTexture = asset.TexObject;
            });
        }
        
        lb_prereward.text = string.Format(Localization.Get("可获得{0}："), m_betType);
        lb_reward.text = m_count.ToString();
        // m_count is unsigned, so exactly one of the win and lose images is shown.
        ob_resultWin.SetActive(m_count != 0);
        ob_resultLose.SetActive(m_count < 1);
    }
    //加载UI摄像机
    private void GetUICamera()
    {
        // Only one capture camera exists at a time; any earlier camera is destroyed first.
        if (m_cuteCam != null)
            Destroy(m_cuteCam);
        GameObject cam = new GameObject("cuteCamera");
        m_cuteCam = cam;
        // The camera stays inactive while it is configured and is switched on only once its target
        // texture path is ready.
        cam.SetActive(false);
        Camera cuteCam = cam.AddComponent<Camera>();

        // Needs a scene object at the path DanceRoot/mhd_Model; GameObject.Find returns null
        // without it, and reading .transform then throws.
        cam.transform.SetParent(GameObject.Find("DanceRoot/mhd_Model").transform);
        cam.transform.localPosition = new Vector3(-22f, -0.5f, 3.5f);
        cam.transform.localRotation = Quaternion.Euler(0, -90, 0);
        cuteCam.depth = 5f;

        cuteCam.clearFlags = CameraClearFlags.Skybox;
        // Renders only objects on the Feedback layer, up to 10 units away, with a narrow 30-degree
        // view.
        cuteCam.cullingMask = 1 << LayerMask.NameToLayer("Feedback");
        cuteCam.fieldOfView = 30;
        cuteCam.farClipPlane = 10;

        cam.SetActive(true);

        // The previous temporary texture is released before a 1080x720 one with a 24-bit depth
        // buffer is taken, so repeated reveals do not hold several.
        if (rtt != null)
            RenderTexture.ReleaseTemporary(rtt);
        rtt = RenderTexture.GetTemporary(1080, 720, 24);
        rtt.antiAliasing = 2;
        rtt.filterMode = FilterMode.Bilinear;
        rtt.wrapMode = TextureWrapMode.Clamp;
        cuteCam.targetTexture = rtt;

        ui_Tx.gameObject.SetActive(true);
        ui_Tx.mainTexture = cuteCam.targetTexture;
    }

    /// <summary>
    /// Returns {forward, search}. A draw gives -1 for both. Otherwise Next(0, 2) yields 0 or 1 and
    /// forward is the next value mod 3, so 0 gives {1,0} and 1 gives {2,1}.
    /// </summary>
    private EBetGuess[] GetGuessResult(bool isDraw)
    {
        System.Random ran = new System.Random();
        int searchCount;
        int forwardCount;
        if (isDraw)
        {
            searchCount = -1;
            forwardCount = searchCount;
        }
        else
        {
            searchCount = ran.Next(0, 2);
            forwardCount = (searchCount + 1) % (3);
        }

        EBetGuess[] items = { (EBetGuess)forwardCount, (EBetGuess)searchCount };
        return items;
    }

    #endregion
    //清除缓存数据
    private void ClearData()
    {
        //最主要的内存泄漏
        if (m_imageAsset != null)
        {
            m_imageAsset.Destroy();
            m_imageAsset = null;
            m_rewardBg.mainTexture = null;
        }

        if (m_effectClick != null)
        {
            m_effectClick.Destroy();
            m_effectClick = null;
            if (m_ribbons)
            {
                UnityEngine.Object.Destroy(m_ribbons);
            }
        }

        if (m_effectRibbons != null)
        {
            m_effectRibbons.Destroy();
            m_effectRibbons = null;
            if (m_eclick_dabai)
            {
                UnityEngine.Object.Destroy(m_eclick_dabai);
            }
            if (m_eclick_xiaohuli)
            {
                UnityEngine.Object.Destroy(m_eclick_xiaohuli);
            }
        }

        // Keys start at 1 (result slots); every slot's chips are destroyed and its marker hidden.
        foreach (var pair in dic_allicon)
        {
            spr_mark[pair.Key - 1].SetActive(false);
            {
                List<GameObject> temp = pair.Value;
                for (int j = 0; j < temp.Count; j++)
                {
                    Destroy(temp[j]);
                }
            }
        }
        dic_allicon.Clear();
        // The camera is destroyed here, but rtt is kept until the next GetUICamera or OnDestroy
        // releases it.
        if (m_cuteCam != null)
        {
            Destroy(m_cuteCam);
            m_cuteCam = null;
        }
        // Hides the result panels so the next round starts without them.
        m_showResult.SetActive(false);
        ob_resultLose.SetActive(false);
        ob_resultWin.SetActive(false);
    }
}
