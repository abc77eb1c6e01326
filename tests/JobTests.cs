using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BattleRight.SDK;
using BattleRight.SDK.EventsArgs;
using BattleRight.SDK.UI;
using BattleRight.SDK.UI.Models;
using BattleRight.SDK.UI.Values;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>One test for each job of the project, as the host and an add-on run it.</summary>
    public class JobTests : SdkTest
    {
        [Fact]
        public void Start_MakesTheSdkObjectItsSkinAndItsMenus()
        {
            Assert.NotNull(Bootstrap.SdkObj.GetComponent<MenuSkin>());
            Assert.NotNull(Bootstrap.SdkObj.GetComponent<MainMenu>());
            // The skin placeholder is no bundle, so the engine's skin is the default.
            Assert.Same(GUI.skin, MenuSkin.DefaultSkin);
            Assert.False(MainMenu.GetMenu("sdk").Hidden);
            Assert.True(MainMenu.GetMenu("menuValues").Hidden);

            PressMenuKey();

            // 100,100 500x400 are the defaults of the menux, menuy, menuw and menuh sliders that
            // Bootstrap.Init adds before any config exists.
            Assert.Equal("window 100,100 500x400", Window);
        }

        [Fact]
        public void MenuKey_OpensAndClosesTheWindow_AndClosingSaves()
        {
            var states = new List<bool>();
            // Plain assignment replaces any earlier handler, so the list holds only this test's
            // changes, in order: open, then close.
            MainMenu.OnStateChange = states.Add;

            PressMenuKey();
            Assert.True(IsOpen);
            CloseAndWaitForSave();

            Assert.False(IsOpen);
            Assert.Equal(new[] { true, false }, states);
            Assert.True(File.Exists(Path.Combine(Configs, "sdk.json")));

            // A save that throws still ends, so later closes save again.
            MainMenu.OnSaveConfig = () => throw new InvalidOperationException("handler failed");
            PressMenuKey();
            PressMenuKey();
            // SpinUntil gives false after 5000 ms, so a Saving flag left set by the throwing
            // handler fails the test instead of hanging it.
            Assert.True(SpinWait.SpinUntil(() => !MainMenu.Instance.Saving, 5000));
        }

        [Fact]
        public void Window_ListsTheVisibleMenus_AndDrawsTheFirstVisibleOne()
        {
            MainMenu.AddMenu("addon", "Addon").Add(new MenuLabel("Hello"));
            MainMenu.AddMenu("secret", "Secret", true);

            PressMenuKey();

            // The secret menu is hidden and gets no button; SDK is the first visible menu, so only
            // its value is drawn, not Addon's Hello label.
            Assert.Equal(new[]
            {
                "window 100,100 500x400", "label BATTLERIGHT", "button SDK", "button Addon", "label Menu Key (Insert)"
            }, Engine.Drawn);
        }

        [Fact]
        public void SelectingASubMenu_KeepsItsParentsOpen_AndAnotherMenuClosesThem()
        {
            var top = MainMenu.AddMenu("top", "Top");
            top.AddSubMenu("sub", "Sub").AddSubMenu("deep", "Deep").Add(new MenuLabel("Deep value"));
            var changes = new List<string>();
            // The first change is sdk>top because the SDK menu starts out selected.
            MainMenu.Instance.OnMenuSelectionChanged = e => changes.Add(e.OldMenu.Name + ">" + e.NewMenu.Name);

            PressMenuKey();
            Click("Top");
            Assert.False(MainMenu.GetMenu("sdk").Selected);
            Click("Sub");
            // Indent grows by 10 per level: Sub at 10, Deep at 20, and Deep's button shows only
            // once Sub is selected.
            Assert.Contains("button Deep (padding 20)", Engine.Drawn);
            Click("Deep");
            // Menu.Clicked walks up through _parent, so selecting Deep also marks Sub and Top
            // selected and Sub's button stays drawn.
            Assert.Contains("button Sub (padding 10)", Engine.Drawn);
            Assert.Contains("label Deep value", Engine.Drawn);
            Click("SDK");

            // Deselect walks up the same way, so leaving Deep clears Sub and Top and the branch
            // closes.
            Assert.DoesNotContain("button Sub (padding 10)", Engine.Drawn);
            Assert.Equal(new[] { "sdk>top", "top>sub", "sub>deep", "deep>sdk" }, changes);
        }

        [Fact]
        public void Window_MovesByTheStrip_AndStartsWhereItWasSaved()
        {
            PressMenuKey();
            // The drag starts at screen point 200,110, which is 100,10 in the window's own
            // coordinates as Engine.DragWindow measures it, and moves by 30,20, so 100,100 becomes
            // 130,120.
            Drag(200, 110, 30, 20);
            Assert.Equal("window 130,120 500x400", Window);

            // Opening copies the window into the sliders; the next close saves them.
            CloseAndWaitForSave();
            // The first close wrote the sliders as copied at the first open, still 100,100; this
            // open copies 130,120 in and the close after it writes that.
            PressMenuKey();
            CloseAndWaitForSave();
            // After the restart the position can only come from Configs/menuValues.json, which
            // Menu.GetLoadedValue reads as Bootstrap re-adds the sliders.
            Restart();
            PressMenuKey();

            Assert.Equal("window 130,120 500x400", Window);
        }

        [Fact]
        public void Values_AreEditedInTheWindow()
        {
            var menu = MainMenu.AddMenu("addon", "Addon");
            var check = menu.Add(new MenuCheckBox("check", "Check"));
            var range = menu.Add(new MenuSlider("range", "Range", 0.5f, 1));
            var count = menu.Add(new MenuIntSlider("count", "Count", 3, 10));
            // The default of 5 lies outside the two elements.
            var mode = menu.Add(new MenuComboBox("mode", "Mode", 5, new[] { "Fast", "Slow" }));
            var key = menu.Add(new MenuKeybind("key", "Key", KeyCode.T));
            PressMenuKey();
            Click("Addon");

            Click("Check");
            Frame(() => Engine.Slide("Range", 0.75f));
            // Engine.Slider moves the slider drawn after the label starting with Count; 2.5 gives
            // 2 and 3.5 gives 4, so halves round to the even integer.
            Frame(() => Engine.Slide("Count", 2.5f));
            Assert.Equal(2, count.CurrentValue);
            Frame(() => Engine.Slide("Count", 3.5f));
            Assert.Equal(4, count.CurrentValue);

            // The out-of-range default shows element 0; picking it again keeps the list open.
            Click("Fast");
            Click("Fast");
            Assert.Contains("grid Fast | Slow", Engine.Drawn);
            // Clicking Slow picks index 1 and closes the list, but SelectionGrid draws the grid
            // before it answers the click, so only the next frame shows it gone.
            Click("Slow");
            Frame();
            Assert.DoesNotContain("grid Fast | Slow", Engine.Drawn);

            // The key pressed with the click that starts binding is not taken.
            Frame(() =>
            {
                Engine.Click("Key: T");
                Engine.Press(KeyCode.J);
            });
            // The binding waits for a later frame, so K pressed here becomes the key.
            Frame(() => Engine.Press(KeyCode.K));

            Assert.False(check.CurrentValue);
            Assert.Equal(0.75f, range.CurrentValue);
            Assert.Equal(1, mode.CurrentValue);
            Assert.Equal(KeyCode.K, key.Key);
        }

        [Fact]
        public void Keybinds_RunEveryFrame_WithTheWindowClosed()
        {
            var menu = MainMenu.AddMenu("addon", "Addon");
            var toggle = menu.AddSubMenu("sub", "Sub")
                .Add(new MenuKeybind("toggle", "Toggle", KeyCode.T, isToggle: true));
            var hold = menu.Add(new MenuKeybind("hold", "Hold", KeyCode.H));
            var inverted = menu.Add(new MenuKeybind("inverted", "Inverted", KeyCode.H, true));

            // The toggle sits in a sub menu and still flips on each press with the window closed,
            // because Menu.Run also runs every sub menu.
            Frame(() => Engine.Press(KeyCode.T));
            Assert.True(toggle.CurrentValue);
            Frame(() => Engine.Press(KeyCode.T));
            Assert.False(toggle.CurrentValue);

            Frame(() => Engine.Hold(KeyCode.H));
            // Hold puts H in both Down and Held; Frame clears Down, but Input.GetKey still sees
            // Held, so the hold stays on in this second frame.
            Frame();
            Assert.True(hold.CurrentValue);
            Assert.False(inverted.CurrentValue);
            // Release takes H out of Held, so GetKey turns false and both values flip.
            Frame(() => Engine.Release(KeyCode.H));
            Assert.False(hold.CurrentValue);
            Assert.True(inverted.CurrentValue);
            Assert.False(IsOpen);
        }

        [Fact]
        public void Config_IsSavedOnClose_AndComesBackOnTheNextStart()
        {
            Menu Build()
            {
                var built = MainMenu.AddMenu("addon", "Addon");
                built.Add(new MenuCheckBox("check", "Check"));
                built.Add(new MenuIntSlider("count", "Count", 3, 10));
                built.Add(new MenuValue<KeyCode>("key", "Key", KeyCode.A));
                built.Add(new MenuKeybind("toggle", "Toggle", KeyCode.T, isToggle: true));
                built.Add(new MenuKeybind("hold", "Hold", KeyCode.H));
                built.Add(new MenuLabel("Note"));
                built.Add(new MenuSeparator(5));
                built.AddSubMenu("sub", "Sub").Add(new MenuCheckBox("extra", "Extra", false));
                return built;
            }

            var menu = Build();
            menu.Get<MenuCheckBox>("check").CurrentValue = false;
            menu.Get<MenuIntSlider>("count").CurrentValue = 7;
            menu.Get<MenuValue<KeyCode>>("key").CurrentValue = KeyCode.B;
            menu.Get<MenuKeybind>("toggle").Key = KeyCode.K;
            menu.Get<MenuKeybind>("hold").Key = KeyCode.J;
            menu.SubMenus[0].Get<MenuCheckBox>("extra").CurrentValue = true;
            PressMenuKey();
            // These presses use the keys rebound above: K turns the toggle on and J is still held
            // when the close saves.
            Frame(() =>
            {
                Engine.Press(KeyCode.K);
                Engine.Hold(KeyCode.J);
            });
            CloseAndWaitForSave();

            var saved = JObject.Parse(File.ReadAllText(Path.Combine(Configs, "addon.json")));
            // One file holds the top menu's values in the order added, then the sub menu's extra;
            // the label and the separator write nothing.
            Assert.Equal(new[] { "check", "count", "key", "toggle", "hold", "extra" },
                saved.Properties().Select(p => p.Name));
            // The hold was saved as true because J was still held when the window closed.
            Assert.True((bool)saved["hold"]["CurrentValue"]);

            Restart();
            menu = Build();

            Assert.False(menu.Get<MenuCheckBox>("check").CurrentValue);
            Assert.Equal(7, menu.Get<MenuIntSlider>("count").CurrentValue);
            Assert.Equal(KeyCode.B, menu.Get<MenuValue<KeyCode>>("key").CurrentValue);
            Assert.True(menu.Get<MenuKeybind>("toggle").CurrentValue);
            Assert.Equal(KeyCode.K, menu.Get<MenuKeybind>("toggle").Key);
            // The toggle comes back on as saved, but the hold comes back false although true was
            // saved.
            Assert.False(menu.Get<MenuKeybind>("hold").CurrentValue);
            Assert.Equal(KeyCode.J, menu.Get<MenuKeybind>("hold").Key);
            Assert.True(menu.SubMenus[0].Get<MenuCheckBox>("extra").CurrentValue);
            // A value with no stored entry keeps its default.
            Assert.Equal(5, menu.Add(new MenuIntSlider("fresh", "Fresh", 5, 10)).CurrentValue);
        }

        [Fact]
        public void Registry_AddsFindsAndRemovesMenus()
        {
            var addon = MainMenu.AddMenu("addon", "Addon");

            // Adding a second menu named addon gives back the menu already registered, not the new
            // one.
            Assert.Same(addon, MainMenu.AddMenu(new Menu("addon", "Other", false)));
            // Assert.Throws needs the exact type, so a null menu must raise Exception itself, not
            // a subclass.
            Assert.Throws<Exception>(() => MainMenu.AddMenu(null));
            Assert.Same(addon, MainMenu.GetMenu("Addon"));
            Assert.Null(MainMenu.GetMenu("missing"));

            MainMenu.AddMenu("twin", "Addon");
            // twin also shows Addon, and one RemoveMenu call takes away both, so the next call
            // finds nothing and gives false.
            Assert.True(MainMenu.RemoveMenu("Addon"));
            Assert.Null(MainMenu.GetMenu("twin"));
            Assert.False(MainMenu.RemoveMenu("Addon"));
        }

        [Fact]
        public void Menu_DrawsItsValuesInOrder_AndGetFindsThemByName()
        {
            var menu = MainMenu.AddMenu("addon", "Addon");
            var range = menu.Add(new MenuSlider("range", "Range", 0.5f, 1));
            menu.Add(new MenuSeparator(5));
            menu.Add(new MenuLabel("Note"));
            menu.AddSubMenu("sub", "Sub");

            Assert.Same(range, menu.Get<MenuSlider>("range"));
            Assert.Same(menu, range.Parent);
            PressMenuKey();
            Click("Addon");

            // Skip(3) passes the window line, the BATTLERIGHT label and the SDK button; the sub
            // menu gets a button in the menu list, the slider's label shows two decimals, and the
            // separator draws no line.
            Assert.Equal(new[] { "button Addon", "button Sub (padding 10)", "label Range (0.50)", "slider 0.5", "label Note" },
                Engine.Drawn.Skip(3));
        }

        [Fact]
        public void Value_RaisesEachChangeOnce_ConvertsAndCopiesConfigs()
        {
            var menu = MainMenu.AddMenu("addon", "Addon");
            var count = menu.Add(new MenuIntSlider("count", "Count", 3, 10));
            var key = menu.Add(new MenuValue<KeyCode>("key", "Key", KeyCode.A));
            var changes = new List<ChangedValueArgs<int>>();
            count.OnValueChange = e =>
            {
                // The args are not yet disposed while handlers run; the Disposed check at the end
                // shows they are afterwards.
                Assert.False(e.Disposed);
                changes.Add(e);
            };

            count.CurrentValue = 4;
            // Setting the value it already has raises no second change.
            count.CurrentValue = 4;

            var change = Assert.Single(changes);
            Assert.Equal((3, 4, true), (change.OldValue, change.NewValue, change.Disposed));
            Assert.Equal(4, (int)count);
            // A null MenuValue converts to int's default of 0.
            Assert.Equal(0, (int)(MenuValue<int>)null);

            // Integers read back from JSON arrive as long, so CopyConfig must convert 7L to int
            // and the long to a KeyCode.
            count.CopyConfig(new Dictionary<string, object> { { "CurrentValue", 7L } });
            key.CopyConfig(new Dictionary<string, object> { { "CurrentValue", (long)KeyCode.B } });
            Assert.Equal(7, count.CurrentValue);
            Assert.Equal(KeyCode.B, key.GetConfig()["CurrentValue"]);
        }

        [Fact]
        public void Skin_FallsBackToTheDefault_AndRaisesOnlyForADifferentSkin()
        {
            MenuSkin.CurrentSkin = null;
            Assert.Same(MenuSkin.DefaultSkin, MenuSkin.CurrentSkin);

            var skin = new GUISkin();
            var changes = new List<GUISkinChangedArgs>();
            GUISkin during = null;
            MenuSkin.OnGuiSkinChanged = e =>
            {
                // The handler still sees the old skin, so the event is raised before CurrentSkin
                // takes the new one.
                during = MenuSkin.CurrentSkin;
                changes.Add(e);
            };
            MenuSkin.CurrentSkin = skin;
            // The same skin again raises nothing.
            MenuSkin.CurrentSkin = skin;

            var change = Assert.Single(changes);
            Assert.Same(MenuSkin.DefaultSkin, change.OldSkin);
            Assert.Same(skin, change.NewSkin);
            Assert.Same(MenuSkin.DefaultSkin, during);
            Assert.Same(skin, MenuSkin.CurrentSkin);
        }
    }
}
