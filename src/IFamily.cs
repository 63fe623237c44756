using Modules.UI;
using UnityEngine;

/// <summary>
/// The family window as its member cells see it.
/// </summary>
public interface IFamily
{
    void AddMember(bool isLovers);
    void ClickMember(byte pos);
    void EditRemarks(byte pos);
    bool IsMarried();
    void SendPresend(byte pos);
    void OnStartDragMemberIcon(UI_Cell_FamilyMember member);
    void OnDragMemberIcon(UI_Cell_FamilyMember member, Vector2 delta);
    void OnEndDragMemberIcon(UI_Cell_FamilyMember member);
}
