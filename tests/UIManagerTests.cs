using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using ClientData;
using Common.Messenger;
using Modules.UI;
using UnityEngine;
using UYooAsset;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Opens the game's family-remarks popup (UI_FamilyRemarks) the way the game does, through
    /// its CreateWnd and UIManager.ShowUISync, with the window prefab a placeholder named in
    /// assets/ui_prefabs.txt.
    /// </summary>
    [Collection("Engine")]
    public class UIManagerTests : IDisposable
    {
        public UIManagerTests()
        {
            PlayerLoopDriver.Reset();
            PlayerLoopDriver.AssetsRoot = AssetsRoot();
            NGUIInput.CreateUIRoot();
            // The packages that YooAssetMgr.Init would create on the way to the login screen.
            YooAssetMgr.Singleton.mainPackage = YooAsset.YooAssets.CreatePackage("MainPackage");
        }

        public void Dispose()
        {
            UIManager.CleanAllWnd();
            PlayerLoopDriver.Reset();
        }

        private static string AssetsRoot([CallerFilePath] string testFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(testFile)), "assets");
        }

        /// <summary>
        /// A [SerializeField] reference of the window, as the prefab wires it.
        /// </summary>
        private static T Wired<T>(object wnd, string field)
        {
            FieldInfo info = wnd.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)info.GetValue(wnd);
        }

        [Fact]
        public void ShowUISync_RunsTheWindowHooks_AndTheServerAnswerClosesIt()
        {
            ClientFamilyMember member = new ClientFamilyMember { roleID = 7, remarks = "Auntie" };

            UI_FamilyRemarks.CreateWnd(member);

            Assert.True(UIManager.IsUIShowing(UIFlag.ui_family_remarks));
            UI_FamilyRemarks wnd = Assert.IsType<UI_FamilyRemarks>(UIManager.GetUIWnd(UIFlag.ui_family_remarks));
            Assert.Equal(UIFlag.ui_family_remarks, wnd.UIID);
            Assert.True(wnd.gameObject.activeInHierarchy);
            Assert.Equal("Camera", wnd.transform.parent.name);

            // OnShowWnd put the member's remark on the label.
            Assert.Equal("Auntie", Wired<UILabel>(wnd, "lblNowRemarks").text);

            // InitWndOnAwake hooked the input: typed text is cut to the remark length limit.
            UIInput input = Wired<UIInput>(wnd, "inputSetRemarks");
            Assert.True(NGUIInput.Type(input.gameObject, "abcdefghijklmnopqrst"));
            Assert.Equal("abcdefghijkl", input.value);

            // RegisterMessage listened for the server's answer; the answer closes the popup.
            Messenger<uint, string>.Broadcast(ClientFamily.strUpdateFamilyRemarksRes, 7u, "Aunt");

            Assert.False(UIManager.IsUIShowing(UIFlag.ui_family_remarks));
            Assert.False(wnd.gameObject.activeSelf);
        }

        [Fact]
        public void HideUIWnd_StopsTheWindowsMessages_AndTheNextShowMakesItAnew()
        {
            UI_FamilyRemarks.CreateWnd(new ClientFamilyMember { roleID = 7, remarks = "Auntie" });
            UIWndBase first = UIManager.GetUIWnd(UIFlag.ui_family_remarks);

            UIManager.HideUIWnd(UIFlag.ui_family_remarks);

            Assert.False(UIManager.IsUIShowing(UIFlag.ui_family_remarks));
            Assert.False(first.gameObject.activeSelf);
            Assert.Null(UIManager.GetUIWnd(UIFlag.ui_family_remarks));

            // After RemoveMessage the answer no longer reaches the hidden window.
            Messenger<uint, string>.Broadcast(ClientFamily.strUpdateFamilyRemarksRes, 7u, "Aunt");
            Assert.False(UIManager.IsUIShowing(UIFlag.ui_family_remarks));

            // The next show makes the window anew (a window may load on waking what it releases on
            // hiding, as the reward window does with its background).
            UI_FamilyRemarks.CreateWnd(new ClientFamilyMember { roleID = 8, remarks = "Uncle" });

            UIWndBase second = UIManager.GetUIWnd(UIFlag.ui_family_remarks);
            Assert.NotSame(first, second);
            Assert.Equal("Uncle", Wired<UILabel>(second, "lblNowRemarks").text);
        }
    }
}
