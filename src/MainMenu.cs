/*
 * Runs one Unity component that draws the settings window and owns the list of top-level menus.
 * Update handles the menu key. When the key is pressed, Update copies the window rectangle into
 * the position and size sliders, saves configs if the window is closing, and raises OnStateChange.
 * Update also runs every menu each frame. While the window is open, OnGUI draws a left column of
 * visible menus with their nested submenus and a right column filled by the selected menu. The
 * static AddMenu, GetMenu, RemoveMenu and SaveConfigs methods all reach the list through Instance,
 * which finds or creates the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using BattleRight.Core;
using BattleRight.Helper;
using BattleRight.SDK.EventsArgs;
using BattleRight.SDK.UI.Models;
using BattleRight.SDK.UI.Values;
using UnityEngine;
using static BattleRight.SDK.Bootstrap;
using Logs = BattleRight.Helper.Logs;

namespace BattleRight.SDK.UI
{
    public class MainMenu : MonoBehaviour
    {
        /// <summary>
        /// Cached component; the Instance getter checks it again on every read, so a destroyed
        /// component is replaced.
        /// </summary>
        private static MainMenu _instance;

        /// <summary>
        ///     Event for when the saving is called
        /// </summary>
        public static Action OnSaveConfig;
        /// <summary>
        /// Raised by SelectMenu with the old and the new menu, before SelectedMenu changes to the
        /// new one.
        /// </summary>
        public Action<MenuSelectionChangedArgs> OnMenuSelectionChanged;

        /// <summary>
        ///     Event for when the menu is called
        /// </summary>
        public static Action<bool> OnStateChange;

        /// <summary>
        /// True while the window is shown; OnGUI returns at once otherwise, and the menu key flips
        /// it.
        /// </summary>
        internal bool Drawing;
        /// <summary>
        /// Set while a save thread runs, so SaveConfigs returns early instead of starting a second
        /// thread.
        /// </summary>
        internal bool Saving;
        private Models.Menu _selectedMenu;

        /// <summary>
        /// Set once a resize drag begins, so the resize continues after the mouse leaves the
        /// handle; a MouseUp event clears it.
        /// </summary>
        internal static bool Dragging;

        /// <summary>
        /// Kept between frames because GUILayout.BeginScrollView takes the previous position and
        /// returns the new one.
        /// </summary>
        internal Vector2 AddonsScrollPosition;
        internal Vector2 SettingsScrollPosition;

        /// <summary>
        ///     Create or return the current Instance
        /// </summary>
        public static MainMenu Instance
        {
            // When the cache fails Unity's bool check, the getter looks for the component in the
            // scene, then on SdkObj, and finally adds a new one to SdkObj.
            get =>
                (_instance && _instance != null)
                    ? _instance
                    : _instance = FindObjectOfType<MainMenu>() ??
                                  SdkObj.GetComponent<MainMenu>() ??
                                  SdkObj.AddComponent<MainMenu>();
            set => _instance = value;
        }

        internal Models.Menu SelectedMenu
        {
            get
            {
                // With nothing selected, this returns the first non-hidden menu and marks it
                // Selected, but does not store it; First throws when the list is empty or every
                // menu is hidden.
                if (_selectedMenu == null)
                {
                    var firstMenu = Menus.First(x => !x.Hidden);
                    firstMenu.Selected = true;
                    return firstMenu;
                }

                return _selectedMenu;
            }
            set => _selectedMenu = value;
        }

        /// <summary>
        /// Starts from the saved slider values, read when the component is created.
        /// </summary>
        internal Rect MenuRect = new(MenuX, MenuY, MenuWidth, MenuHeight);

        internal List<Models.Menu> Menus = new();

        /// <summary>
        /// Window position and size are kept in SDKMenuValues sliders keyed menux, menuy, menuw and
        /// menuh, and each get or set looks the slider up again.
        /// </summary>
        internal static float MenuX
        {
            get => SDKMenuValues.Get<MenuSlider>("menux").CurrentValue;
            set => SDKMenuValues.Get<MenuSlider>("menux").CurrentValue = value;
        }

        internal static float MenuY
        {
            get => SDKMenuValues.Get<MenuSlider>("menuy").CurrentValue;
            set => SDKMenuValues.Get<MenuSlider>("menuy").CurrentValue = value;
        }

        internal static float MenuWidth
        {
            get => SDKMenuValues.Get<MenuSlider>("menuw").CurrentValue;
            set => SDKMenuValues.Get<MenuSlider>("menuw").CurrentValue = value;
        }

        internal static float MenuHeight
        {
            get => SDKMenuValues.Get<MenuSlider>("menuh").CurrentValue;
            set => SDKMenuValues.Get<MenuSlider>("menuh").CurrentValue = value;
        }

        internal KeyCode MenuKey
        {
            get => SDKMenu.Get<MenuValue<KeyCode>>("menuKey").CurrentValue;
            set => SDKMenu.Get<MenuValue<KeyCode>>("menuKey").CurrentValue = value;
        }

        private void OnEnable()
        {
        }

        private void Update()
        {
            // The key is ignored while chat has focus, unless the window is already open, so it
            // can still be closed.
            if ((!GameChat.ChatIsFocused || Drawing) && Input.GetKeyDown(MenuKey))
            {
                Drawing = !Drawing;

                // Opening and closing copy the current rectangle into the sliders, and closing then
                // saves configs. Drawing is flipped first, so OnStateChange gets the new state.
                UpdateValues();

                if (!Drawing) SaveConfigs();

                OnStateChange?.Invoke(Drawing);
            }

            // Menus run every frame whether or not the window is drawn, so keybinds keep working
            // while it is closed.
            foreach (var menu in Menus) menu.Run();
        }


        private void OnGUI()
        {
            if (!Drawing) return;

            // Resize adjusts the size first; GUILayout.Window returns the moved rectangle, and
            // storing it keeps drags across frames.
            MenuRect = GUILayout.Window(0, Resize(MenuRect), WindowCallback, "", MenuSkin.CurrentSkin.window);
        }


        private void UpdateValues()
        {
            MenuX = MenuRect.x;
            MenuY = MenuRect.y;

            MenuWidth = MenuRect.width;
            MenuHeight = MenuRect.height;
        }

        private void WindowCallback(int id)
        {
            GUI.skin = MenuSkin.CurrentSkin;

            // Only the top 30 pixels act as a drag strip; the width of 10000 covers the full width
            // of any window.
            GUI.DragWindow(new Rect(0, 0, 10000, 30));

            GUILayout.BeginVertical();

            GUILayout.Label("BATTLERIGHT", MenuSkin.CurrentSkin.GetStyle("WindowTitle"));

            GUILayout.BeginHorizontal();

            // A fixed 150-pixel column with no scrollbars holds the menu buttons.
            AddonsScrollPosition = GUILayout.BeginScrollView(AddonsScrollPosition, false, false, GUIStyle.none,
                GUIStyle.none, MenuSkin.CurrentSkin.GetStyle("ScrollViewLeft"), GUILayout.Width(150));

            foreach (var menu in Menus)
                if (!menu.Hidden)
                {
                    if (GUILayout.Button(menu.DisplayName,
                            MenuSkin.CurrentSkin.GetStyle(menu.Selected ? "MenusButtonSelected" : "MenusButton")))
                        SelectMenu(menu);

                    ShowSubMenus(menu);
                }

            GUILayout.EndScrollView();

            SettingsScrollPosition =
                GUILayout.BeginScrollView(SettingsScrollPosition, MenuSkin.CurrentSkin.GetStyle("ScrollViewRight"));

            SelectedMenu?.Draw();

            GUILayout.EndScrollView();

            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }

        /// <summary>
        /// Draws the children of a selected menu only, and recurses only through selected submenus,
        /// adding 10 pixels of left padding per level, e.g. 10, then 20, then 30 for the third
        /// level down.
        /// </summary>
        private void ShowSubMenus(Models.Menu menu, int padding = 10)
        {
            if (!menu.Selected) return;
            foreach (var m in menu.SubMenus)
                if (!m.Hidden)
                {
                    // The style is a new copy, so raising its padding does not change the skin's
                    // shared style or build up across frames.
                    var style = new GUIStyle(MenuSkin.CurrentSkin.GetStyle(m.Selected
                        ? "MenusButtonSelected"
                        : "MenusButton"));

                    style.padding.left += padding;

                    if (GUILayout.Button(m.DisplayName, style)) SelectMenu(m);

                    ShowSubMenus(m, padding + 10);
                }
        }

        private void SelectMenu(Models.Menu menu)
        {
            // Read once: with nothing selected, each read marks the first visible menu Selected.
            var oldMenu = SelectedMenu;

            oldMenu?.Deselect();

            // The new menu is marked first; it becomes SelectedMenu only after the event, so
            // handlers still read the old selection.
            menu.Clicked();

            OnMenuSelectionChanged?.Invoke(new MenuSelectionChangedArgs(oldMenu, menu));

            SelectedMenu = menu;
        }


        /// <summary>
        ///     Creates a new Menu and adds it to the Main Menu list
        /// </summary>
        /// <param name="name">Unique Name</param>
        /// <param name="displayName">Text to Display</param>
        /// <param name="hidden"></param>
        public static Models.Menu AddMenu(string name, string displayName, bool hidden = false)
        {
            // Builds the menu and passes it to the other overload, so the same duplicate check
            // applies.
            return AddMenu(new Models.Menu(name, displayName, false) { Hidden = hidden });
        }

        /// <summary>
        ///     Add the Menu to the Main Menu list
        /// </summary>
        /// <param name="menu"></param>
        /// <exception cref="Exception"></exception>
        public static Models.Menu AddMenu(Models.Menu menu)
        {
            if (!Instance) throw new Exception("Menu Instance isnt created yet");

            if (menu == null)
                throw new Exception("Can NOT add a null value to Main Menu");

            // A menu whose UniqueId is already listed is not added; the listed one is returned, so
            // callers should use the return value.
            if (Instance.Menus.Any(x => x.UniqueId == menu.UniqueId))
                return Instance.Menus.First(x => x.UniqueId == menu.UniqueId);

            Instance.Menus.Add(menu);
            return menu;
        }


        /// <summary>
        ///     Search in the Menus list for a Menu
        /// </summary>
        /// <param name="name">Name or DisplayName</param>
        /// <returns></returns>
        public static Models.Menu GetMenu(string name)
        {
            // Matches on either Name or DisplayName and returns the first match, or null when
            // there is none.
            return Instance?.Menus?.FirstOrDefault(m => m.Name == name || m.DisplayName == name);
        }


        /// <summary>
        ///     Removes a Menu from the Menu List
        /// </summary>
        /// <param name="name">Name or DisplayName</param>
        /// <returns></returns>
        public static bool RemoveMenu(string name)
        {
            // Returns false when no menu matches; otherwise it removes every menu whose Name or
            // DisplayName matches.
            if (!Instance || Instance.Menus.All(x => x.Name != name && x.DisplayName != name))
                return false;

            Instance.Menus.RemoveAll(x => x.Name == name || x.DisplayName == name);

            return true;
        }

        /// <summary>
        ///     Method to call when Core needs to Save SDK Configs
        /// </summary>
        internal static void SaveConfigs()
        {
            try
            {
                // A call made while a save is running is dropped, not queued.
                if (Instance?.Menus == null || Instance.Saving) return;

                Instance.Saving = true;

                // The thread saves a copy of the list, so menus added or removed meanwhile don't
                // break it.
                var menus = Instance.Menus.ToList();

                // Each menu's config is written on a background thread; OnSaveConfig is raised
                // only after every menu is saved.
                new Thread(() =>
                {
                    try
                    {
                        foreach (var menu in menus)
                        {
                            Logs.Debug($"Saving {menu.Name} config ...");

                            menu.SaveMenuConfig();
                        }

                        /*
                             * Fires an Event after saving the SDK Configs,
                             * this is to avoid cases where the are saving
                             * SDK stuff before the SDK managed to save
                             * its own stuff
                             */
                        OnSaveConfig?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        Logs.Log(ex);
                    }
                    finally
                    {
                        // Runs even when a save throws, so later saves are not blocked.
                        Instance.Saving = false;
                    }
                }).Start();
            }
            catch (Exception ex)
            {
                Logs.Log(ex);
                // Clears the flag when the thread could not be started, so a failed start does not
                // block later saves.
                if (Instance != null) Instance.Saving = false;
            }
        }

        /// <summary>
        /// Joins the assembly name and its Guid attribute value with an underscore; a missing
        /// attribute makes the [0] index throw, which is rethrown as "GUID attribute is not
        /// defined!", and a null assembly gives just "_".
        /// </summary>
        internal static string GetAddonId(Assembly assembly)
        {
            try
            {
                var guidAttribute = assembly?.GetCustomAttributes(typeof(GuidAttribute), true)[0] as GuidAttribute;

                return $"{assembly?.GetName().Name}_{guidAttribute?.Value}";
            }
            catch (Exception)
            {
                throw new Exception("GUID attribute is not defined!");
            }
        }


        /// <summary>
        /// The handle is 16x16, centred on the bottom-right corner. E.g. a window at (100,100) sized
        /// 500x400 gives x 592 to 608 and y 492 to 508.
        /// </summary>
        internal static Rect Resize(Rect window)
        {
            var handle = window;
            var current = Event.current;

            handle.xMin = handle.xMax - 8;
            handle.xMax += 8;
            handle.yMin = handle.yMax - 8;
            handle.yMax += 8;

            // Releasing the mouse ends any resize, even outside the handle.
            if (current.type == EventType.MouseUp) Dragging = false;

            // A resize starts only with the left button inside the handle, using strict bounds;
            // once Dragging is set, later drags continue it no matter where the mouse is.
            if (current.type == EventType.MouseDrag)
                if (current.mousePosition.x > handle.xMin && current.mousePosition.x < handle.xMax &&
                    current.mousePosition.y > handle.yMin &&
                    current.mousePosition.y < handle.yMax && current.button == 0 ||
                    Dragging)
                {
                    // Width is clamped to 470–670 and height to 300–500, e.g. a width of 660
                    // dragged 30 pixels right becomes 670.
                    window.width = Mathf.Clamp(window.width + current.delta.x, 470, 670);
                    window.height = Mathf.Clamp(window.height + current.delta.y, 300, 500);
                    Dragging = true;
                }

            return window;
        }
    }
}
