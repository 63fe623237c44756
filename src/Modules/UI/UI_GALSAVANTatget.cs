/*
 * Drives the four-lane input and feedback layer: it lays out the buttons, loads the per-level
 * background and light textures, and reacts to combo and level messages. Init must run first to
 * fetch the note controller. OnCreateRankFx then fills the effect tables from GALSAVANNoteManager
 * and sets level 0. While showing, each new touch on a lane gets its own DoTouch coroutine, which
 * turns the finger's life into tap, drag, hold and release calls on the controller. curLevel, set
 * only through ChangeLevel, picks the effect, texture and label that later hits use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Modules.UI;
using Dance;
using Common;
using Dance.MusicTool;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
/// <summary>
/// Owns the four lane buttons, their hit and hold effects, the combo labels and the level skins,
/// and routes touches to GALSAVANNoteController. OnShow and OnHide pair the message listeners and start
/// or stop the light loop.
/// </summary>
public class UI_GALSAVANTatget : MonoBehaviour
{
    [SerializeField]
    Transform m_BtnsRoot;

    [SerializeField]
    Transform m_BtnFxRoot;

    [SerializeField]
    GameObject[] m_BtnsArr;

    [SerializeField]
    GameObject[] m_BtnFXArr;

    [SerializeField]
    GameObject m_ComboRoot;
    /// <summary>
    /// Clamped to 0..3 by ChangeLevel and used as the index into each button's hit and press effect
    /// lists.
    /// </summary>
    private int curLevel=0;

    /// <summary>
    /// True between OnShow and OnHide. It stops a second subscription and also keeps Update and the
    /// light loop running.
    /// </summary>
    private bool isRecMess = false;

    [SerializeField]
    Transform m_NoteRoot;
    public Transform NoteRoot { get { return m_NoteRoot; } }

    public Transform BtnFxRoot { get { return m_BtnFxRoot; } }

    public Transform BtnRoot { get { return m_BtnsRoot; } }

    GALSAVANNoteController noteCtrl;

    GALSAVANNoteManager notePool;

    #region 设置部分


    [SerializeField]
    UI_Dance_ComboLv[] m_ComboLabels;
    private UI_Dance_ComboLv curComboLabel;
    private bool canCombo = false;//只有当发生非0连击后才起效
    [SerializeField]
    GameObject m_ScreenEffectRoot;

    [SerializeField]
    UITexture m_BtnBGTex;

    [SerializeField]
	UITexture m_BtnBGTex2;

    /// <summary>
    /// Slot i holds the level-i background. bgTexS entries stay null until the matching
    /// asynchronous load calls back.
    /// </summary>
    MainImageAssetItem[] bgAssets = new MainImageAssetItem[4];
    
    Texture2D[] bgTexS = new Texture2D[4];

	MainImageAssetItem [] lightImageAssets;
	Texture [] lightImage;

	private Color oldColor;
	private float lightTime;

	#endregion

	public void Init()
    {
        noteCtrl = GALSAVANNoteController.Instance;
        SetBtnPos();
        curComboLabel = m_ComboLabels[0];
        SetComboLabelShow( 0);
        SetTexture();
    }

    void SetBtnPos()
    {
        m_BtnsRoot.localPosition = new Vector3(m_BtnsRoot.localPosition.x, GALSAVANDef.BtnPosY, 0);
        m_BtnFxRoot.localPosition = new Vector3(m_BtnFxRoot.localPosition.x, GALSAVANDef.BtnPosY, 0);

        for (int i = 0; i < m_BtnsArr.Length; i++)
        {
            // Centers the lanes on the parent: with four buttons and BtnDistance 264 the x values
            // are -396, -132, 132 and 396.
            m_BtnsArr[i].transform.localPosition = new Vector3((i - 1.5f) * GALSAVANDef.BtnDistance, 0);
        }

        for (int i = 0; i < m_BtnFXArr.Length; i++)
        {
            m_BtnFXArr[i].transform.localPosition = new Vector3((i - 1.5f) * GALSAVANDef.BtnDistance, 0);
        }
    }

    void SetTexture()
    {
        for (int i = 0; i < bgAssets.Length; i++)
        {
            // A fresh copy per pass is needed because the for variable is shared, and the load
            // callback can run after the loop has moved on.
            int clIdx = i;
            MainImageAssetItem asset = new MainImageAssetItem("Dacne_GALSAVAN", string.Format("BtnBG_{0}", i + 1), true);
            asset.Load(delegate
            {
                bgTexS[clIdx] = asset.TexObject;
                // Only level 0 is applied on load; the other levels are swapped in later by
                // SetComboBgShow.
                if (clIdx == 0)
                {
                    m_BtnBGTex.mainTexture = asset.TexObject;
                }
            });

            bgAssets[i] = asset;
        }

		lightImageAssets = new MainImageAssetItem[4];
		lightImage = new Texture[4];

		for (int i = 0; i < 4; i++)
		{
            int clIdx = i;
            MainImageAssetItem asset = new MainImageAssetItem("Dacne_GALSAVAN", string.Format("btn_light_{0}", i + 1), true);
			asset.Load(delegate
			{
                lightImage[clIdx] = asset.TexObject;
                if (clIdx == 0)
                {
					m_BtnBGTex2.mainTexture = asset.TexObject;
                }
			});

			lightImageAssets[i] = asset;
		}

	}

	IEnumerator ChangeBtnLight()
	{
		// Seconds per beat, so at 120 BPM lightTime is 0.5.
		lightTime = 60 / noteCtrl.MusicBPM;
		WaitForSeconds t = new WaitForSeconds(0.03f);
		float timer = 0;
		bool isAdd = true;
		float tempValue =0;

		while (isRecMess)
		{
			oldColor = m_BtnBGTex2.color ;
			tempValue = Mathf.Cos(timer / lightTime);
            
			// Color.Lerp clamps the cosine to 0..1, so the light ranges from the current color at
			// alpha 0.6 (cosine at or below 0) to full white (cosine 1).
			m_BtnBGTex2.color = Color.Lerp(new Color(oldColor.r, oldColor.g, oldColor.b, 0.6f), Color.white, tempValue);
            
			// Steps about every 0.03 seconds rather than every frame.
			yield return t;

			if (timer >= lightTime & isAdd)
			{
				isAdd = false;
			}
			else if (timer <= 0 && !isAdd)
			{
				isAdd =false;
			}

			timer = isAdd ? timer + 0.3f : timer - 0.3f;
		}



	}
	#region 外部调用

	public void OnShow()
    {
		if (!isRecMess)
        {
			isRecMess = true;

            gameObject.SetActive(true);
            Messenger<int>.AddListener("GALSAVANOnRefreshLevel", ChangeLevel);
            Messenger<int, int>.AddListener("GALSAVANOnRefreshScore", OnScoreChange);
            Messenger<uint, float>.AddListener("GALSAVANOnComboAdd", OnComboChange);
            Messenger.AddListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
            Messenger.AddListener("GALSAVANOnComboStop", OnComboStop);
            Messenger<int>.AddListener("GALSAVANOnRefreshPrefectCount", RefreshPerfectCount);

            Messenger<bool>.AddListener("GALSAVANOnShowTimeState", OnShowTimeState);
            // The loop ends by itself once OnHide clears isRecMess.
            StartCoroutine(ChangeBtnLight());
			
        }


    }

    private void Update()
    {
		// A finger is picked up only in its Began frame, only on a lane (FindChannel not 0), and
		// only if no hold coroutine is already tracking it.
		if (isRecMess)
        for (int i = 0; i < Input.touchCount; i++)
		{

			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began && !touchIds.Contains(touch.fingerId) && noteCtrl.FindChannel(touch.position) != 0)
			{
				StartCoroutine(DoTouch(touch));
			}
		}
	}

    public void OnHide()
    {
        if (isRecMess)
        {
			isRecMess = false;
            Messenger<int>.RemoveListener("GALSAVANOnRefreshLevel", ChangeLevel);
            Messenger<int, int>.RemoveListener("GALSAVANOnRefreshScore", OnScoreChange);
            Messenger<uint, float>.RemoveListener("GALSAVANOnComboAdd", OnComboChange);
            Messenger.RemoveListener("ShowDanceChallengeEffect", OnShowUltimateChallengeEffect);
            Messenger.RemoveListener("GALSAVANOnComboStop", OnComboStop);
            Messenger<int>.RemoveListener("GALSAVANOnRefreshPrefectCount", RefreshPerfectCount);
            Messenger<bool>.RemoveListener("GALSAVANOnShowTimeState", OnShowTimeState);
            // Listeners are removed before Destroy, so no later message reaches handlers after the
            // textures and effect tables are nulled.
            HideLabelAndBtns();
            Destroy();
        }
    }

    void HideLabelAndBtns()
    {
        m_BtnsRoot.gameObject.SetActive(false);
        m_BtnFxRoot.gameObject.SetActive(false);
        m_ComboRoot.gameObject.SetActive(false);
        m_ScreenEffectRoot.gameObject.SetActive(false);
    }

    void RefreshPerfectCount(int curCount)
    {

    }

	void OnComboStop()
    {
        // Resetting canCombo and dropping to level 0 before pushing a zero combo makes
        // OnComboChange hide the combo block. If combo and rate are already both 0, the early
        // return skips that.
        canCombo = false;
        ChangeLevel(0);
		OnComboChange(0, 0);
    }

    void OnShowUltimateChallengeEffect()
    {
    }
    float curComboRate = 1;
	uint curCombo = 0;
    void OnComboChange(uint combo, float comboRate)
    {
		// Repeated messages with the same combo and rate do nothing, so the scale tween is not
		// restarted.
		if (combo == curCombo && comboRate == curComboRate)
			return;

        curComboRate = comboRate;
		curCombo = combo;
        // The first change after a stop only arms canCombo; the label text is set the same way on
        // either branch.
        if (canCombo)
        {
            curComboLabel.lblCombo.text = combo.ToString();
          
        }
        else
        {
            canCombo = true;
            curComboLabel.lblCombo.text = combo.ToString();
        }
        // A zero combo hides the whole combo block.
        m_ComboRoot.SetActive(combo != 0);
        // Punch effect: the label grows to 1.4 in 0.1 s, then the finish callback shrinks it back
        // to 1 in 0.05 s.
        TweenScale.Begin(curComboLabel.lblCombo.gameObject, 0.1f, new Vector3(1.4f, 1.4f, 1)).AddOnFinished(delegate
        {
            TweenScale.Begin(curComboLabel.lblCombo.gameObject, 0.05f, new Vector3(1f, 1f, 1));

        });
		// Milestones are exact matches, so a combo that jumps past 20 without landing on it plays
		// nothing. 20, 50 and 100 map to screen effects 1, 2 and 3.
		if (combo == 20)
        {
            AudioManager.PlayAudio("20combo");
            SetComboLevelFxShow(1);
        }
		else if (combo == 50)
		{
            AudioManager.PlayAudio("50combo");
            SetComboLevelFxShow(2);
        }
		else if (combo == 100)
		{
            AudioManager.PlayAudio("100combo");
            SetComboLevelFxShow(3);
        }
    }

    void OnScoreChange(int cur, int max)
    {
    }

    public void ChangeLevel(int level)
    {
        // Clamped to 0..3 because the textures, labels and effect lists are all indexed by level.
        if (level < 0)
        {
            level = 0;
        }
        if (level > 3)
        {
            level = 3;
        }
        curLevel = level;
        SetComboBgShow(level);
        SetComboLabelShow(level);
        SetComboScreenLevel(level);

        noteCtrl.UpdateSkinLevel(level);

    }

    void SetComboBgShow(int level)
    {
        // Until the asynchronous loads finish, these slots are null and the texture is cleared.
        m_BtnBGTex.mainTexture = bgTexS[level];
        m_BtnBGTex2.mainTexture = lightImage[level];
    }

    void SetComboLabelShow(int level)
    {
        for (int i = 0; i < m_ComboLabels.Length; i++)
        {
            if (i == level)
            {
                m_ComboLabels[i].cachedGameObject.SetActive(true);
            }
            else
            {
                m_ComboLabels[i].cachedGameObject.SetActive(false);
            }
        }
        curComboLabel = m_ComboLabels[level];
    }

    void SetComboScreenLevel(int level)
    {
        for (int i = 0; i < screenComboFxs.Count; i++)
        {
            // Level 0 hides every edge effect; level n shows only entry n - 1.
            if (level == i + 1)
            {
                screenComboFxs[i].SetActive(true);
            }
            else
            {
                screenComboFxs[i].SetActive(false);
            }
        }
    }

    #endregion

    #region 打击部分
    /// <summary>
    /// Needs Init to have run, since ChangeLevel(0) calls into noteCtrl. InitFx runs at once, while
    /// the rank effects are placed one button at a time by the coroutine.
    /// </summary>
    public void OnCreateRankFx( GALSAVANNoteManager pool)
    {
        notePool = pool;
        StartCoroutine(CreateRankFx(notePool));


		InitFx();

        ChangeLevel(0);
		
	}

    IEnumerator CreateRankFx(GALSAVANNoteManager pool)
    {
        for (int i = 0; i < m_BtnFXArr.Length; i++)
        {
            notePool.GetRankEffects(m_BtnFXArr[i], i + 1);
            // Spreads the requests half a second apart, one per button.
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 屏幕边缘连击特效
    /// </summary>
    List<GameObject> screenComboFxs = new List<GameObject>();
    /// <summary>
    /// 按钮点击特效 默认
    /// </summary> 
    List<GameObject> hitFxs = new List<GameObject>();
    /// <summary>
    /// 按钮点击特效 按住
    /// </summary>
    List<GameObject> pressFx = new List<GameObject>();
    /// <summary>
    /// 技能命中时 屏幕特效
    /// </summary>
    List<GameObject> comboLevelFx = new List<GameObject>();
    /// <summary>
    /// 按钮点击特效  按照方向，档位实例化的特效
    /// </summary>
    Dictionary<int, List<GameObject>> hitFxDir = new Dictionary<int, List<GameObject>>();

    Dictionary<int, List<GameObject>> pressFxDir = new Dictionary<int, List<GameObject>>();

    void InitFx()
    {
        screenComboFxs = notePool.GetScreenFxObj();
        hitFxs = notePool.GetHitFx();
        pressFx = notePool.GetKeepPressFxObj();
        comboLevelFx = notePool.GetComboLecelFxObj();

        // Each button gets its own clone of every hit prefab, stored under the button index. Inner
        // index j is therefore the level that SetHitFxShow picks with curLevel.
        for (int i = 0; i < m_BtnFXArr.Length; i++)
        {
            GameObject btnBeat = m_BtnFXArr[i];
            List<GameObject> btnBtns = new List<GameObject>();
            for (int j = 0; j < hitFxs.Count; j++)
            {
                GameObject go = GameObject.Instantiate(hitFxs[j]);
                go.transform.parent = btnBeat.transform;
                go.transform.localScale = Vector2.one;
                go.transform.localPosition = Vector2.zero;
                go.SetActive(false);
                btnBtns.Add(go);
            }
            hitFxDir.Add(i, btnBtns);
        }
        for (int i = 0; i < m_BtnFXArr.Length; i++)
        {
            GameObject btnBeat = m_BtnFXArr[i];
            List<GameObject> btnBtns = new List<GameObject>();
            for (int j = 0; j < pressFx.Count; j++)
            {
                GameObject go = GameObject.Instantiate(pressFx[j]);
                go.transform.parent = btnBeat.transform;
                go.transform.localScale = Vector2.one;
                go.transform.localPosition = Vector2.zero;
                go.SetActive(false);
                btnBtns.Add(go);
            }
            pressFxDir.Add(i, btnBtns);
        }

        // comboLevelFx is indexed with the same i, so it needs at least as many entries as
        // screenComboFxs.
        for (int i = 0; i < screenComboFxs.Count; i++)
        {
            screenComboFxs[i].transform.parent = m_ScreenEffectRoot.transform;
            screenComboFxs[i].transform.localPosition = Vector2.zero;
            screenComboFxs[i].transform.localScale = Vector2.one;

            comboLevelFx[i].transform.parent = m_ScreenEffectRoot.transform;
            comboLevelFx[i].transform.localPosition = Vector2.zero;
            comboLevelFx[i].transform.localScale = Vector2.one;
        }

    }


    public void SetHitFxShow(int num)
    {
        List<GameObject> _fxObjs;
        // Unknown button numbers are ignored. Turning the object off and on again puts it through
        // disable and enable even when it is already showing.
        if (hitFxDir.TryGetValue(num, out _fxObjs))
        {
            _fxObjs[curLevel].SetActive(false);
            _fxObjs[curLevel].SetActive(true);
        }
    }

    public void SetPressFxShow(int num,bool isClose=false)
    {
        List<GameObject> _fxObjs;
        if (pressFxDir.TryGetValue(num, out _fxObjs))
        {
            // Closing hides the effect for every level on that button, not only curLevel.
            if (isClose)
            {
                for (int i = 0; i < _fxObjs.Count; i++)
                {
                    _fxObjs[i].gameObject.SetActive(false);
                }
                return;
            }
            _fxObjs[curLevel].SetActive(false);
            _fxObjs[curLevel].SetActive(true);
        }
    }

    private void SetComboLevelFxShow(int index)
    {
        for (int i = 0; i < comboLevelFx.Count; i++)
        {
            // Index 1 shows entry 0; index 0 or any number past the list hides all.
            if (index == i + 1)
            {
                comboLevelFx[i].SetActive(true);
            }
            else
            {
                comboLevelFx[i].SetActive(false);
            }
        }
    }
    #endregion

    #region 点击部分
    List<int> touchIds = new List<int>();

    /// <summary>
    ///  开启新的触碰探测
    /// </summary>
    public void OpenNewTouch()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began && !touchIds.Contains(touch.fingerId) && noteCtrl.FindChannel(touch.position) != 0)
            {
                StartCoroutine(DoTouch(touch));
            }
        }
    }

    IEnumerator DoTouch(Touch touch)
    {
        // The BGM playback time, not frame time, is the clock every judge call here uses.
        float curTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
         
        bool isClickOver = false;


        //点击与拖拽判定
        noteCtrl.StartClick(touch.position, curTime, out isClickOver);
        // A tap or swipe resolved by StartClick ends here. Only a long-note head returned by
        // StartLongNote keeps the coroutine alive.
        if (isClickOver)
            yield break;


        //长按判定

        string head = null;
        noteCtrl.StartLongNote(touch.position, curTime, out head);
        if (head == null)
        {
            yield break;
        }
		//加入触碰列队 防止同一触碰再次触发协程
		touchIds.Add(touch.fingerId);
		bool isHold = true;
		
		// The hold ends when the finger lifts or is cancelled, or when DragNote or KeepPressNote
		// sets isHold to false.
		while (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && isHold)
		{
			curTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
			int ch = noteCtrl.FindChannel(touch.position);

            if (touch.phase == TouchPhase.Moved && ch != 0)
            {
                noteCtrl.DragNote(ch, touch.deltaPosition, curTime, out isHold, head);
            }

            if (touch.phase == TouchPhase.Stationary && ch != 0)
            {
                noteCtrl.KeepPressNote(ch, touch.position, curTime,out isHold);
            }
            int fid = touch.fingerId;
			yield return null;
			// Touch is a struct copied into the coroutine, so each frame its current state is
			// looked up again by fingerId.
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t2 = Input.GetTouch(i);
				if (t2.fingerId == fid)
				{
					touch = t2;
				}
			}
		}
		touchIds.Remove(touch.fingerId);
		curTime = AudioManager.GetAudioTime(eAudioChannel.BGM);
		// UnPress runs only when the controller has not already ended the hold; LongEnd always
		// runs to close the note.
		if (isHold)
		{
			noteCtrl.UnPress(curTime, touch.position, head);
		}
		noteCtrl.LongEnd(head);
	}

	#endregion
	void Destroy()
    {
        // Releases both texture sets and clears the widgets that showed them, then drops the
        // effect tables.
        for (int i = 0; i < bgAssets.Length; i++)
        {
			if (bgAssets[i] != null)
			{
				bgAssets[i].Destroy();
				bgAssets[i] = null;
			}

        }
		bgAssets = null;
        m_BtnBGTex.mainTexture = null;
		for (int i = 0; i < lightImageAssets.Length; i++)
		{
			if (lightImageAssets[i] != null)
			{
				lightImageAssets[i].Destroy();
				lightImageAssets[i] = null;
			}
		}
		m_BtnBGTex2.mainTexture = null;
		
		bgAssets = null;

		screenComboFxs = null;
		hitFxs = null;
		pressFx = null;
		hitFxDir = null;
		pressFxDir = null;
		

	}

	void OnShowTimeState(bool isShowTime)
    {
        // During show time the buttons and combo are hidden; the screen effects are left as they
        // are.
        m_BtnsRoot.gameObject.SetActive(!isShowTime);
        m_ComboRoot.gameObject.SetActive(!isShowTime);
    }
}
}
