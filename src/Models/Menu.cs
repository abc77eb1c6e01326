using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace BattleRight.SDK.UI.Models
{
    /// <summary>
    /// A menu of the left column. A top menu saves its values and those of its sub menus to one
    /// file, Configs/&lt;UniqueId&gt;.json beside the program; a sub menu asks its parent.
    /// </summary>
    public class Menu
    {
        public string Name;
        public string DisplayName;
        public bool Hidden;
        public bool Selected;
        public readonly List<Menu> SubMenus = new();

        private readonly bool _isSubMenu;
        private readonly List<MenuItem> _items = new();
        private Menu _parent;
        private Dictionary<string, Dictionary<string, object>> _loadedValues;

        public Menu(string name, string displayName, bool isSubMenu)
        {
            Name = name;
            DisplayName = displayName;
            _isSubMenu = isSubMenu;
        }

        public string UniqueId => Name;

        private string ConfigPath =>
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Configs", UniqueId + ".json");

        /// <summary>
        ///     Adds a value to this menu and loads its saved config
        /// </summary>
        public T Add<T>(T item) where T : MenuItem
        {
            item.Parent = this;
            item.LoadConfig();
            _items.Add(item);
            return item;
        }

        public Menu AddSubMenu(string name, string displayName)
        {
            var menu = new Menu(name, displayName, true) { _parent = this };
            SubMenus.Add(menu);
            return menu;
        }

        public T Get<T>(string name) where T : MenuItem
        {
            return _items.FirstOrDefault(x => x.Name == name) as T;
        }

        public void Draw()
        {
            foreach (var item in _items) item.Draw();
        }

        public void Run()
        {
            foreach (var item in _items) item.Run();
            foreach (var menu in SubMenus) menu.Run();
        }

        /// <summary>
        /// Selecting a sub menu selects its parents too, so its branch stays open.
        /// </summary>
        public void Clicked()
        {
            Selected = true;
            _parent?.Clicked();
        }

        public void Deselect()
        {
            Selected = false;
            _parent?.Deselect();
        }

        public void SaveMenuConfig()
        {
            if (_isSubMenu) return;

            var config = new Dictionary<string, object>();
            AddConfigs(config);

            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            File.WriteAllText(ConfigPath, JsonConvert.SerializeObject(config, Formatting.Indented));
        }

        private void AddConfigs(Dictionary<string, object> config)
        {
            foreach (var item in _items.Where(x => x.SaveConfig)) config[item.Name] = item.GetConfig();
            foreach (var menu in SubMenus) menu.AddConfigs(config);
        }

        /// <summary>
        ///     The saved config of a value, or null when there is none
        /// </summary>
        public Dictionary<string, object> GetLoadedValue(string name)
        {
            if (_parent != null) return _parent.GetLoadedValue(name);

            _loadedValues ??= File.Exists(ConfigPath)
                ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, object>>>(
                    File.ReadAllText(ConfigPath))
                : new Dictionary<string, Dictionary<string, object>>();

            return _loadedValues.TryGetValue(name, out var value) ? value : null;
        }
    }
}
