/*
 * Grid cell node placed by GLMeshRender and stored by MapData, carrying its column and row and a
 * world position. Its links through NodeBase lead to ModelNode entries, through which it reports
 * the models on this cell.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Node
{
    public class MapNode : NodeBase
    {
        public float _CurrentHigh;

        private int _x = 0;
        private int _z = 0;

        /// <summary>
        /// Always sets the height to zero.
        /// </summary>
        public void CaculateHigh()
        {
            _CurrentHigh = 0;
        }

        public float GetCurrentHigh()
        {
            return _CurrentHigh;
        }

        /// <summary>
        /// True when a next node is linked.
        /// </summary>
        public bool HasModel()
        {
            return _Next != null;
        }

        public ModelInfo GetNextModel()
        {
            NodeBase node = GetNext();
            if (node == null) return null;
            return ((ModelNode)node)._model;
        }

        public NodeBase GetNextstNode()
        {
            return GetNextst();
        }

        /// <summary>
        /// Returns null when GetNextst gives back this node itself; any other result is read as a
        /// ModelNode.
        /// </summary>
        public ModelInfo GetNextstModel()
        {
            NodeBase tempNode = GetNextst();
            if (tempNode == this)
                return null;
            return ((ModelNode)tempNode)._model;
        }

        /// <summary>
        /// Set by MapData.SetMapNode to the node's column and row in its panel.
        /// </summary>
        public void Init(int x,int z)
        {
            _x = x;
            _z = z;
        }

        public int GetX
        {
            get { return _x; }
        }

        public int GetZ
        {
            get { return _z; }
        }

        /// <summary>
        /// Adds each model reached by ForeachLink to the given list, skipping ones already in it,
        /// and returns that same list.
        /// </summary>
        public List<ModelInfo> GetAllModels(List<ModelInfo> l)
        {
            ForeachLink((node) => { 
                ModelInfo tempNode = ((ModelNode)node)._model;
                if (!l.Contains(tempNode))
                    l.Add(tempNode);
                
            });
            return l;
        }
    }
}
