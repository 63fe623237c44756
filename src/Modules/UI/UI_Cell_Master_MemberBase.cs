/*
 * Shared header for member cells: Show caches the role, sex, frame and level, fills the head item,
 * level label and sex sprite, then activates the cell, and Hide deactivates it.
 */
using ClientData;
using Common;
using UnityEngine;

namespace Modules.UI
{
  public class UI_Cell_Master_MemberBase : MonoBehaviour
  {

    [SerializeField] protected HeadItem headItem;
    [SerializeField] protected UILabel labelLv;
    [SerializeField] protected UISprite spriteSex;

    protected uint roleId;
    protected Sex_Type sexType;
    protected uint headFrame;
    protected uint level;

    public void Show(uint roleId, Sex_Type sex, uint headFrame, uint level)
    {
      this.roleId = roleId;
      this.sexType = sex;
      this.headFrame = headFrame;
      this.level = level;

      // The head item is required, while the level label and sex sprite may be unassigned.
      headItem.InitInfo(roleId, sex, headFrame);
      if (labelLv != null) labelLv.text = string.Format("Lv.{0}", level);
      if (spriteSex != null) spriteSex.spriteName = string.Format("Sex_{0}", (int)sex);
      gameObject.SetActive(true);

    }

    public void Hide()
    {
      this.gameObject.SetActive(false);
    }
  }
}
