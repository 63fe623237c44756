/*
 * Holds one crafting formula built from a config row: the produced item, the required materials,
 * and the currency kind and amount it costs. The synthesis constructor fills every field. The
 * marriage ring constructor fills only the gold price and the enhancement materials. Whether the
 * formula is locked is decided per call by isLocked, where a baby's unlocked cloth list can
 * override the config flag.
 */
using System.Collections.Generic;
using JallaRa;
using UnityEngine;

namespace ClientData
{
    public class ClientFormulaData
    {

        private uint m_FormulaID;
        private ClientItemData m_SynthesisItem;
        private MallCurrencyType currencyType = MallCurrencyType.MallCurrencyType_Gold;
        private uint prices;
        private uint numb;
        private FormulaType m_formulaType;


        private List<FormulaNeedData> m_ListNeed = new List<FormulaNeedData>();

        private bool m_isLocked = false;
        private string m_unlockTip;

        /// <summary>
        /// Never written by this class; callers set it.
        /// </summary>
        public bool CanSynthesis { get; set; }

        public uint FormulaID
        {
            get { return m_FormulaID; }
        }

        public ClientItemData SynthesisItem
        {
            get { return m_SynthesisItem; }
        }

        public List<FormulaNeedData> ListNeed
        {
            get { return m_ListNeed; }
        }

        public MallCurrencyType CurrencyType
        {
            get { return currencyType; }
        }

        public uint SynthesisPrices
        {
            get { return prices; }
        }

        public uint SynthesisNumb
        {
            get { return numb; }
        }

        public FormulaType formulaType
        {
            get { return m_formulaType; }
        }

        public string unlockTip { get { return this.m_unlockTip; } }

        public ClientFormulaData(Item_t_synthetise config)
        {
            m_FormulaID = config.f_Formula;
            currencyType = (MallCurrencyType)config.f_CurrencyType;
            prices = (uint)config.f_CurrencyNum;
            // Only the first parsed reward is used as the produced item.
            var synthesisItem = GameHelper.ParseRewards(config.f_SynthetiseItem)[0];

            //合成的物品和数量
            m_SynthesisItem = ClientItemData.CreateItem(synthesisItem.ItemID, (uint)synthesisItem.ItemCount, (int)synthesisItem.HoldTime);

            //需要的物品
            var needs = GameHelper.ParseRewards(config.f_MaterialItem);
            for (int i = 0, max = needs.Count; i < max; ++i)
            {

                // Material counts are narrowed to ushort here, while the product count is kept as
                // uint.
                m_ListNeed.Add(new FormulaNeedData(needs[i].ItemID, (ushort)needs[i].ItemCount));
            }
            m_formulaType = (FormulaType)config.f_FormulaType;

            // Only the value 1 marks the formula locked; any other value leaves it unlocked with
            // no unlock tip.
            if (config.f_IsLocked == 1)
            {
                m_isLocked = true;
                m_unlockTip = config.f_UnlockDesc;
            }

        }

        /// <summary>
        /// Returns false as soon as the baby's unlockClothList contains this FormulaID. With a null
        /// baby or no match, it falls back to the config flag, so a formula with f_IsLocked 1 whose
        /// ID is in the list still reports unlocked.
        /// </summary>
        public bool isLocked(BabyInfo baby)
        {
            if (baby != null)
            {
                foreach (var clothId in baby.unlockClothList)
                {
                    if (clothId == FormulaID)
                    {
                        return false;
                    }
                }
            }
            return m_isLocked;
        }

        #region 结婚戒指
        /// <summary>
        /// FormulaID stays 0 and SynthesisItem stays null here. A null config leaves a gold price
        /// of 0 and no materials.
        /// </summary>
        public ClientFormulaData(Item_t_marry_ring config)
        {
            if (config != null)
            {
                currencyType = MallCurrencyType.MallCurrencyType_Gold;
                prices = config.f_GoldOfEnhance;

                var needs = GameHelper.ParseRewards(config.f_MaterialOfEnhance);
                for (int i = 0, max = needs.Count; i < max; ++i)
                {

                    m_ListNeed.Add(new FormulaNeedData(needs[i].ItemID, (ushort)needs[i].ItemCount));
                }
            }
        }
        #endregion
    }
}
