/*
 * A boolean value driven by a key. Run is called every frame through the menus. In toggle mode it
 * flips the value on each press; otherwise it follows whether the key is held, inverted when the
 * default is true. Draw lets the user rebind: clicking the button enters binding mode, and the
 * next key pressed becomes Key. The config stores both the value and Key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    public class MenuKeybind : MenuValue<bool>
    {
        /// <summary>
        /// Not serialized; the mode always comes from the constructor.
        /// </summary>
        [JsonIgnore] public bool IsToggle;
        public KeyCode Key;

        private bool _isBinding;

        public MenuKeybind(string name, string displayName, KeyCode key, bool defaultValue = false,
            bool isToggle = false) :
            base(name, displayName, defaultValue)
        {
            Key = key;
            IsToggle = isToggle;
        }

        public override void Draw()
        {
            GUILayout.Label(DisplayName + " (" + CurrentValue + ")");
            // Clicking again while binding does nothing; binding ends only when a key is pressed.
            if (GUILayout.Button(_isBinding ? "Press new key" : "Key: " + Key))
            {
                if (!_isBinding)
                {
                    _isBinding = true;
                    return;
                }
            }

            // Scans every KeyCode and takes the first one pressed this frame.
            if (_isBinding && Input.anyKeyDown)
                foreach (KeyCode vKey in Enum.GetValues(typeof(KeyCode)))
                    if (Input.GetKeyDown(vKey))
                    {
                        Key = vKey;
                        _isBinding = false;
                        return;
                    }
        }

        public override void Run()
        {
            if (IsToggle)
            {
                if (Input.GetKeyDown(Key)) CurrentValue = !CurrentValue;
            }
            else
            {
                var keyState = Input.GetKey(Key);

                // In hold mode the default gives the idle state, e.g. with a default of true,
                // holding the key gives false.
                CurrentValue = DefaultValue ? !keyState : keyState;
            }
        }

        public override Dictionary<string, object> GetConfig()
        {
            return new Dictionary<string, object>
            {
                { nameof(CurrentValue), CurrentValue },
                { nameof(Key), Key }
            };
        }

        public override void LoadConfig()
        {
            if (!SaveConfig) return;

            var loadedValues = Parent?.GetLoadedValue(Name);

            if (loadedValues != null)
            {
                // Only toggle mode restores the saved value, because hold mode recomputes it every
                // frame; Key is always restored.
                if (IsToggle)
                    CurrentValue = (bool)Convert.ChangeType(loadedValues[nameof(CurrentValue)], typeof(bool));

                Key = (KeyCode)Enum.ToObject(typeof(KeyCode), loadedValues[nameof(Key)]);
            }
        }

        public override void CopyConfig(Dictionary<string, object> value)
        {
            if (IsToggle) CurrentValue = (bool)Convert.ChangeType(value[nameof(CurrentValue)], typeof(bool));

            Key = (KeyCode)Enum.ToObject(typeof(KeyCode), value[nameof(Key)]);
        }
    }
}
