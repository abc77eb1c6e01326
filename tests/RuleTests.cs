/*
 * Drives the SDK through engine frames to check three rules: the menu key does nothing while chat
 * has focus only when the window is closed, the corner handle resizes within fixed bounds until
 * mouse up, and a keybind loads its saved value only in toggle mode but always loads its saved
 * key.
 */
using System.Collections.Generic;
using BattleRight.Core;
using BattleRight.SDK.UI;
using BattleRight.SDK.UI.Values;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The rules and branches that the jobs rest on.</summary>
    public class RuleTests : SdkTest
    {
        [Fact]
        public void MenuKey_IsIgnoredWhileChatIsFocused_UnlessTheWindowIsOpen()
        {
            GameChat.ChatIsFocused = true;
            PressMenuKey();
            Assert.False(IsOpen);

            GameChat.ChatIsFocused = false;
            PressMenuKey();
            // Chat focus is set again before closing, to show that the key still closes an open
            // window while chat has focus.
            GameChat.ChatIsFocused = true;
            CloseAndWaitForSave();
            Assert.False(IsOpen);
        }

        [Fact]
        public void Corner_ResizesWithinTheClamps_UntilMouseUp()
        {
            PressMenuKey();

            // The handle spans x 592 to 608 and y 492 to 508.
            Drag(592, 500, 100, 50);
            Assert.Equal("window 100,100 500x400", Window);
            Drag(600, 500, 100, 50);
            Assert.Equal("window 100,100 600x450", Window);
            // This drag starts outside the handle yet still resizes, because the grab lasts until
            // mouse up; 600+500 and 450+500 clamp to 670 and 500.
            Drag(300, 300, 500, 500);
            Assert.Equal("window 100,100 670x500", Window);
            // 670-500 and 450-500 clamp to the lower bounds 470 and 300.
            Drag(300, 300, -500, -500);
            Assert.Equal("window 100,100 470x300", Window);
            Frame(Engine.MouseUp);
            Drag(300, 300, 100, 100);
            Assert.Equal("window 100,100 470x300", Window);
        }

        [Fact]
        public void Keybind_CopiesItsValueOnlyInToggleMode_AndAlwaysItsKey()
        {
            var menu = MainMenu.AddMenu("addon", "Addon");
            var hold = menu.Add(new MenuKeybind("hold", "Hold", KeyCode.H));
            var toggle = menu.Add(new MenuKeybind("toggle", "Toggle", KeyCode.T, isToggle: true));
            var config = new Dictionary<string, object> { { "CurrentValue", true }, { "Key", (long)KeyCode.K } };

            hold.CopyConfig(config);
            toggle.CopyConfig(config);

            Assert.False(hold.CurrentValue);
            Assert.True(toggle.CurrentValue);
            Assert.Equal(KeyCode.K, hold.Key);
            Assert.Equal(KeyCode.K, toggle.Key);
        }
    }
}
