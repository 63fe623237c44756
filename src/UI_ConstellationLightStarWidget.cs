/*
 * Draws the top panel of the constellation view: a progress label and ring, the star map with its
 * connecting lines, and a background scene model. Reset counts the finished stars, updates the
 * label and ring, then calls ShowCurrentStarSign, which moves every star and line back into hidden
 * pools and places them again from the current sign's star data. Star and line objects are reused
 * from m_PoolsStar and m_PoolsLine, and new ones are created only when a pool is empty. The
 * background model is destroyed and loaded again on each rebuild. The two buttons open the boss
 * drop preview and the room selection window.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using Common;
using JallaRa;
using Common.Messenger;
using Modules.UI;
using ClientData;

public class UI_ConstellationLightStarWidget : UI_BaseWidget
{
    [SerializeField]
    private GameObject m_ParentPools;
    [SerializeField]
    private UIRenderQueueSorter m_modelParent;
    [SerializeField]
    private GameObject m_ParentCell;
    [SerializeField]
    private GameObject m_PrefabLine;   //world偏移X轴上
    [SerializeField]
    private GameObject m_PrefabStar;
    [SerializeField]
    private UISprite m_spriteCircle;
    [SerializeField]
    private UILabel m_labelWhichStar;
    [SerializeField]
    private GameObject m_btnWatchRewards;
    [SerializeField]
    private GameObject m_btnChallengeBoss;

    /// <summary>
    /// Stars shown now go in m_ListStar. Hidden stars wait in m_PoolsStar under m_ParentPools until
    /// GetCellStar reuses them.
    /// </summary>
    private List<UI_ConstellationStarWidget> m_ListStar = new List<UI_ConstellationStarWidget>();
    private List<UI_ConstellationStarWidget> m_PoolsStar = new List<UI_ConstellationStarWidget>();

    /// <summary>
    /// Line sprites follow the same shown list and pool scheme as the stars.
    /// </summary>
    private List<UISprite> m_ListLine = new List<UISprite>();
    private List<UISprite> m_PoolsLine = new List<UISprite>();

    /// <summary>
    /// m_backgroundModel owns the loaded asset, and m_modelBackgroundObj is the instance made from
    /// it. ClearModelBg destroys both.
    /// </summary>
    private EffectAssetItem m_backgroundModel;
    private GameObject m_modelBackgroundObj;

    private void Start()
    {
        UIEventListener.Get(m_btnWatchRewards).onClick = OnClickDropPreviewBtn;
        UIEventListener.Get(m_btnChallengeBoss).onClick = OnClickChallengeBoss;
    }

    private void OnClickDropPreviewBtn(GameObject go)
    {
        var currStarSignData = CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientStarSign>.Singleton.CurrStarSignID);
        var roleSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
        var bossItem = Config_t_star_sign_boss.Singleton.GetConfig(currStarSignData.Config.f_BossID);
        // The drop ID depends on the role's sex. Only the first ID in the '|'-separated list is
        // shown in the preview.
        var dropId = roleSex == Sex_Type.ST_MALE ? bossItem.f_Fight_Boss_DropID_M : bossItem.f_Fight_Boss_DropID_F;
        UI_ItemRewardPreviewWnd.Create(GameHelper.ParseItemList(Config_t_drop.Singleton.GetConfig(uint.Parse(dropId.Split('|')[0])).f_ItemId, false).ToArray());
    }

    private void OnClickChallengeBoss(GameObject go)
    {
        var extendData = new UI_SelectRoomWnd.RoomExtendData();
        extendData.roomType = ESelectRoomType.Star;
        extendData.isInviteEnter = false;
        UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_select_room, UIFlag.ui_constellation, false, extendData, UIFlag.ui_constellation);
    }

    void OnDestroy()
    {
        ClearModelBg();
    }

    public void Reset(uint starId) //刷新上方状态，starId!=0表示领取星星奖励刷新
    {
        var currStarSign = CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
        var currStarSignData = CSingleton<ClientStarSign>.Singleton.GetStarSignData(currStarSign);

        // A star counts as lit when IsFinished is set. Finished stars can be anywhere in the list,
        // because only the count is used.
        int lightStarCount = 0;
        for (int i = 0; i < currStarSignData.m_ListStar.Count; i++)
        {
            if (currStarSignData.m_ListStar[i].IsFinished)
            {
                lightStarCount++;
            }
        }

        // whichStar is the next star to light. With 3 of 5 stars finished it is 4, so the label
        // reads star 4 and the ring fill is 4 / 5 = 0.8.
        int whichStar = lightStarCount + 1;
        string starSignName = currStarSignData.Config.f_StarSignName;
        // When every star is finished, whichStar is one past the count, and the label switches to
        // the all-lit text.
        if (whichStar > currStarSignData.m_ListStar.Count)
        {
            m_labelWhichStar.text = string.Format(Localization.Get("{0}已全部点亮"), starSignName);
        }
        else
        {
            m_labelWhichStar.text = string.Format(Localization.Get("{0}第[44fb33]{1}[-]星"), starSignName, whichStar);
        }
        m_spriteCircle.fillAmount = (float)whichStar / currStarSignData.m_ListStar.Count;

        ShowCurrentStarSign(starId);

        // Both buttons share one parent object, which is shown only when the world map view
        // exists.
        var btnVisible = AppInterface.GUIModule.WorldMapCtrl.View != null;
        m_btnWatchRewards.transform.parent.gameObject.SetActive(btnVisible);
    }

    //回收并移除所有星星
    private void RecycelAllCellStar()
    {
        for (int i = 0, imax = m_ListStar.Count; i < imax; ++i)
        {
            RecycelCellStar(m_ListStar[i]);
        }
        m_ListStar.Clear();
    }

    void ClearModelBg()
    {
        if (m_backgroundModel != null)
        {
            // The asset item is nulled after Destroy, so a second call skips it.
            m_backgroundModel.Destroy();
            m_backgroundModel = null;
        }
        if (m_modelBackgroundObj)
        {
            Destroy(m_modelBackgroundObj);
        }
    }

    void UpdateModelBackground()
    {
        var currStarSign = CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
        var config = Config_t_star_sign.Singleton.GetConfig(currStarSign);
        ClearModelBg();
        // Without a resource name no background is loaded. Any previous background has already
        // been cleared above.
        if (!string.IsNullOrEmpty(config.f_ResourceName))
        {
            m_backgroundModel = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene_StarSign, config.f_ResourceName);
            m_backgroundModel.Load(() =>
            {
                // The instance is created only in the load callback, under the render queue
                // sorter, which is then initialized to sort the new child.
                m_modelBackgroundObj = NGUITools.AddChild(m_modelParent.gameObject, m_backgroundModel.Prefab);
                m_modelBackgroundObj.SetActive(true);
                m_modelParent.Initialize();
            });
        }
        else
        {
            UnityEngine.Debug.LogError("string.IsNullOrEmpty(config.f_ResourceName)");
        }
    }

    //回收连线
    private void RecycelCellLine(UISprite cell)
    {
        // A recycled line is hidden and moved under the pool parent, so it leaves the visible star
        // map.
        cell.cachedGameObject.SetActive(false);
        m_PoolsLine.Add(cell);
        cell.cachedTransform.parent = m_ParentPools.transform;
    }

    //回收并移除所有连线
    private void RecycelAllCellLine()
    {
        for (int i = 0, imax = m_ListLine.Count; i < imax; ++i)
        {
            RecycelCellLine(m_ListLine[i]);
        }
        m_ListLine.Clear();
    }

    //回收
    private void RecycelCellStar(UI_ConstellationStarWidget cell)
    {
        cell.Hide();
        m_PoolsStar.Add(cell);
        cell.cachedTransform.parent = m_ParentPools.transform;
    }

    private UISprite GetCellLine()
    {
        UISprite cell;
        if (m_PoolsLine.Count > 0)
        {
            // Reuse takes from the front of the pool. A new object is created under the pool
            // parent, and the caller moves it into place.
            cell = m_PoolsLine[0];
            m_PoolsLine.RemoveAt(0);
        }
        else
        {
            cell = NGUITools.AddChild(m_ParentPools, m_PrefabLine).GetComponent<UISprite>();
        }
        return cell;
    }

    //星星
    private UI_ConstellationStarWidget GetCellStar()
    {
        UI_ConstellationStarWidget cell;
        if (m_PoolsStar.Count > 0)
        {
            cell = m_PoolsStar[0];
            m_PoolsStar.RemoveAt(0);
        }
        else
        {
            cell = NGUITools.AddChild(m_ParentPools, m_PrefabStar).GetComponent<UI_ConstellationStarWidget>();
        }
        return cell;
    }

    //星星图显示
    private void ShowCurrentStarSign(uint _starID)
    {
        // Both shown lists are emptied into the pools first, so the rebuild reuses objects instead
        // of creating more on every refresh.
        RecycelAllCellStar();
        RecycelAllCellLine();

        var currStarSign = CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
        UpdateModelBackground();

        ClientStarSignData l_oStarSign = CSingleton<ClientStarSign>.Singleton.GetStarSignData(currStarSign);
        for (int i = 0, imax = l_oStarSign.m_ListStar.Count; i < imax; i++)
        {
            UI_ConstellationStarWidget _star = GetCellStar();
            _star.cachedTransform.parent = m_ParentCell.transform;
            _star.cachedTransform.localScale = Vector3.one;
            _star.cachedTransform.localRotation = Quaternion.identity;
            // Each star is placed at the LocalPos from the data, relative to m_ParentCell.
            _star.cachedTransform.localPosition = l_oStarSign.m_ListStar[i].LocalPos;
            _star.Show(l_oStarSign.m_ListStar[i]);
            m_ListStar.Add(_star);

            //连线
            if (l_oStarSign.m_ListStar[i].m_PreStar != null)
            {
                UISprite _line = GetCellLine();
                _line.cachedTransform.parent = m_ParentCell.transform;
                _line.cachedTransform.localScale = Vector3.one;
                // The line sprite starts at the previous star and reaches toward the current star
                // along its local X axis once rotated.
                _line.cachedTransform.localPosition = l_oStarSign.m_ListStar[i].m_PreStar.LocalPos;
                var p1 = l_oStarSign.m_ListStar[i].m_PreStar.LocalPos;
                var p2 = l_oStarSign.m_ListStar[i].LocalPos;
                // Vector3.Angle gives 0 to 180 degrees with no sign, so the angle is negated when
                // the target is lower. For p1 = (0,0) and p2 = (3,-4) the angle is about 53.13,
                // becomes -53.13, and the distance is 5, so the width is 5.
                var angle = Vector3.Angle(Vector3.right, p2 - p1);
                if (p2.y < p1.y)
                {
                    angle = -angle;
                }
                _line.cachedTransform.localRotation = Quaternion.Euler(0, 0, angle);

                // The width is the distance rounded down to a whole number, since the sprite width
                // takes an integer.
                var distanceWorld = Mathf.FloorToInt(Vector3.Distance(p1, p2));
                // A line is shown only when its previous star is finished, so lit paths appear as
                // stars complete.
                _line.cachedGameObject.SetActive(l_oStarSign.m_ListStar[i].m_PreStar.IsFinished);
                m_ListLine.Add(_line);

                // Only the line leaving the star whose reward is being claimed animates. Passing 0
                // animates nothing unless a star's ID is 0.
                if (l_oStarSign.m_ListStar[i].m_PreStar.ID == _starID) //如果是要领取奖励的星星
                {
                    var tween = _line.GetComponent<TweenWidth>();
                    if (tween == null)
                    {
                        // The TweenWidth is added once with easing and a 0.88 second duration.
                        // Later it is reset to the start and played again.
                        tween = _line.gameObject.AddComponent<TweenWidth>();
                        tween.method = UITweener.Method.EaseInOut;
                        tween.duration = 880.0f / 1000.0f;
                    }
                    else
                    {
                        tween.ResetToBeginning();
                    }
                    tween.from = 0;
                    tween.to = distanceWorld;
                    tween.PlayForward();
                }
                else
                {
                    // Lines that do not animate jump straight to their full width.
                    _line.width = distanceWorld;
                }

            }
        }
    }
}
