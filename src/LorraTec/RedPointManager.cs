/*
 * Provides a lazily created singleton that holds, by id, the RedPoints made through AddRedPoint,
 * so nodes can look up their parents and children.
 */
using System.Collections.Generic;

namespace LorraTec
{
    public class RedPointManager
    {
        static RedPointManager singleton;
        public static RedPointManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new RedPointManager();
                }
                return singleton;
            }
        }
        
        private Dictionary<NodeId, RedPoint> redPoints = new Dictionary<NodeId, RedPoint>();
        
        public void Init()
        {

        }

        public void AddRedPoint(NodeId selfNode,NodeId parentNodes=NodeId.None)
        {
            // A second add with the same id is ignored, and the node keeps its first parent.
            if (!redPoints.ContainsKey(selfNode))
            {
                redPoints.Add(selfNode, new RedPoint(selfNode, parentNodes));
            }
        }

        public RedPoint GetRedPointById(NodeId id)
        {
            // An unregistered id returns null.
            redPoints.TryGetValue(id, out RedPoint item);
            return item;
        }
    }
}
