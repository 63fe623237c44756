using SelectRole;

namespace Common
{
    /// <summary>
    /// The role-selection module used by the create-role screens.
    /// </summary>
    public interface ISelectRoleModule : IModule
    {
        void StartSelectRole();
        SelectRole.SelectRole GetSelectRole();
        void CameraRenderTexture();
        void Dispose();
    }
}
