/*
 * Shows a player's head portrait and, when a frame texture is assigned, a head frame image with a
 * dynamic frame effect. InitInfo clears the previous textures and frame asset through Hide, starts
 * the frame asset load and the photo load, and activates the object; both loads fill their
 * textures later in callbacks. OnDestroy releases the frame asset and unloads the effect
 * registered under the same 545 value that InitInfo passes.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class HeadItem : MonoBehaviour
    {
        [SerializeField] private UITexture icon;
        [SerializeField] private UITexture frame;

        public CurWndType WndType;

        private MainImageAssetItem frameAsset;

        private Vector3 frameEffectPos = new Vector3(-2.8f, -3.2f, 0f);

        public void InitInfo(CRankPlayerInfo data)
        {
            if (data != null)
            {
                InitInfo(data.m_Info.m_nRoleID, (Sex_Type) data.m_Info.m_nSex, data.m_Info.m_nHeadFrame);
            }
        }

        public void InitInfo(uint roleID, Sex_Type sex, uint headFrame)
        {
            // Hide runs first so a reused item destroys its old frame asset before the field is
            // replaced, and shows no stale textures while the new loads are pending.
            Hide();
            if (null != frame)
            {
                var frameName = ItemCommonDef.GetPlayerFrameName(headFrame);
                frameAsset = new MainImageAssetItem("ItemIcon/", frameName, true);
                frameAsset.Load(() => { frame.mainTexture = frameAsset.TexObject; });

                GameHelper.LoadEffect_DynamicFrame(headFrame, frame, icon, frameEffectPos, 545);
            }

            Common.PhotoLoadHelp.instance.LoadPhotoHeadItem
            (
                CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID,
                roleID,
                sex,
                (PhotoItem _data) =>
                {
                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null, so a photo that arrives after destruction is ignored instead of
                    // touching icon.
                    if (this != null)
                    {
                        icon.mainTexture = _data.texture;
                    }
                }
            );

            gameObject.SetActive(true);
        }

        void OnDestroy()
        {
            Hide();
            GameHelper.UnLoadEffect_DynamicFrame(545);
        }

        public void Hide()
        {
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }

            if (null != frame)
            {
                frame.mainTexture = null;
            }

            icon.mainTexture = null;
        }
    }
}
