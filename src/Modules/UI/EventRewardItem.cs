/*
 * Reward entry whose only behaviour is HideItem deactivating its game object; ShowItem has an
 * empty body.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class EventRewardItem : MonoBehaviour
    {
        #pragma warning disable 649
        [SerializeField]
        private UITexture Icon = null;
        #pragma warning restore 649
        private MainImageAssetItem IconAsset = null;

        public void ShowItem()
        {
        }

        public void HideItem()
        {
            gameObject.SetActive(false);
        }
    }
}
