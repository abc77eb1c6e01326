/*
 * An integer value drawn as a float slider between MinValue and MaxValue. The slider position is
 * rounded to an int through SliderValue.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuIntSlider : MenuValue<int>
    {
        /// <summary>
        /// The bounds are not serialized; only the value is saved, and the bounds always come from
        /// the constructor.
        /// </summary>
        [JsonIgnore] public int MaxValue;
        [JsonIgnore] public int MinValue;

        public MenuIntSlider(string name, string displayName, int defaultValue, int maxValue, int minValue = 0) : base(
            name,
            displayName, defaultValue)
        {
            MaxValue = maxValue;
            MinValue = minValue;
        }

        private float SliderValue
        {
            get => CurrentValue;
            // Math.Round rounds halves to the even number, so 2.5 becomes 2 and 3.5 becomes 4.
            set => CurrentValue = (int)Math.Round(value);
        }

        public override void Draw()
        {
            GUILayout.Label($"{DisplayName} ({CurrentValue})");
            SliderValue = GUILayout.HorizontalSlider(SliderValue, MinValue, MaxValue,
                MenuSkin.CurrentSkin.horizontalSlider, MenuSkin.CurrentSkin.horizontalSliderThumb);
        }
    }
}
