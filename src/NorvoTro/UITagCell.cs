/*
 * Holds one tab's selected look, unselected look and content panel.
 */
using UnityEngine;

namespace NorvoTro
{
	public class UITagCell : MonoBehaviour
	{
		[SerializeField]
        public GameObject m_Selected;
		[SerializeField]
        public GameObject m_Unselected;
		[SerializeField]
        public GameObject m_Panel;	
	}
}
