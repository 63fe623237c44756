/*
 * Drives the two-player action preview. Reset stops any unfinished load, rebuilds the list of
 * unlocked couple action cards, destroys the current models and starts LoadModel. LoadModel spawns
 * the owner, the partner and any babies through the GUI module and picks a mode. Outside mount
 * mode, Update plays the next unlocked card every few seconds while the owner is in a couple idle
 * state, then returns to the idle card. In matching-outfit mode a dedicated card plays once with
 * the owner's camera attached to the card's camera node, then idle resumes; m_selfIsAsker decides
 * which model drives each paired animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 编辑界面的双人动作展示
/// </summary>
public class AnimationCouple : MonoBehaviour
{

   /// <summary>
   /// Seconds that must pass since the last automatic card play, as recorded in m_timer, before
   /// Update starts the next card.
   /// </summary>
   private const float IdleDuration = 3;

    /// <summary>
    /// Unlocked couple cards other than the idle card. ResetCards keeps them sorted by ascending
    /// CardID, and Update plays them in that order.
    /// </summary>
    private List<Dance.AnimationCard> m_cards = new List<Dance.AnimationCard>();
    /// <summary>
    /// The card whose config has f_anim_type 2. It counts as unlocked whatever actionIds holds, is
    /// created once, is kept across later ResetCards calls and is what PlayIdle plays.
    /// </summary>
    private Dance.AnimationCard m_idleCard;
    /// <summary>
    /// Card for matching outfits. Each couple-cloths load destroys the previous one before creating
    /// a new one, and Destroy also releases it.
    /// </summary>
    private Dance.AnimationCard loversClothsAnim;
    private NewPlayer.UIPlayer m_owner;
    private NewPlayer.UIPlayer m_couple;
    public enum AnimationType
    {
        None,
        AnimCard,
        AnimCoupleCloths,
        AnimMount,
    }
     public AnimationType _AnimType = AnimationType.AnimCard;
    private int m_cardIndex;
    private float m_timer;
    private System.Action m_callback;
    /// <summary>
    /// Handle of the running LoadModel, kept so the next Reset can stop it before starting another.
    /// </summary>
    private Coroutine m_loadRoutine;

    /// <summary>
    /// True when the owner's model drives paired animations with the partner as the second model;
    /// false makes the partner drive them.
    /// </summary>
    private bool m_selfIsAsker;

    /// <summary>
    /// Set false when the matching-outfit card starts; its finish callback sets it back to true,
    /// which ends LoadModel's wait loop.
    /// </summary>
    public bool m_PlayOver = true;
    private Baby.Baby m_baby1, m_baby2;

    // 媒婆镜头整体移动
    private Vector3 m_CameraPos;
    /// <summary>
    /// Passed in place of a baby model id by the Reset overloads that take fewer babies; LoadModel
    /// compares both baby ids against it.
    /// </summary>
    public static uint nullBabyModelId = 999999;


    #region 重置/设置 动作
    /// <summary>
    /// Syncs m_cards with the unlocked set. Example: configs 100 (type 2), 101 and 102 with
    /// actionIds {101} make 100 the idle card, add 101 if it is absent, and remove and destroy 102
    /// if it was held. Cards are added only when absent, so repeating a call with the same ids
    /// changes nothing.
    /// </summary>
    public void ResetCards(List<uint> actionIds)
    {
        List<Item_t_animation_card> cards = ClientData.ActionCardData.GetActionCardListByType(ClientData.eActionCardType.Couple, ClientData.eSingleDouble.Double);
        for (int i = 0; i < cards.Count; i++)
        {
            Item_t_animation_card cardConfig = cards[i];
            bool isLoveLetterCard = cardConfig.f_anim_type == 2;
            bool isUnLocked = actionIds.Contains(cardConfig.f_id) || isLoveLetterCard;
            Dance.AnimationCard animCard = m_cards.Find(ac => ac.CardID == cardConfig.f_id);
            if (isUnLocked)
            {
                if (isLoveLetterCard)
                {
                    if (m_idleCard == null)
                    {
                        m_idleCard = new Dance.CoupleAnimationCard(cardConfig.f_id);
                    }
                }
                else
                {
                    if (animCard == null)
                    {
                        m_cards.Add(new Dance.CoupleAnimationCard(cardConfig.f_id));
                    }
                }
            }
            else
            {
                if (animCard != null)
                {
                    m_cards.Remove(animCard);
                    animCard.Destroy();
                }
            }
        }
        // The comparator subtracts ids, so the lower CardID comes first; for example, 101 against
        // 103 gives a negative result and 101 sorts first.
        m_cards.Sort(delegate (Dance.AnimationCard a, Dance.AnimationCard b)
        {
            return (int)(a.CardID - b.CardID);
        });

    }

    //不需要宝宝
    public void Reset(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID, List<ClientData.ClientItemData> coupleEquip, List<uint> actionIds, Action callback, bool isShowMount = false)
    {
        // No-baby overload: both baby slots receive the sentinel id with null equipment.
        Reset(ownerModelID, ownerEquip, coupleModelID, coupleEquip, nullBabyModelId, null, nullBabyModelId, null, actionIds, callback, isShowMount);

    }

    //需要宝宝
    public void Reset(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID, List<ClientData.ClientItemData> coupleEquip, uint baby1ModelId, List<uint> baby1Equip, List<uint> actionIds, Action callback, bool isShowMount = false)
    {
        Reset(ownerModelID, ownerEquip, coupleModelID, coupleEquip, baby1ModelId, baby1Equip, nullBabyModelId, null, actionIds, callback, isShowMount);
    }

    //需要宝宝
    public void Reset(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID, List<ClientData.ClientItemData> coupleEquip, uint baby1ModelId, List<uint> baby1Equip, uint baby2ModelId, List<uint> baby2Equip, List<uint> actionIds, Action callback, bool isShowMount = false)
    {
        m_callback = callback;
        // Stopping an unfinished load first, and marking play over, keeps two loaders from
        // assigning models to the same fields.
        if (m_loadRoutine != null)
        {
            StopCoroutine(m_loadRoutine);
            m_loadRoutine = null;
            m_PlayOver = true;
        }
        // Cards are refreshed and the old models destroyed before the new load starts, so the
        // loader's callback fills cleared fields.
        ResetCards(actionIds);
        Dispose();
        m_loadRoutine = this.StartCoroutine(LoadModel(ownerModelID, ownerEquip, coupleModelID,baby1ModelId, baby1Equip, baby2ModelId, baby2Equip, coupleEquip, isShowMount));

    }

    IEnumerator LoadModel(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID,  uint baby1ModelId, List<uint> baby1Equip, uint baby2ModelId, List<uint> baby2Equip, List<ClientData.ClientItemData> coupleEquip, bool isShowMount)
    {
        uint loversIndex = CheckLoversClothsAnim(ownerEquip,coupleEquip);
        bool isHaveBaby = baby1ModelId == nullBabyModelId && baby2ModelId == nullBabyModelId;
        // Mount mode overrides couple-outfit mode. If neither applies, _AnimType is reset to
        // AnimCard.
        bool isMount = isShowMount;
        if (isMount)
        {
            _AnimType = AnimationType.AnimMount;
        }
        else
        {
            if (isHaveBaby && loversIndex != 0)
            {
                _AnimType = AnimationType.AnimCoupleCloths;
            }
            else
            {
                _AnimType = AnimationType.AnimCard;
            }
        }

        // The loader runs on GameDefine.Mono while this routine waits for it. Its callback stores
        // the four spawned characters and creates the owner's role camera, which the
        // matching-outfit case later reparents.
        yield return GameDefine.Mono.StartCoroutine(Common.AppInterface.GUIModule.ShowCoupleAndBabyModels(ownerModelID, ownerEquip,coupleModelID, coupleEquip,  baby1ModelId,baby1Equip,baby2ModelId, baby2Equip,
            (ownerCha, coupleCha,b1,b2) =>{
                ownerCha.CreateRoleCamera( );
                m_owner = ownerCha;
                m_couple = coupleCha;
                m_baby1 = b1;
                m_baby2 = b2;
                // In matching-outfit mode with a mixed-sex pair, the girl's model is set to unit
                // scale. PlayOverResetCamera undoes this with ResetModelScale under the same sex
                // check.
                if (_AnimType == AnimationType.AnimCoupleCloths && m_owner.model.PlayerSex != m_couple.model.PlayerSex)
                {
                    if (m_owner.model.PlayerSex == ClientData.Sex_Type.Girl)
                    {
                        m_owner.model.transform.localScale = Vector3.one;
                    }
                    if (m_couple.model.PlayerSex == ClientData.Sex_Type.Girl)
                    {
                        m_couple.model.transform.localScale = Vector3.one;
                    }
                }
        }));
        yield return null;
        // In a mixed pair the boy is the asker, so the owner asks only when it is a boy. In a
        // same-sex pair the owner asks. With no partner the flag is false.
        if (m_couple != null)
        {
            if (m_owner.model.PlayerSex != m_couple.model.PlayerSex)
            {
                m_selfIsAsker = m_owner.model.PlayerSex == ClientData.Sex_Type.Boy;
            }
            else
            {
                m_selfIsAsker = true;
            }
        }
        else
        {
            m_selfIsAsker = false;
        }

        switch (_AnimType)
        {
            case AnimationType.AnimCard:
            {
                // PlayIdle uses both models, so it is skipped when no partner was spawned; the
                // callback still runs.
                if (m_couple != null)
                    PlayIdle();
                if (m_callback != null)
                    m_callback();
            }
                break;

            case AnimationType.AnimCoupleCloths:
            {
                 Item_t_lovers_intimacy config = Config_t_lovers_intimacy.Singleton.GetConfig(loversIndex);
                 bool isLoadAnimCard = false;
                 // Any card left from an earlier load is destroyed before a new one replaces it.
                 if (loversClothsAnim != null)
                 {
                     loversClothsAnim.Destroy();
                     loversClothsAnim = null;
                 }

                 loversClothsAnim = new Dance.AnimationCard(config.f_CardID);
                 loversClothsAnim.LoadAnimation(() =>
                 {
                     isLoadAnimCard = true;
                 });
                 // Polls once per frame until the card's animation has loaded; the caller's
                 // callback runs only after that.
                 while (!isLoadAnimCard)
                 {
                     yield return null;
                 }

                 if (m_callback != null)
                     m_callback();


                 NewPlayer.UIPlayer playerMode1 = m_selfIsAsker ? m_owner : m_couple;
                 NewPlayer.UIPlayer playerMode2 = m_selfIsAsker ? m_couple : m_owner;


                 m_PlayOver = false;
                 // The asker's model plays the outfit card with the other model as its partner.
                 // The finish callback ends the wait loop further down.
                 playerMode1.model.PlayCoupleCardAnim(loversClothsAnim, playerMode2.model, () =>
                 {
                     if (!m_PlayOver)
                     {
                         m_PlayOver = true;
                     }
                 });


                 // The card's spawned object appears asynchronously, so the routine waits for it
                 // before looking up the camera node.
                 while (playerMode1.model.CardItemObj == null)
                 {
                     yield return null;
                 }

                 // If the card object has a child named Camera, the owner camera's local position
                 // is saved and the camera is parented to that node at zero offset, so it follows
                 // the card's camera. Without such a child the camera stays where it is.
                 Transform CameraTrans = playerMode1.model.CardItemObj.transform.Find("Camera");
                 if (CameraTrans != null)
                 {
                     m_CameraPos = m_owner.playerCamer.transform.localPosition;
                     m_owner.playerCamer.transform.parent = CameraTrans;
                     m_owner.playerCamer.transform.localPosition = Vector3.zero;
                     m_owner.playerCamer.transform.localRotation = Quaternion.identity;
                 }

                 while (!m_PlayOver)
                 {
                     yield return null;
                 }

                 // Once play is over, the camera and model scales are restored and the idle card
                 // starts.
                 PlayOverResetCamera();
                 PlayIdle();
            }
                break;
            case AnimationType.AnimMount:
            {
                if (m_callback != null)
                    m_callback();
            }
                break;
        }
    }
    #endregion

    #region 播放动作
    /// <summary>
    /// Plays the idle card with no finish callback. Update passes this method as the finish
    /// callback of every card it plays, so each card returns to idle.
    /// </summary>
    public void PlayIdle()
    {

        PlayCardAnim(m_idleCard, null);
    }

    private void PlayCardAnim(Dance.AnimationCard animCard, Action onFinished)
    {
        if (m_selfIsAsker)
        {
            m_owner.model.PlayCoupleCardAnim(animCard, m_couple.model, onFinished);
        }
        else
        {
            m_couple.model.PlayCoupleCardAnim(animCard, m_owner.model, onFinished);
        }
    }

    public void PlayOverResetCamera()
    {
        NewPlayer.UIPlayer playerMode1 = m_selfIsAsker ? m_owner : m_couple;
        NewPlayer.UIPlayer playerMode2 = m_selfIsAsker ? m_couple : m_owner;

        // Reattaches the owner's camera to the owner's parent and restores the position saved in
        // LoadModel. A zero vector counts as nothing saved, and then the position is left as it
        // is.
        m_owner.playerCamer.transform.parent=m_owner.parent;
        if (m_CameraPos != Vector3.zero)
        {
            m_owner.playerCamer.transform.localPosition = m_CameraPos;
        }

        m_owner.ResetCameraFOVValue();

        // Mirrors the unit scale set in LoadModel: for a mixed-sex pair, the girl's model scale is
        // reset.
        if (playerMode1.model.PlayerSex != playerMode2.model.PlayerSex)
        {
            if (playerMode1.model.PlayerSex == ClientData.Sex_Type.Girl)
            {
                playerMode1.model.ResetModelScale();
            }
            if (playerMode2.model.PlayerSex == ClientData.Sex_Type.Girl)
            {
                playerMode2.model.ResetModelScale();
            }
        }
    }
    #endregion
    private void Update()
    {
        if (_AnimType != AnimationType.AnimMount)
        {
            // Runs once both characters exist, at least one card is unlocked and IdleDuration
            // seconds have passed since the last play. m_timer starts at 0, so the first card can
            // play as soon as the owner reaches an idle state.
            if (m_owner != null && m_couple != null && m_cards.Count > 0 && Time.time - m_timer > IdleDuration)
            {
                //UIPlayer中播动作需要stateCotnroller切换到对应的动作状态才能播动作。不切换，动作拿到是别人的动作，会导致骨骼变形
                if (m_owner.model.stateController.CurrState.State == Dance.Behavior.eCharState.AskerCoupleAnimIdle ||
                    m_owner.model.stateController.CurrState.State == Dance.Behavior.eCharState.ReceiveCoupleAnimIdle)
                {
                    // The index can exceed the list when ResetCards has removed cards since the
                    // last play. That tick then plays nothing, and the increment below wraps the
                    // index to 0.
                    if (CardIndex >= 0 && CardIndex < m_cards.Count)
                    {
                        PlayCardAnim(m_cards[CardIndex], PlayIdle);
                        m_timer = Time.time;
                    }

                    // The index advances only while the owner is in an idle state, so no card is
                    // skipped while another plays.
                    CardIndex++;
                }
            }
        }
    }
    //双人模型动画切换过程中先使用dispose，让所有模型隐藏
    public void DestroyUICharacter()
    {
        // Destroys each spawned character and frees its player-manager slot by number before
        // clearing the field. Because the fields are cleared, a second call does nothing.
        if (m_owner != null)
        {
            m_owner.Destroy();
            m_owner.DestroyRoleCamera();
            Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_owner.number);
            m_owner = null;
        }
        if (m_couple != null)
        {
            m_couple.Destroy();
            m_couple.DestroyRoleCamera();
            Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_couple.number);
            m_couple = null;
        }
        if (m_baby1 != null)
        {
            m_baby1.Destroy();
            m_baby1= null;
        }
        if (m_baby2 != null)
        {
            m_baby2.Destroy();
            m_baby2=null;
        }
    }

    public NewPlayer.UIPlayer Character
    {
        get { return m_owner; }
    }

    public NewPlayer.UIPlayer CoupleCharacter
    {
        get { return m_couple; }
    }

    public bool PlayOver
    {
        get { return m_PlayOver; }
    }

    //调用在怀情书界面销毁前销毁，因为最后调用的是错的双人动作，会导致骨骼出现问题
    public void Destroy()
    {
        // Unity destroys the component at the end of the frame, so the card cleanup below still
        // runs; OnDestroy then destroys the characters.
        Destroy(this);

        for (int i = 0; i < m_cards.Count; i++)
        {
            m_cards[i].Destroy();
        }
        m_cards.Clear();
        if(loversClothsAnim!=null)
        {
            loversClothsAnim.Destroy();
            loversClothsAnim=null;
        }
    }

    private void Dispose()
    {
        DestroyUICharacter();
    }

    private void OnDestroy()
    {
        Dispose();
    }

    private int CardIndex
    {
        get { return m_cardIndex; }
        set
        {
            // Clamps, then wraps. With 3 cards, setting 3 gives 0 and setting -1 gives 0; with no
            // cards, every value becomes 0.
            m_cardIndex = Mathf.Clamp(value, 0, m_cards.Count);
            if (m_cardIndex >= m_cards.Count)
            {
                m_cardIndex = 0;
            }
        }
    }
    
    /// <summary>
    ///     检测情侣服装对应的双人动作，返回替换的值，没有则返回0
    /// </summary>
    uint CheckLoversClothsAnim(List<ClientData.ClientItemData> player1,List<ClientData.ClientItemData> player2)
    {
        Dictionary<uint, uint> loversClos = new Dictionary<uint, uint>();
        // Records every item in player1 that has a lovers index; the player2 loop below returns an
        // index only when the partner's matching item has the same lovers index, otherwise 0.
        for (int i = 0; i < player1.Count; i++)
        {
            uint loversIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(player1[i].ItemID);
            if (loversIndex != 0)
            {
                loversClos[player1[i].ItemID] = loversIndex;
            }
        }
        // Items pair up by position. Example: player1 [A with index 7, B with 0] and player2 [C
        // with 7, D with 0] return 7 at j = 0. If player2 is [D, C], j = 1 checks B, which is not
        // in the map, so the result is 0.
        for (int j = 0; j < player2.Count; j++)
        {
            uint loversIndex =
                Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(player2[j].ItemID);
            if (loversIndex != 0 && j < player1.Count && loversClos.ContainsKey(player1[j].ItemID))
            {
                if (loversClos[player1[j].ItemID] == loversIndex)
                {
                    return loversIndex;
                }
            }
        }
        return 0;
    }
}
