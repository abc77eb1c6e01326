using System;
using BattleRight.SDK.UI.Models;

namespace BattleRight.SDK.EventsArgs
{
    /// <summary>
    /// Carries the previous selection and the new one for OnMenuSelectionChanged.
    /// </summary>
    public class MenuSelectionChangedArgs : EventArgs
    {
        public Menu OldMenu;
        public Menu NewMenu;

        public MenuSelectionChangedArgs(Menu oldMenu, Menu newMenu)
        {
            OldMenu = oldMenu;
            NewMenu = newMenu;
        }
    }
}
