/*
 * Gives code without its own MonoBehaviour a place to run coroutines. The first access to instance
 * creates a GameObject carrying this component, Start marks it to survive scene loads, and
 * OnDestroy clears the static so a later access builds a new one.
 */
using UnityEngine;

namespace Common
{
    public class CoroutineManager :MonoBehaviour
    {
        public static CoroutineManager m_instance;
        public static CoroutineManager instance
        {
            get
            {
                if (m_instance == null)
                {
                    var _temp = new GameObject("CoroutineManager");
                    m_instance = _temp.AddComponent<CoroutineManager>();
                }
                return m_instance;
            }
        }

        void Start()
        {
            MonoBehaviour.DontDestroyOnLoad(gameObject);
        }

        public void DoCoroutine(System.Collections.IEnumerator routine)
        {
            StartCoroutine(routine);
        }

        private void OnDestroy()
        {
            m_instance = null;
        }
    }
}
