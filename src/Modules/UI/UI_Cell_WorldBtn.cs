/*
 * Holds serialized references to an icon sprite and a name label.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_WorldBtn : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_Sprite_Icon;
        [SerializeField]
        private UILabel m_Label_Name;
    }
}
