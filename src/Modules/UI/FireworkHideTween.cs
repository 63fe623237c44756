/*
 * Shows or hides panel15 and slides this object in 0.1 s when the shared OnFireworkHide event
 * fires: true moves it to the origin, false moves it to x = -1800. It listens from Awake until
 * OnDestroy.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class FireworkHideTween : MonoBehaviour
    {
        [SerializeField]
        GameObject panel15 = null;

        TweenPosition HideTween;

        void Awake()
        {
            // The handler is removed again in OnDestroy, so a destroyed component is not left
            // subscribed.
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkHide += OnFireworkHide;
        }

        void OnDestroy()
        {
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkHide -= OnFireworkHide;
        }

        void OnFireworkHide(bool isShow)
        {
            panel15.SetActive(isShow);
            if (isShow)
            {
                HideTween = TweenPosition.Begin(gameObject, 0.1f, new Vector3(0f, 0f));
                HideTween.PlayForward();
            }
            else
            {
                HideTween = TweenPosition.Begin(gameObject, 0.1f, new Vector3(-1800f, 0f));
                HideTween.PlayForward();
            }
        }
    }
}
