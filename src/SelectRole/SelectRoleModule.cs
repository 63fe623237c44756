/*
 * Holds at most one SelectRole and forwards Update, OnGUI, LateUpdate, CameraRenderTexture and
 * Dispose to it, doing nothing until StartSelectRole creates one.
 */
using Common;

namespace SelectRole
{
  public class SelectRoleModule : IModule, ISelectRoleModule
  {
    public SelectRole selectRole;

    public void Start()
    {
    }

    public void Update()
    {
      if (this.selectRole == null)
        return;
      this.selectRole.Update();
    }

    public void OnGUI()
    {
      if (this.selectRole == null)
        return;
      this.selectRole.OnGUI();
    }

    public void LateUpdate()
    {
      if (this.selectRole == null)
        return;
      this.selectRole.LateUpdate();
    }

    /// <summary>
    /// Replaces any previous instance without disposing it, then starts the new one's loading.
    /// </summary>
    public void StartSelectRole()
    {
      this.selectRole = new SelectRole();
      if (this.selectRole == null)
        return;
      this.selectRole.Start();
    }

    public SelectRole GetSelectRole()
    {
      return this.selectRole != null ? this.selectRole : null;
    }

    public void CameraRenderTexture()
    {
      if (this.selectRole == null)
        return;
      this.selectRole.CameraRenderTexture();
    }

    /// <summary>
    /// Leaves the field set after disposing, so later Update calls still reach the disposed
    /// instance.
    /// </summary>
    public void Dispose()
    {
      if (this.selectRole == null)
        return;
      this.selectRole.Dispose();
    }
  }
}
