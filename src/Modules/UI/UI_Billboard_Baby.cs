/*
 * Shows a name label, and optionally an owner label, that follows an object in the scene through a
 * UIFollow3DPosition on the same GameObject. Show has to run before the other methods, because it
 * stores the sex type they all use to choose between two colour-tag templates; until then the
 * field holds its default value. Only UsingBabyView switches the owner label on or off.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Modules.UI
{
    public class UI_Billboard_Baby : MonoBehaviour
    {
        [SerializeField]
        UILabel lbl_Name;
        [SerializeField]
        UILabel lbl_OwnerName;
        GameObject m_Obj;

        UIFollow3DPosition followPos;

        ClientData.Sex_Type sexType;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null) m_Obj = gameObject;
                return m_Obj;
            }
        }

        public UIFollow3DPosition FollowPos
        {
            get
            {
                if (followPos == null)
                {
                    // Auto-scale is turned on once, when the component is first fetched.
                    followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
                    followPos.isAutoScale = true;
                }
                return followPos;
            }
        }

        public void Show(string name, ClientData.Sex_Type _sexType)
        {
            FollowPos.QuickUpdate();
            // Show always hides the owner label, so UsingBabyView(true, ...) must come after it to
            // show the owner again.
            lbl_OwnerName.cachedGameObject.SetActive(false);

            sexType = _sexType;
            lbl_Name.text = string.Format(sexType == ClientData.Sex_Type.SEX_TYPE_MALE ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]", name);
            cachedGameObject.SetActive(true);
        }

        public void ResetName(string name, string ownerName = "")
        {
            lbl_Name.text = string.Format(sexType == ClientData.Sex_Type.SEX_TYPE_MALE ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]", name);

            // The owner text is rewritten only while its label is active; otherwise ownerName,
            // empty by default, is ignored.
            if (lbl_OwnerName.cachedGameObject.activeSelf)
                ResetOwnerName(ownerName);
        }

        public void ResetOwnerName(string name)
        {
            lbl_OwnerName.text = string.Format(sexType == ClientData.Sex_Type.SEX_TYPE_MALE ? Localization.Get("[3ba5ff]{0} 的[-]") : Localization.Get("[ff458b]{0} 的[-]"), name);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        public void UsingBabyView(bool isUsing, string ownerName)
        {
            lbl_OwnerName.cachedGameObject.SetActive(isUsing);
            if (isUsing)
                lbl_OwnerName.text = string.Format(sexType == ClientData.Sex_Type.SEX_TYPE_MALE ? Localization.Get("[3ba5ff]{0} 的[-]") : Localization.Get("[ff458b]{0} 的[-]"), ownerName);
        }
    }
}
