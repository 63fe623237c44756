/*
 * An auto-advancing image carousel with page dots and a rule text. The first Show builds eight
 * pages from a prefab, each with a localized caption above or below and an asynchronously loaded
 * texture, plus one dot per page; it also fills the bottom label from Config_t_yachtrule. A
 * three-second timer centers the next page, wrapping to the first; centering restarts the timer
 * and lights that page's dot, and a drag stops it. Hide stops the timer, and OnDestroy releases
 * the textures.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class UI_YachtGride : MonoBehaviour
{
    [SerializeField]
    private UIWrapContent wrap;

    [SerializeField]
    private UILabel m_YachtShowLabel;

    [SerializeField]
    private GameObject m_YachtShowBg;


    [SerializeField]
    private UICenterOnChild centerOnChild;

    [SerializeField]
    private UITexture prefabTx;

    [SerializeField]
    private UICheckBox prefabCheckBox;

    [SerializeField]
    private UICenterGrid pointGrid;

    [SerializeField]
    private UIScrollView scrollView;

    [SerializeField]
    private GameObject root;

    /// <summary>
    /// Holds eight captions and, in the same order, whether each goes in a page's upper slot (child
    /// 0) or lower slot (child 1).
    /// </summary>
    public class TextureLabels
    {
        private string label_1 = "爱的魔力转圈圈～快来一起乘坐浪漫摩天轮吧!";
        private string label_2 = "记录我们爱的足迹";
        private string label_3 = "今天我要许1000个生日愿望！";
        private string label_4 = "今晚，你就是夜空最亮的星";
        private string label_5 = "跷鸭跷～跷鸭跷～重拾童年的小开心！～";
        private string label_6 = "私人直升机带你一览游艇好风光！";
        private string label_7 = "哇！速度太快啦！";
        private string label_8 = "这个水花～我给10分";

        public List<string> textureLabels = new List<string>();

        private bool labelIsUp_1 = true;
        private bool labelIsUp_2 = false;
        private bool labelIsUp_3 = true;
        private bool labelIsUp_4 = true;
        private bool labelIsUp_5 = true;
        private bool labelIsUp_6 = true;
        private bool labelIsUp_7 = true;
        private bool labelIsUp_8 = false;

        public List<bool> labelUp = new List<bool>();

        public TextureLabels()
        {
            textureLabels.Add(label_1);
            textureLabels.Add(label_2);
            textureLabels.Add(label_3);
            textureLabels.Add(label_4);
            textureLabels.Add(label_5);
            textureLabels.Add(label_6);
            textureLabels.Add(label_7);
            textureLabels.Add(label_8);

            labelUp.Add(labelIsUp_1);
            labelUp.Add(labelIsUp_2);
            labelUp.Add(labelIsUp_3);
            labelUp.Add(labelIsUp_4);
            labelUp.Add(labelIsUp_5);
            labelUp.Add(labelIsUp_6);
            labelUp.Add(labelIsUp_7);
            labelUp.Add(labelIsUp_8);
        }
    }

    private List<UITexture> texList = new List<UITexture>();

    private List<UICheckBox> pointList = new List<UICheckBox>();

    private List<MainImageAssetItem> assets = new List<MainImageAssetItem>();

    private bool isShow = false;

    private bool isInit = false;

    private int nowIndex = 0;

    /// <summary>
    /// The number of pages built; Show indexes TextureLabels' eight entries with the same counter,
    /// so this must not exceed eight.
    /// </summary>
    private const int maxCount = 8;

    private void Awake()
    {
        centerOnChild.onCenter = OnCenter;

        scrollView.onDragStarted += OnViewDragStarted;
        UIEventListener.Get(m_YachtShowBg).onClick = OnClickClose;
    }
    /// <summary>
    /// Show runs on every enable, but isShow makes repeat calls do nothing until Hide resets it.
    /// </summary>
    void OnEnable()
    {
        Show();

        
    }


    public void Show()
    {
        if (!isShow)
        {
            isShow = true;
            root.SetActive(true);
            if (!isInit)
            {
                isInit = true;
                int index = 0;
                TextureLabels tex = new TextureLabels();
                for (int i = 0; i < maxCount; ++i)
                {


                    GameObject go = NGUITools.AddChild(centerOnChild.gameObject, prefabTx.cachedGameObject);
                    go.SetActive(true);
                    // The name is index then i, which are always equal, so page 3 is named "33";
                    // OnCenter parses only the first character, which works for single-digit pages
                    // 0 to 7.
                    go.name = index.ToString() + i.ToString();


                    if (tex.labelUp[i])
                    {
                        go.transform.GetChild(0).gameObject.SetActive(true);
                        go.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = Localization.Get(tex.textureLabels[i]);
                    }
                    else
                    {

                        go.transform.GetChild(1).gameObject.SetActive(true);
                        go.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = Localization.Get(tex.textureLabels[i]);
                    }




                    // Asset names count from 1, so page 0 loads YachtGuide_1; the item is kept in
                    // assets so OnDestroy can release it.
                    var tempAssetItem = new Common.MainImageAssetItem("PartyRoom", string.Format("{0}{1}", "YachtGuide_", i + 1), true);


                    assets.Add(tempAssetItem);
                    UITexture tx = go.GetComponent<UITexture>();
                    // The texture is assigned only when loading completes, so a page may show
                    // blank until then.
                    tempAssetItem.Load(() =>
                    {
                        tx.mainTexture = tempAssetItem.TexObject;
                    });

                    texList.Add(tx);

                    go = NGUITools.AddChild(pointGrid.cachedGameObject, prefabCheckBox.gameObject);
                    go.SetActive(true);
                    ++index;
                }

                centerOnChild.GetComponent<UIGrid>().Reposition();
                pointGrid.Reposition();
                pointGrid.enabled = false;
                var pointGridChild = pointGrid.transform;
                // Only active children become dots, and only the first starts checked, matching
                // the page shown first.
                for (int i = 0, max = pointGridChild.childCount; i < max; ++i)
                {
                    Transform child = pointGridChild.GetChild(i);
                    if (child && child.gameObject.activeSelf)
                    {
                        UICheckBox pointBox = child.GetComponent<UICheckBox>();
                        pointList.Add(pointBox);
                        if (i == 0)
                        {
                            pointBox.startsActive = true;
                        }
                        else
                        {
                            pointBox.startsActive = false;
                        }
                    }
                }
                ShowBottomLabel();
            }
            BeginTimer();
        }
    }

    void ShowBottomLabel()
    {
        // Appends each rule followed by a newline, looking up IDs 1 through the array length; this
        // relies on IDs being consecutive from 1.
        m_YachtShowLabel.text = null;
        for (uint i = 0; i < Config_t_yachtrule.Singleton.Array.Length; i++)
        {
            string content = Config_t_yachtrule.Singleton.GetConfig(i + 1).GetContent();
            m_YachtShowLabel.text += content;
            m_YachtShowLabel.text += "\n";
        }
    }

    private void OnCenter(GameObject go)
    {
        // If the first character is not a digit, TryParse leaves nowIndex at 0 and the timer is
        // not restarted.
        nowIndex = 0;
        if (int.TryParse(go.name[0].ToString(), out nowIndex))
        {
            if (nowIndex < pointList.Count)
            {
                pointList[nowIndex].Set(true, false);
            }
            BeginTimer();
        }
    }

    void BeginTimer()
    {
        StopTimer();
        // OnAutoChangeTexture clears the handle, and the centering it causes reaches OnCenter,
        // which starts the next timer, so the carousel keeps advancing.
        autoTimer = TimerManager.AddTimerReturn(3f, OnAutoChangeTexture);
    }

    void StopTimer()
    {
        if (autoTimer != null)
        {
            TimerManager.Remove(autoTimer);
            autoTimer = null;
        }
    }

    Timer autoTimer = null;

    void OnAutoChangeTexture()
    {
        autoTimer = null;
        // Wraps around: after the last page (index 7) the next is 0.
        int nextIndex = nowIndex + 1;
        if (nextIndex == texList.Count)
        {
            nextIndex = 0;
        }
        centerOnChild.CenterOn(texList[nextIndex].cachedTransform);
    }

    void OnViewDragStarted()
    {
        StopTimer();
    }

    /// <summary>
    /// Releases every loaded texture and stops the timer so it cannot fire after the object is
    /// gone.
    /// </summary>
    public void OnDestroy()
    {
        for (int i = 0; i < assets.Count; ++i)
        {
            if (assets[i] != null)
            {
                assets[i].Destroy();
            }
        }
        assets.Clear();
        StopTimer();
    }

    public void Hide()
    {
        if (isShow)
        {
            isShow = false;
            root.SetActive(false);
            StopTimer();
        }
    }

    void OnClickClose(GameObject go)
    {
        Hide();
        // Deactivating the whole object means the next enable goes through OnEnable and shows the
        // carousel again.
        gameObject.SetActive(false);
    }
}
