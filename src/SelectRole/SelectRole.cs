/*
 * Drives the role-selection scene. Start clears the selection, subscribes to "RaySelectRoleUI" and
 * runs a coroutine that loads the stage, then every role model, then the create-role UI, raising
 * the loading window's progress between steps. The last model-load callback parents all models
 * under the created root and hides them. A click message shows the chosen model and plays its
 * second configured action. Update waits out that clip's length in unscaled time and then plays
 * the first action. Dispose tears down the models, root, listener, camera target, music and render
 * texture.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using NewPlayer;
using UnityEngine;

namespace SelectRole
{
  public class SelectRole
  {
    /// <summary>
    /// Sized from RoleCount, so the config must be loaded before a SelectRole is constructed.
    /// </summary>
    private Player[] characterArray = new Player[SelectRole.RoleCount];
    private Camera m_MainCamera;
    private GameObject RoleRoot;
    private RenderTexture tempRender;
    /// <summary>
    /// 1-based model index with 0 meaning none; static, so it is shared with isIndexCurrent.
    /// </summary>
    public static uint currSelectRoleIndex = 0;
    private AudioSource m_MusicAudio;
    private bool isLoadStage;
    private bool isLoadCharacter;
    private static int configDicCount;
    private static int roleCount;
    private int loadedRoleCount;
    private float aniWaitTime;
    private float timeCount;
    private AnimationState currAniState;

    public RenderTexture TempRender => this.tempRender;

    /// <summary>
    /// Zero doubles as "not yet read", so an empty config is re-read on every call.
    /// </summary>
    public static int ConfigDicCount
    {
      get
      {
        if (SelectRole.configDicCount == 0)
          SelectRole.configDicCount = Config_t_default_fashion.Singleton.configDic.Count;
        return SelectRole.configDicCount;
      }
    }

    /// <summary>
    /// The first four config entries are not roles: 9 entries give 5 roles, which use config ids 5
    /// to 9.
    /// </summary>
    public static int RoleCount
    {
      get
      {
        if (SelectRole.roleCount == 0)
          SelectRole.roleCount = SelectRole.ConfigDicCount - 4;
        return SelectRole.roleCount;
      }
    }

    public void Start()
    {
      SelectRole.currSelectRoleIndex = 0U;
      Messenger<uint>.AddListener("RaySelectRoleUI", new Callback<uint>(this.OnClickRay));
      UICoroutine.uiCoroutine.StartCoroutine(this.LoadAssets());
    }

    private IEnumerator LoadAssets()
    {
      UIMessageMgr.ShowLoadingWnd(50f);
      yield return null;
      UIManager.CleanAllWnd();
      this.isLoadStage = false;
      this.LoadStage();
      // LoadStage sets the flag synchronously, so this loop normally falls straight through.
      while (!this.isLoadStage)
        yield return null;
      UIMessageMgr.ShowLoadingWnd(60f);
      this.isLoadCharacter = false;
      this.LoadCharacter();
      // Waits until LoadCharacterCallback has counted every role's load.
      while (!this.isLoadCharacter)
        yield return null;
      UIMessageMgr.ShowLoadingWnd(75f);
      IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_create_role_new);
      // The UI enumerator is stepped by hand, one step per frame.
      while (itor.MoveNext())
        yield return null;
      UIMessageMgr.ShowLoadingWnd(100f);
    }

    private void LoadStage()
    {
      this.m_MusicAudio = AudioManager.GetAudioSource(eAudioChannel.BGM);
      AudioManager.PlayAudio("creatrole", eAudioChannel.BGM, item =>
      {
        this.m_MusicAudio.clip = item.Clip;
        this.m_MusicAudio.loop = true;
      });
      this.RoleRoot = new GameObject("PlayerRoot");
      this.RoleRoot.transform.parent = GameObject.Find("DanceRoot").transform;
      this.RoleRoot.transform.localPosition = new Vector3(0.0f, 0.108f, 2.638f);
      if (this.RoleRoot != null)
        this.isLoadStage = true;
    }

    public void CameraRenderTexture()
    {
      // Only the first call takes Camera.main and allocates a 1080x720 texture with a 24-bit depth
      // buffer, and later calls keep both.
      if (this.m_MainCamera == null)
      {
        this.m_MainCamera = Camera.main;
        this.tempRender = RenderTexture.GetTemporary(1080, 720, 24);
        this.m_MainCamera.targetTexture = this.tempRender;
      }
    }

    private void LoadCharacter()
    {
      for (int index = 0; index < SelectRole.RoleCount; ++index)
      {
        // Array slot index maps to config id index+5: slot 0 gives num 1 and id 5.
        uint num = (uint) (index + 1);
        List<string> actionNameList = new List<string>();
        actionNameList.Add(Config_t_default_fashion.Singleton.GetAction1(num + 4U));
        actionNameList.Add(Config_t_default_fashion.Singleton.GetAction2(num + 4U));
        Player player = new Player(num + 4U, actionNameList);
        if (this.characterArray[index] == null)
          this.characterArray[index] = player;
        // Every player starts loading even when its slot is already filled, and each load's
        // callback is counted.
        player.BeginLoad(new System.Action(this.LoadCharacterCallback));
      }
    }

    private void LoadCharacterCallback()
    {
      ++this.loadedRoleCount;
      // Only the callback that brings the count to RoleCount does the setup below.
      if (this.loadedRoleCount != SelectRole.RoleCount)
        return;
      this.isLoadCharacter = true;
      if (this.characterArray == null)
        return;
      int index = 0;
      for (int length = this.characterArray.Length; index < length; ++index)
      {
        this.characterArray[index].stateController = null;
        GameObject gameObject = this.characterArray[index].gameObject;
        gameObject.layer = (int)CameraLayer.Character;
        gameObject.transform.SetParent(this.RoleRoot.transform);
        gameObject.transform.localEulerAngles = Vector3.one;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        SkinnedMeshRenderer[] componentsInChildren = this.characterArray[index].gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (componentsInChildren != null)
        {
          int i = 0;
          for (int count = componentsInChildren.Length; i < count; ++i)
            componentsInChildren[i].updateWhenOffscreen = true;
        }
        // Models stay hidden until OnClickRay shows one.
        gameObject.SetActive(false);
      }
    }

    private IEnumerator LoadUI()
    {
      IEnumerator itor = UIManager.ShowUIAsync(UIFlag.ui_create_role_new);
      while (itor.MoveNext())
        yield return null;
    }

    /// <summary>
    /// Resets the pending timer, then hides the previous model and shows the new one. For example,
    /// with current 2 and a click on 3, slot 1 is hidden and slot 2 shown. Clicking the current
    /// index only replays the animation.
    /// </summary>
    private void OnClickRay(uint modelIndex)
    {
      this.aniWaitTime = 0.0f;
      this.timeCount = 0.0f;
      if (SelectRole.currSelectRoleIndex != modelIndex)
      {
        if (SelectRole.currSelectRoleIndex != 0U)
          this.characterArray[(int) SelectRole.currSelectRoleIndex - 1].gameObject.SetActive(false);
        SelectRole.currSelectRoleIndex = modelIndex;
        this.characterArray[(int) SelectRole.currSelectRoleIndex - 1].gameObject.SetActive(true);
        this.PlayCharacterAni();
      }
      else
        this.PlayCharacterAni();
    }

    private void PlayCharacterAni()
    {
      if (SelectRole.currSelectRoleIndex == 0U)
        return;
      // Plays the second action first and stores its clip length so that Update can switch to the
      // first action afterwards.
      string action2 = Config_t_default_fashion.Singleton.GetAction2(SelectRole.currSelectRoleIndex + 4U);
      this.characterArray[(int) SelectRole.currSelectRoleIndex - 1].PlayCommonAnim(action2);
      this.currAniState = this.characterArray[(int) SelectRole.currSelectRoleIndex - 1].CurrentAnimState;
      this.aniWaitTime = this.currAniState.length;
    }

    /// <summary>
    /// Returns true when the selection is outside 1..RoleCount, which includes the "none" value 0.
    /// </summary>
    public static bool isIndexCurrent()
    {
      return SelectRole.currSelectRoleIndex > SelectRole.RoleCount || SelectRole.currSelectRoleIndex < 1U;
    }

    public void Update()
    {
      // A wait time of zero means no follow-up animation is pending.
      if (this.aniWaitTime == 0.0f)
        return;
      // Unscaled time, so Time.timeScale does not stretch the wait.
      this.timeCount += Time.unscaledDeltaTime;
      if (this.timeCount < this.aniWaitTime)
        return;
      // Cleared before playing so that the first action runs once per click.
      this.timeCount = 0.0f;
      this.aniWaitTime = 0.0f;
      if (SelectRole.currSelectRoleIndex == 0U)
        return;
      string action1 = Config_t_default_fashion.Singleton.GetAction1(SelectRole.currSelectRoleIndex + 4U);
      this.characterArray[(int) SelectRole.currSelectRoleIndex - 1].PlayCommonAnim(action1);
    }

    public void OnGUI()
    {
    }

    public void LateUpdate()
    {
    }

    /// <summary>
    /// Camera and render texture are dereferenced without checks, so CameraRenderTexture must have
    /// run before Dispose.
    /// </summary>
    public void Dispose()
    {
      this.isLoadCharacter = false;
      if (this.characterArray != null)
      {
        int index = 0;
        for (int length = this.characterArray.Length; index < length; ++index)
        {
          this.characterArray[index].Destroy();
          this.characterArray[index] = null;
        }
        this.characterArray = null;
      }
      Object.Destroy(this.RoleRoot);
      this.RoleRoot = null;
      // A new delegate for the same method and target compares equal, so this removes the listener
      // added in Start.
      Messenger<uint>.RemoveListener("RaySelectRoleUI", new Callback<uint>(this.OnClickRay));
      this.m_MainCamera.enabled = true;
      this.m_MainCamera.targetTexture = null;
      this.m_MainCamera = null;
      this.m_MusicAudio.clip = null;
      this.m_MusicAudio.loop = false;
      GameDefine.Mono.StopAllCoroutines();
      this.timeCount = 0.0f;
      this.aniWaitTime = 0.0f;
      this.tempRender.Release();
      this.tempRender = null;
    }
  }
}
