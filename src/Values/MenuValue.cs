using System;
using System.Collections.Generic;
using BattleRight.SDK.UI.Models;
using Newtonsoft.Json;
using UnityEngine;

namespace BattleRight.SDK.UI.Values
{
    /// <summary>
    /// Typed menu value. Its config holds only CurrentValue under the key "CurrentValue".
    /// </summary>
    public class MenuValue<T> : MenuItem
    {
        [JsonIgnore] public T DefaultValue;
        private T _currentValue;

        [JsonIgnore] public Action<ChangedValueArgs<T>> OnValueChange;

        public MenuValue(string name, string displayName, T defaultValue) : base(name, displayName)
        {
            DefaultValue = defaultValue;
            CurrentValue = defaultValue;
        }

        /// <summary>
        ///     The Current Value of this MenuValue
        /// </summary>
        public virtual T CurrentValue
        {
            get => _currentValue;
            set
            {
                // Equal values raise no event, but while the value is null every assignment raises
                // one. The args are disposed once handlers return, so handlers should not keep
                // them.
                if (_currentValue != null && _currentValue.Equals(value))
                    return;

                var oldValue = _currentValue;
                _currentValue = value;
                var args = new ChangedValueArgs<T>(oldValue, value);
                OnValueChange?.Invoke(args);
                args.Dispose();
            }
        }

        /// <summary>
        ///     Returns a Dictionary with the current values, to be saved in the config file
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, object> GetConfig()
        {
            return new Dictionary<string, object> { { nameof(CurrentValue), CurrentValue } };
        }

        public override void CopyConfig(Dictionary<string, object> value)
        {
            var t = typeof(T);
            var storedValue = value[nameof(CurrentValue)];

            // Stored values arrive as deserialized objects. Enums go through Enum.ToObject, so an
            // integer works. Other types go through Convert.ChangeType, e.g. a long 3 becomes an
            // int 3. A missing key throws KeyNotFoundException.
            CurrentValue = (T)(t.IsEnum ? Enum.ToObject(t, storedValue) : Convert.ChangeType(storedValue, t));
        }

        /// <summary>
        ///     This Method loads the configs from the load value stored in the Menu Item
        /// </summary>
        public override void LoadConfig()
        {
            if (!SaveConfig) return;

            var loadedValues = Parent?.GetLoadedValue(Name);

            // With no stored entry, the current value stays as it is.
            if (loadedValues != null)
            {
                var t = typeof(T);
                var storedValue = loadedValues[nameof(CurrentValue)];

                CurrentValue = (T)(t.IsEnum ? Enum.ToObject(t, storedValue) : Convert.ChangeType(storedValue, t));
            }
        }

        public override void Draw()
        {
            GUILayout.Label($"{DisplayName} ({CurrentValue})");
        }

        /// <summary>
        ///     Convert any Value to the CurrentValue
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static implicit operator T(MenuValue<T> value)
        {
            // A null menu value converts to default(T), e.g. false or 0.
            return value != null ? value.CurrentValue : default;
        }
    }
}
