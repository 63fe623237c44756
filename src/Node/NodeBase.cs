/*
 * A doubly linked list node holding a position, a type and an id. The head, found by walking _Pre,
 * supplies the id of every node in a chain. Links can be added right after a node or at the tail,
 * cut just before a node, or removed from a later part of the chain with the gap closed.
 */
using UnityEngine;

namespace Node
{
    public class NodeBase
    {
        public enum NodeType
        {
            Normal,
            Land ,
            Wall ,
            None ,
        }

        public NodeType _nodeType;
        
        private Vector3 _pos;

        protected NodeBase _Pre;

        protected NodeBase _Next;

        public Vector3 _Pos { get { return _pos; } }

        public void SetPos(Vector3 value)
        {
            _pos = value;
        }

        protected int _nodeId = -1;

        /// <summary>
        /// Every node in a chain reports the head's id; a node with no predecessor reports its own,
        /// which is -1 until set.
        /// </summary>
        public int GetNodeId()
        {
            return GetBase()._nodeId;
        }

        public void SetNodeId(int nodeid)
        {
            _nodeId = nodeid;
        }

        /// <summary>
        /// Splices node directly after this one: A→C with A.InsertLink(B) gives A→B→C.
        /// </summary>
        public void InsertLink(NodeBase node)
        {
            if (_Next != null)
            {
                _Next._Pre = node;
                node._Next = _Next;
            }

            _Next = node;
            node._Pre = this;
        }

        /// <summary>
        /// Walks to the tail and appends node there.
        /// </summary>
        public void SetLink(NodeBase node)
        {
            NodeBase node1 = this;
            while (node1._Next != null)
            {
                node1 = node1._Next;
            }
            node1._Next = node;
            node._Pre = node1;
        }

        /// <summary>
        /// Cuts the chain just before this node, which becomes the head of the remainder.
        /// </summary>
        public void RemovePreLink()
        {
            NodeBase node1 = this;
            if (node1._Pre != null)
            {
                node1._Pre._Next = null;
                node1._Pre = null;
            }
        }

        /// <summary>
        /// Searches only the nodes after this one. A match is unlinked and its neighbours are
        /// joined, so removing B from A→B→C gives A→C. If no match is found, nothing changes.
        /// </summary>
        public void RemoveLinkAndPickUpBack(NodeBase node)
        {
            NodeBase node1 = this;
            while (node1._Next != null)
            {
                if (node == node1._Next)
                {
                    node1._Next = null;
                    node._Pre = null;

                    if (node._Next == null)
                    {
                        break;
                    }

                    node1._Next = node._Next;
                    node._Next._Pre = node1;
                    node._Next = null;
                    break;
                }
                else
                {
                    node1 = node1._Next;
                }
            }
        }

        protected NodeBase GetNext()
        {
            return _Next;
        }

        protected NodeBase GetNextst()
        {
            NodeBase node1 = this;
            while (node1._Next != null)
            {
                node1 = node1._Next;
            }

            return node1;
        }

        public NodeBase GetBase()
        {
            NodeBase node = this;

            while (node._Pre != null)
            {
                node = node._Pre;
            }

            return node;
        }

        /// <summary>
        /// Skips this node and calls act on each successor in order.
        /// </summary>
        protected void ForeachLink(System.Action<NodeBase> act)
        {
            NodeBase node = this;
            while (node._Next != null)
            {
                node = node._Next;
                act(node);
            }
        }
    }
}
