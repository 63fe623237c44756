/*
 * Models a node in a red-dot tree held by RedPointManager. Each node has a flag, a parent link and
 * child links, and shows its dot while it or any descendant is satisfied. SetCondition pushes a
 * change up through the parents, and each node on the way refreshes its widget, which exists only
 * after CreateUI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorraTec
{
    public class RedPoint
    {
        public NodeId Id;
        public bool Satisfy;
        public NodeId ParentNode;

        private LittleRedPointWidget m_ui;
        public List<NodeId> ChildNodes = new List<NodeId>();

        /// <summary>
        /// The child is linked only if the parent is already registered in the manager, so parents
        /// must be added first.
        /// </summary>
        internal RedPoint(NodeId selfNode, NodeId parentNodes)
        {
            ParentNode = parentNodes;
            Id = selfNode;
            if (parentNodes != NodeId.None)
            {
                RedPoint itParent = RedPointManager.Singleton.GetRedPointById(parentNodes);
                itParent?.AddChild(selfNode);
            }
        }
        public void CreateUI(UIWidget parent,Vector3 pos)
        {
            // Later calls keep the first widget and ignore the new parent and position.
            if (m_ui == null)
            {
                m_ui = LittleRedPointWidget.Create(parent, pos);
            }
        }
        public void AddChild(NodeId id)
        {
            if (!ChildNodes.Contains(id))
            {
                ChildNodes.Add(id);
            }
        }

        public void SetCondition(bool satisfy)
        {
            // An unchanged true stops here, which also ends the upward propagation. A false goes up
            // even when unchanged, so that each dot above it is refreshed: a dot shows while any
            // descendant is satisfied, and the last satisfied one may have just turned false.
            if (Satisfy != satisfy || !satisfy)
            {
                Satisfy = satisfy;

                if (ParentNode != NodeId.None)
                {
                    // The parent takes this node's value. It must be registered, because
                    // GetRedPointById returns null for an unknown id.
                    RedPointManager.Singleton.GetRedPointById(ParentNode).SetCondition(Satisfy);
                }
                ShowOrHideUI();
            }
        }

        private void ShowOrHideUI()
        {
            if (m_ui == null)
            {
                return;
            }
            if (Satisfy)
            {
                m_ui.Show = true;
            }
            else
            {
                m_ui.Show =RecursionChild(ChildNodes);
            }
        }

        /// <summary>
        /// Searches depth-first and stops at the first satisfied descendant. Every child id must be
        /// registered in the manager.
        /// </summary>
        private bool RecursionChild(List<NodeId> childNodes)
        {
            foreach (var id in childNodes)
            {
                RedPoint data = RedPointManager.Singleton.GetRedPointById(id);
                if (data.Satisfy)
                {
                    return true;
                }

                if (RecursionChild(data.ChildNodes))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
