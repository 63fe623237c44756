/*
 * Plain field holder for one gene entry, keyed by an EGeneID.
 */
using JallaRa;

namespace ClientData
{
    /// <summary>
    /// 基因数据结构
    /// </summary>
    public class GeneData
    {
        public EGeneID geneId;

        public int gene2rdType;

        public int perAddExp;
    }
}
