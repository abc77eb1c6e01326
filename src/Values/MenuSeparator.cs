/*
 * Adds a vertical gap of CurrentValue pixels. Each instance is named from a static counter, e.g.
 * MenuSeparator0 then MenuSeparator1, and is not saved.
 */
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuSeparator : MenuValue<float>
    {
        internal static int SeparatorIndex;

        public MenuSeparator(float pixels) : base($"MenuSeparator{SeparatorIndex}", null, pixels)
        {
            SeparatorIndex++;
            SaveConfig = false;
        }

        public override void Draw()
        {
            GUILayout.Space(CurrentValue);
        }
    }
}
