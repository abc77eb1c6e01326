/*
 * A boolean value drawn as a toggle labelled with its display name; the default value is true.
 */
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuCheckBox : MenuValue<bool>
    {
        public MenuCheckBox(string name, string displayName, bool defaultValue = true) : base(name,
            displayName, defaultValue)
        {
        }

        public override void Draw()
        {
            // Assigning through CurrentValue means the change event fires only when the toggle
            // actually flips.
            CurrentValue = GUILayout.Toggle(CurrentValue, DisplayName, MenuSkin.CurrentSkin.toggle);
        }
    }
}
