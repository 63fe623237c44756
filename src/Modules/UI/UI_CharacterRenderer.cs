/*
 * Renders a character model into this widget's texture through UICharacterTextureCtrl. One
 * UIPlayer is cached per sex. Show records the sex and clothing ids, then either re-dresses the
 * cached player for that sex or starts a coroutine that loads a new one and caches it. Both cached
 * players are destroyed along with the widget.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using NewPlayer;
using UnityEngine;

using System.Collections;

namespace Modules.UI
{
/// <summary>
/// 在UITexture中显示UIPlayer模型
/// </summary>
[RequireComponent(typeof(UITexture))]
[RequireComponent(typeof(UICharacterTextureCtrl))]
public class UI_CharacterRenderer : UI_BaseWidget
{
    UITexture m_texture;
    UICharacterTextureCtrl m_CharacterCtrl;

    Sex_Type m_sex;
    List<uint> m_clothes;

    UIPlayer m_uiBoy;
    UIPlayer m_uiGirl;

    bool IsBoy { get { return m_sex == Sex_Type.Boy; } }
    /// <summary>
    /// Reads and writes whichever cached player matches m_sex, so m_sex must be set before this is
    /// used.
    /// </summary>
    UIPlayer TargetUIPLayer { get { return IsBoy ? m_uiBoy : m_uiGirl; } set { if (IsBoy) m_uiBoy = value; else m_uiGirl = value; } }

    /// <summary>
    /// Returns the model id of the first default-fashion entry whose gender matches, in dictionary
    /// order; throws InvalidOperationException if none matches.
    /// </summary>
    static uint GetModelID(Sex_Type sex)
    {
        foreach (var pair in Config_t_default_fashion.Singleton.configDic)
        {
            if (pair.Value.f_Gender == (byte)sex)
            {
                return pair.Value.f_IndexesId;
            }
        }
        throw new System.InvalidOperationException("Cann't find model id to sex: " + sex);
    }

    void Start()
    {
        m_texture = GetComponent<UITexture>();
        m_CharacterCtrl = GetComponent<UICharacterTextureCtrl>();
    }

    public void Show(Sex_Type sex, List<uint> clothes)
    {
        m_sex = sex;
        m_clothes = clothes;

        ShowModel();
    }

    private void ShowModel()
    {
        UIPlayer player = TargetUIPLayer;
        if (player != null)
        {
            // A camera is created only when the player has none, and the texture control is
            // repointed only when its target changes.
            if (m_CharacterCtrl.TargetPlayer != player)
            {
                if (player.playerCamer == null)
                {
                    player.CreateRoleCamera();
                }
                m_CharacterCtrl.TargetPlayer = player;
            }

            List<ClientItemData> clist = GetEquipList();
            player.PutOnAllCostumes(clist);

            return;
        }

        GameDefine.Mono.StartCoroutine(LoadUIPlayer());
    }

    /// <summary>
    /// Clothing ids for which CreateItem returns null are skipped, and a null m_clothes gives an
    /// empty list.
    /// </summary>
    List<ClientItemData> GetEquipList()
    {
        List<ClientItemData> list = new List<ClientItemData>();

        if (m_clothes != null)
        {
            for (int i = 0; i < m_clothes.Count; ++i)
            {
                ClientItemData _data = ClientItemData.CreateItem(m_clothes[i]);
                if (_data != null)
                {
                    list.Add(_data);
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Runs on GameDefine.Mono, so the loop keeps polling even after this widget is destroyed. The
    /// wait message stays up until the load callback sets isLoad.
    /// </summary>
    IEnumerator LoadUIPlayer()
    {
        uint modelID = GetModelID(m_sex);
        List<ClientItemData> clist = GetEquipList();

        UIMessageMgr.ShowMsgWait(true);
        bool isLoad = false;
        AppInterface.GUIModule.ShowUIPlayer(modelID, clist, (UIPlayer obj) =>
        {
            isLoad = true;
            // Unity's destroyed-object check: if the widget was destroyed while loading, the new
            // player is destroyed instead of cached.
            if (this == null)
            {
                obj.Destroy();
                return;
            }
            TargetUIPLayer = obj;

            if (obj.playerCamer == null)
            {
                obj.CreateRoleCamera();
            }
            m_CharacterCtrl.TargetPlayer = obj;
        });
        while (!isLoad)
        {
            yield return null;
        }
        UIMessageMgr.ShowMsgWait(false);
    }

    void OnDestroy()
    {
        if (m_uiBoy != null)
        {
            m_uiBoy.Destroy();
            m_uiBoy = null;
        }
        if (m_uiGirl != null)
        {
            m_uiGirl.Destroy();
            m_uiGirl = null;
        }

        m_CharacterCtrl.TargetPlayer = null;
        m_CharacterCtrl = null;
    }
}
}
