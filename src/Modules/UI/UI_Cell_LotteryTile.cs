/*
 * Holds a tile's item sprite and exposes its Transform, which is looked up on first access and
 * reused afterwards.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_LotteryTile : MonoBehaviour
    {
        [SerializeField]
        public UISprite spItem;

        private Transform trans;
        public Transform cachedTransform
        {
            get
            {
                if (trans == null)
                {
                    trans = transform;
                }
                return trans;
            }
        }
    }
}
