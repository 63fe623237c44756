/*
 * Shows one player model with a baby in a preview, reusing the couple card logic for a single
 * model. Reset rebuilds the unlocked card list, destroys the current models and starts LoadModel.
 * LoadModel spawns models through the GUI module, keeps the owner and the first baby, plays the
 * idle card and then calls the caller's callback. Outside mount mode, Update cycles unlocked cards
 * on the owner with no partner every few seconds. Callers can also put costume items on the baby
 * or take them off, with a short try-on animation chosen by clothing slot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 编辑界面的双人动作展示
/// </summary>
public class AnimationPlayerBaby : MonoBehaviour
{
    /// <summary>
    /// Seconds between automatic card plays, checked against m_timer.
    /// </summary>
    private const float IdleDuration = 3;

    /// <summary>
    /// Unlocked couple cards other than the idle card, kept sorted by ascending CardID.
    /// </summary>
    private List<Dance.AnimationCard> m_cards = new List<Dance.AnimationCard>();
    /// <summary>
    /// The type-2 card, which counts as unlocked regardless of actionIds; it is created once and
    /// played by PlayIdle.
    /// </summary>
    private Dance.AnimationCard m_idleCard;
    private Dance.AnimationCard loversClothsAnim;
    private NewPlayer.UIPlayer m_owner;
    public enum AnimationType
    {
        None ,
        AnimCard,
        AnimCoupleCloths,
        AnimMount,
    }
    public AnimationType _AnimType = AnimationType.AnimCard;
    private int m_cardIndex;
    private float m_timer;
    private System.Action m_callback;

    private bool m_selfIsAsker;

    public bool m_PlayOver = true;
    /// <summary>
    /// The first baby returned by the loader; the costume methods act only on it.
    /// </summary>
    private Baby.Baby m_baby;

    // 媒婆镜头整体移动
    private Vector3 m_CameraPos;
    public static uint nullBabyModelId = 999999;


    #region 重置/设置 动作
    /// <summary>
    /// The type-2 config becomes the idle card once. Other ids are added when they are listed in
    /// actionIds and absent, and are removed and destroyed when no longer listed. Example: configs
    /// 200 (type 2) and 201 with empty actionIds give idle card 200 and no cycled cards.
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
        // The lower CardID sorts first, because the comparator returns a negative value for a
        // smaller id.
        m_cards.Sort(delegate (Dance.AnimationCard a, Dance.AnimationCard b)
        {
            return (int)(a.CardID - b.CardID);
        });

    }

    //需要宝宝
    public void ShowPlayerAndSon(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID, List<ClientData.ClientItemData> coupleEquip, uint baby1ModelId,  List<uint> baby1Equip, List<uint> actionIds, Action callback, bool isShowMount = false)
    {
        // Single-baby entry point: the second baby slot gets the sentinel id and null equipment.
        Reset(ownerModelID, ownerEquip, coupleModelID, coupleEquip, baby1ModelId, baby1Equip, nullBabyModelId, null, actionIds, callback, isShowMount);
    }


    //需要宝宝
    public void Reset(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID, List<ClientData.ClientItemData> coupleEquip, uint baby1ModelId, List<uint> baby1Equip, uint baby2ModelId, List<uint> baby2Equip, List<uint> actionIds, Action callback, bool isShowMount = false)
    {
        m_callback = callback;
        // Cards are refreshed and the current models destroyed before the new load starts, so the
        // loader's callback fills cleared fields.
        ResetCards(actionIds);
        Dispose();
        this.StartCoroutine(LoadModel(ownerModelID, ownerEquip, coupleModelID, baby1ModelId, baby1Equip, baby2ModelId, baby2Equip, coupleEquip, isShowMount));

    }

    IEnumerator LoadModel(uint ownerModelID, List<ClientData.ClientItemData> ownerEquip, uint coupleModelID, uint baby1ModelId, List<uint> baby1Equip, uint baby2ModelId, List<uint> baby2Equip, List<ClientData.ClientItemData> coupleEquip, bool isShowMount)
    {
        uint loversIndex = CheckLoversClothsAnim(ownerEquip, coupleEquip);
        // True only when both baby slots are the sentinel. The AnimCoupleCloths mode is
        // handled like the card mode in the switch below.
        bool isHaveBaby = baby1ModelId == nullBabyModelId && baby2ModelId == nullBabyModelId;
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
        
        // Baby ids are unsigned, so this test catches only 0, which is replaced by the sentinel
        // before loading; the mode was already chosen above using the original id.
        if (baby1ModelId <= 0)
        {
            baby1ModelId = AnimationCouple.nullBabyModelId;
        }
        yield return GameDefine.Mono.StartCoroutine(Common.AppInterface.GUIModule.ShowCoupleAndBabyModels(ownerModelID, ownerEquip, coupleModelID, coupleEquip,  baby1ModelId,
            baby1Equip,  baby2ModelId, baby2Equip,
            (ownerCha, coupleCha, b1, b2) =>
            {
                // Only the owner, with its role camera, and the first baby are stored; playback
                // and Update use the owner alone.
                ownerCha.CreateRoleCamera();
                m_owner = ownerCha;
                m_baby = b1;
            }));
        // Waits one more frame before playback starts.
        yield return null;

        switch (_AnimType)
        {
            case AnimationType.AnimCard:
            // Matching-outfit mode shares the card case: the idle card plays, then the callback
            // runs.
            case AnimationType.AnimCoupleCloths:
            {
                PlayIdle();
                if (m_callback != null)
                    m_callback();
            }
                break;

            case AnimationType.AnimMount:
            {
                // Mount mode skips the idle card and only notifies the caller.
                if (m_callback != null)
                    m_callback();
            }
               break;
        }
    }
    #endregion

    #region 播放动作
    public void PlayIdle()
    {

        PlayCardAnim(m_idleCard, null);
    }

    private void PlayCardAnim(Dance.AnimationCard animCard, Action onFinished)
    {
      
        // The owner drives every card with a null partner model.
        m_owner.model.PlayCoupleCardAnim(animCard, null, onFinished);
        
    }

    public void PlayOverResetCamera()
    {
        // Reattaches the owner's camera to the owner's parent. The saved position is applied only
        // when it is not the zero vector.
        m_owner.playerCamer.transform.parent = m_owner.parent;
        if (m_CameraPos != Vector3.zero)
        {
            m_owner.playerCamer.transform.localPosition = m_CameraPos;
        }

        m_owner.ResetCameraFOVValue();

        
    }
    #endregion
    private void Update()
    {
        if (_AnimType != AnimationType.AnimMount)
        {
            // Requires the owner, at least one unlocked card and IdleDuration seconds since the
            // last play; afterwards the index advances only while the owner is in an idle state.
            if (m_owner != null && m_cards.Count > 0 && Time.time - m_timer > IdleDuration)
            {
                //UIPlayer中播动作需要stateCotnroller切换到对应的动作状态才能播动作。不切换，动作拿到是别人的动作，会导致骨骼变形
                if (m_owner.model.stateController.CurrState.State == Dance.Behavior.eCharState.AskerCoupleAnimIdle ||
                    m_owner.model.stateController.CurrState.State == Dance.Behavior.eCharState.ReceiveCoupleAnimIdle)
                {
                    // After cards have been removed, a stale index fails this check, plays
                    // nothing, and the increment below wraps it to 0.
                    if (CardIndex >= 0 && CardIndex < m_cards.Count)
                    {
                        PlayCardAnim(m_cards[CardIndex], PlayIdle);
                        m_timer = Time.time;
                    }

                    CardIndex++;
                }
            }
        }
    }

    //双人模型动画切换过程中先使用dispose，让所有模型隐藏
    public void DestroyUICharacter()
    {
        // Destroys the owner, its role camera, its player-manager slot and the baby. Clearing each
        // field makes repeated calls do nothing.
        if (m_owner != null)
        {
            m_owner.Destroy();
            m_owner.DestroyRoleCamera();
            Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_owner.number);
            m_owner = null;
        }
       
        if (m_baby!=null)
        {
            m_baby.Destroy();
            m_baby = null;
            
        }

        
    }

    public NewPlayer.UIPlayer Character
    {
        get { return m_owner; }
    }
    

    public bool PlayOver
    {
        get { return m_PlayOver; }
    }

    //调用在怀情书界面销毁前销毁，因为最后调用的是错的双人动作，会导致骨骼出现问题
    public void Destroy()
    {
        // Unity destroys the component at the end of the frame, so the card cleanup below still
        // runs before OnDestroy removes the models.
        Destroy(this);

        for (int i = 0; i < m_cards.Count; i++)
        {
            m_cards[i].Destroy();
        }
        m_cards.Clear();
        if (loversClothsAnim != null)
        {
            loversClothsAnim.Destroy();
            loversClothsAnim = null;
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
            // Clamps, then wraps. With 2 cards, setting 2 gives 0 and setting -1 gives 0; with no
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
    uint CheckLoversClothsAnim(List<ClientData.ClientItemData> player1, List<ClientData.ClientItemData> player2)
    {
        Dictionary<uint, uint> loversClos = new Dictionary<uint, uint>();
        for (int i = 0; i < player1.Count; i++)
        {
            uint loversIndex = Config_t_lovers_intimacy.Singleton.GetLoversClothsIndex(player1[i].ItemID);
            if (loversIndex != 0)
            {
                loversClos[player1[i].ItemID] = loversIndex;
                return loversIndex;
            }
        }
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

    public Baby.Baby PlayerBaby
    {
        get { return m_baby; }
    }

    /// <summary>
    /// Forwards to the baby overload only when a baby has been loaded.
    /// </summary>
    public void PutOnOneCostumes(ClientData.ClientItemData item)
    {
        if (m_baby != null)
        {
            PutOnOneCostumes(m_baby,item);
        }
    }

    void PutOnOneCostumes(Baby.Baby baby, ClientData.ClientItemData item)
    {
        // Acts only when the baby has finished loading and the item matches the baby's sex;
        // otherwise nothing changes. The costume loads by item id, and the try-on animation is
        // chosen by the item's cloth position.
        if (baby != null && baby.IsLoadComplete && item != null && item.ComparedToSex(baby.BabySex))
        {
            baby.LoadAndPutOnCostume(new List<uint>() { item.ItemID});
            PlayModleTryOnAnimation(baby, (ClientData.ItemCloth_3rdType)item.GetClothPos());
        }
    }

    private void PlayModleTryOnAnimation(Baby.Baby model, ClientData.ItemCloth_3rdType type)
    {
        // Coat and full outfits share one state, and hair, top, face and finish share another.
        // Shoes, leglet and socks share a third, and pants have their own. The other listed slots,
        // and any unlisted value, play nothing.
        switch (type)
        {
            //上衣
            case ClientData.ItemCloth_3rdType.Coat:
            case ClientData.ItemCloth_3rdType.All:
                model.PlayOnceOptionalAnimState("child_sc_shangyi");
                break;
            //头套
            case ClientData.ItemCloth_3rdType.Hair:
            case ClientData.ItemCloth_3rdType.Top:
            case ClientData.ItemCloth_3rdType.Face:
            case ClientData.ItemCloth_3rdType.Finish:
                model.PlayOnceOptionalAnimState("child_sc_faxing");
                break;
            //鞋
            case ClientData.ItemCloth_3rdType.Shoes:
            case ClientData.ItemCloth_3rdType.Leglet:
            case ClientData.ItemCloth_3rdType.Socks:
                model.PlayOnceOptionalAnimState("child_sc_xiezi");
                break;
            //裤子
            case ClientData.ItemCloth_3rdType.Pants:
                model.PlayOnceOptionalAnimState("child_sc_kuzi");
                break;
            case ClientData.ItemCloth_3rdType.UpBody:
            case ClientData.ItemCloth_3rdType.AllBody:
            case ClientData.ItemCloth_3rdType.LeftShoulder:
            case ClientData.ItemCloth_3rdType.RightShoulder:
            case ClientData.ItemCloth_3rdType.Wing:
            case ClientData.ItemCloth_3rdType.Badge:
            case ClientData.ItemCloth_3rdType.Skin:
                break;
        }
    }

    public void PutOffOneCostumes(ClientData.ClientItemData item)
    {
        if (m_baby != null)
        {
            PutOffOneCostumes(m_baby,item);
        }
    }

    public void PutOffOneCostumes(Baby.Baby baby,ClientData.ClientItemData item)
    {
       
        // Removal goes by the slot stored in the item config's f_Type2, not by item id, and
        // happens only when the item matches the baby's sex.
        if(baby!=null&&baby.IsLoadComplete && item != null)
        {
            if(item.ComparedToSex(baby.BabySex))
            baby.PutOffOneCostume((ClientData.ItemCloth_3rdType)item.ConfigData.f_Type2);
        }
    }
}
