/*
 * Holds shared constants for a synthesis screen and two small data types. The first is a read-only
 * material requirement made of an item ID and a count. The second is a tab that groups formulas in
 * insertion order, and tabs sort by ascending tag number.
 */
using System.Collections.Generic;

using Modules.UI;

using UnityEngine;

namespace ClientData
{
    public class SynthesisCommonDef
    {
        /// <summary>
        /// Colour-tagged "have/need" text in which {0} and {1} are the two counts; the first format
        /// is for a shortfall and the second for enough, and they differ only in the colour tag.
        /// </summary>
        public const string Str_MatUnenough = "[ff4d83]{0}/{1}[-]";
        public const string Str_MatEnough = "[ffffff]{0}/{1}[-]";
        public const float m_UnfoldTime = 0.2f;
        public const float m_FoldTime = 0.1f;
    }

    public class FormulaNeedData
    {
        /// <summary>
        /// Set only by the constructor, so a requirement cannot change after creation.
        /// </summary>
        private uint m_NeedID;
        private ushort m_NeedCount;

        public uint NeedID
        {
            get { return m_NeedID; }
        }
        public ushort NeedCount
        {
            get { return m_NeedCount; }
        }

        public FormulaNeedData(uint id, ushort count)
        {
            m_NeedID = id;
            m_NeedCount = count;
        }
    }

    public class ClientSynthesisTagData : System.IComparable<ClientSynthesisTagData>
    {
        private uint m_TagNumb;
        private string m_StrTagName;

        public uint TagNumb
        {
            get { return m_TagNumb; }
        }
        public string TagName
        {
            get { return m_StrTagName; }
        }
        public List<ClientFormulaData> ListFormula
        {
            get { return m_ListFormula; }
        }

        /// <summary>
        /// Created with the object, so AddFormula and ListFormula never see null; AddFormula
        /// appends without checking for duplicates.
        /// </summary>
        private List<ClientFormulaData> m_ListFormula = new List<ClientFormulaData>();

        public ClientSynthesisTagData(uint tagNumb, string tagName)
        {
            m_TagNumb = tagNumb;
            m_StrTagName = tagName;
        }

        public void AddFormula(ClientFormulaData data)
        {
            m_ListFormula.Add(data);
        }

        /// <summary>
        /// Orders tabs by ascending tag number; the name plays no part.
        /// </summary>
        public int CompareTo(ClientSynthesisTagData a)
        {
            return m_TagNumb.CompareTo(a.m_TagNumb);
        }
    }
}
