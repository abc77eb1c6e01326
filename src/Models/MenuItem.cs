using System.Collections.Generic;

namespace BattleRight.SDK.UI.Models
{
    /// <summary>
    /// Base of every value a Menu holds. Parent is the menu it was added to, which keeps the
    /// loaded config.
    /// </summary>
    public abstract class MenuItem
    {
        public string Name;
        public string DisplayName;
        public bool SaveConfig = true;

        protected MenuItem(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public Menu Parent { get; internal set; }

        public abstract void Draw();

        /// <summary>
        /// Called every frame, whether the window is open or not.
        /// </summary>
        public virtual void Run()
        {
        }

        public abstract Dictionary<string, object> GetConfig();

        public abstract void CopyConfig(Dictionary<string, object> value);

        public abstract void LoadConfig();
    }
}
