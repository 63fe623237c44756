// Stands in for the Unity engine's AI Navigation package (Unity.AI.Navigation): NavMeshLink, which stores its settings; an enabled one is a way that agents cross.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Unity.AI.Navigation
{


    public class NavMeshLink : MonoBehaviour
    {
        public int agentTypeID;
        public Vector3 startPoint = new Vector3(0, 0, -2.5f);
        public Vector3 endPoint = new Vector3(0, 0, 2.5f);
        public Transform startTransform, endTransform;
        public float width;
        public int costModifier = -1;
        public bool bidirectional = true;
        public bool autoUpdate;
        public int area;
        public bool activated = true;
        public bool occupied { get { return false; } }
        public void UpdateLink() { }

        // An enabled link joins the navigation mesh: an agent whose way crosses it uses it (NavMeshAgent).
        internal static readonly List<NavMeshLink> s_Enabled = new List<NavMeshLink>();
        void OnEnable() { s_Enabled.Add(this); }
        void OnDisable() { s_Enabled.Remove(this); }
        internal Vector3 worldStart { get { return startTransform != null ? startTransform.position : transform.TransformPoint(startPoint); } }
        internal Vector3 worldEnd { get { return endTransform != null ? endTransform.position : transform.TransformPoint(endPoint); } }
    }


}
