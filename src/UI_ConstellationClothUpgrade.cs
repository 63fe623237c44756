/*
 * Builds three outfit cards and, when the selected star sign changes, rebuilds one dressed player
 * model per card. Awake creates the cards once from a template. Reset compares the current star
 * sign ID with the cached one and, only on a change, starts ResetAsync on a shared MonoBehaviour.
 * ResetAsync destroys the old models, splits the sign's synthesis entries by level with
 * GetByLevel, and loads the models one card at a time. Every model created goes into
 * m_uiCharacters so that ClearCharacters can destroy it later.
 */
using ClientData;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_ConstellationClothUpgrade : UI_BaseWidget
{
    private List<UIPlayer> m_uiCharacters = new List<UIPlayer>();
    private int m_currentStarSignId = -1;

    [SerializeField]
    private UI_ConstellationClothCard m_cardTemplate;
    [SerializeField]
    private UIGrid m_gridCardsParent;
    private UI_ConstellationClothCard[] m_cards;

    private void Awake()
    {
        // Card index i stands for outfit level i + 1, so three cards cover levels 1 to 3.
        m_cards = new UI_ConstellationClothCard[3];
        for (int i = 0; i < 3; i++)
        {
            var newCard = m_cardTemplate.Instantiate<UI_ConstellationClothCard>(m_gridCardsParent.transform);
            newCard.Show = true;
            newCard.Init(i);
            m_cards[i] = newCard;
        }
        // The grid is repositioned once, after all three clones have been parented under it.
        m_gridCardsParent.Reposition();
    }

    void OnDestroy()
    {
        ClearCharacters();
    }

    void ClearCharacters()
    {
        for (int i = 0; i < m_uiCharacters.Count; i++)
        {
            Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_uiCharacters[i].number);
        }
        m_uiCharacters.Clear();
    }

    public void Reset()
    {
        int starSignId = (int)CSingleton<ClientStarSign>.Singleton.CurrStarSignID;
        // Repeated calls for the same sign do nothing, which avoids reloading every model. The
        // starting value of -1 makes the first call always load.
        if (m_currentStarSignId != starSignId)
        {
            m_currentStarSignId = starSignId;
            GameDefine.Mono.StartCoroutine(ResetAsync());
        }
    }

    IEnumerator ResetAsync()
    {
        UIMessageMgr.ShowMsgWait(true, "");
        // The previous models must be destroyed before new ones load, or they would stay in
        // m_uiCharacters and be destroyed along with the new ones.
        ClearCharacters();

        var clothesOfThisStar = Config_t_star_synthetise.Singleton.GetByStarSign(m_currentStarSignId);
        for (int i = 0; i < m_cards.Length; i++)
        {
            var levelClothes = GetByLevel(clothesOfThisStar, (i + 1));
            uint modelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            List<ClientItemData> itemDatas = new List<ClientItemData>();
            for (int j = 0; j < levelClothes.Count; j++)
            {
                Item_t_star_synthetise _config = levelClothes[j];
                // Each entry's synthesis formula gives the item that the model wears, so the model
                // shows the finished outfit.
                ClientItemData itemData = ClientItemData.CreateItem(CSingleton<ClientSynthesis>.Singleton.GetFormula(_config.f_SynthetiseID).SynthesisItem.ItemID);
                itemDatas.Add(itemData);
            }
            bool isLoad = false;
            Common.AppInterface.GUIModule.ShowUIPlayer(modelId, itemDatas, (result) =>
            {
                isLoad = true;
                result.isUpdateAni = false;
                m_uiCharacters.Add(result);
                // The lambda captures the loop variable i. It still holds the right index because
                // the loop does not go on until isLoad is set.
                m_cards[i].Reset(levelClothes, result);
            }, null, false, true, true);
            // Models load one after another, and the wait overlay stays up until the last card has
            // its model.
            while (!isLoad)
            {
                yield return null;
            }
        }
        UIMessageMgr.ShowMsgWait(false, "");
    }

    public List<Item_t_star_synthetise> GetByLevel(List<Item_t_star_synthetise> clothesOfThisStar, int level)
    {
        List<Item_t_star_synthetise> list = new List<Item_t_star_synthetise>();
        if (clothesOfThisStar != null)
        {
            // Config sex codes are 1 for male and 2 for any other role sex. An entry must match
            // both the sex and the level, and a null list gives an empty result.
            int sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.ST_MALE ? 1 : 2;
            foreach (var clothes in clothesOfThisStar)
            {
                if (clothes.f_Sex == sex && clothes.f_SynthetiseClothesType == level)
                {
                    list.Add(clothes);
                }
            }
        }
        return list;
    }
}
