using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// A behaviour that lives for the whole session and runs coroutines for code that has no
    /// active behaviour of its own (windows being hidden, plain classes). Made on first use.
    /// </summary>
    public class UICoroutine : MonoBehaviour
    {
        private static UICoroutine instance;

        public static UICoroutine uiCoroutine
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("UICoroutine");
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<UICoroutine>();
                }
                return instance;
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
