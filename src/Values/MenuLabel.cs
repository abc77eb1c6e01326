/*
 * A string value shown as plain text; the display name serves as name, display name and value, and
 * it is never saved.
 */
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuLabel : MenuValue<string>
    {
        public MenuLabel(string displayName) : base(displayName, displayName, displayName)
        {
            SaveConfig = false;
        }

        public override void Draw()
        {
            GUILayout.Label(CurrentValue, MenuSkin.CurrentSkin.label);
            GUILayout.Space(2);
        }
    }
}
