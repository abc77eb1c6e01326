/*
 * A float value drawn as a labelled slider between MinValue and MaxValue. The bounds are not
 * serialized. The label uses the "F" format, e.g. 0.5 shows as 0.50 under a two-decimal culture.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuSlider : MenuValue<float>
    {
        [JsonIgnore] public float MaxValue;
        [JsonIgnore] public float MinValue;

        public MenuSlider(string name, string displayName, float defaultValue, float maxValue, float minValue = 0)
            : base(name,
                displayName, defaultValue)
        {
            MaxValue = maxValue;
            MinValue = minValue;
        }

        public override void Draw()
        {
            GUILayout.Label(DisplayName + " (" + CurrentValue.ToString("F") + ")");
            CurrentValue = GUILayout.HorizontalSlider(CurrentValue, MinValue, MaxValue,
                MenuSkin.CurrentSkin.horizontalSlider, MenuSkin.CurrentSkin.horizontalSliderThumb);
        }
    }
}
