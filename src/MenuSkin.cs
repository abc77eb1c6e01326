/*
 * Holds the GUISkin that every menu drawing call uses. Awake loads an asset bundle from an
 * embedded resource and keeps the last GUISkin in it as DefaultSkin; if the bundle fails to load,
 * it falls back to Unity's current GUI.skin. CurrentSkin falls back to DefaultSkin and raises
 * OnGuiSkinChanged with the old and new skin before switching.
 */
using System;
using BattleRight.Helper;
using BattleRight.SDK.EventsArgs;
using BattleRight.SDK.Properties;
using UnityEngine;

namespace BattleRight.SDK.UI
{
    public class MenuSkin : MonoBehaviour
    {
        public static GUISkin DefaultSkin;

        private static GUISkin _currentMenuSkin;

        public static Action<GUISkinChangedArgs> OnGuiSkinChanged;

        public static GUISkin CurrentSkin
        {
            get => _currentMenuSkin ?? (_currentMenuSkin = DefaultSkin);
            set
            {
                // Assigning the current skin again raises no event.
                if (value == _currentMenuSkin) return;

                OnGuiSkinChanged?.Invoke(new GUISkinChangedArgs(_currentMenuSkin, value));
                _currentMenuSkin = value;
            }
        }

        public void Awake()
        {
            try
            {
                var assetBundle = AssetBundle.LoadFromMemory(Properties.Resources.gui);

                if (assetBundle == null)
                {
                    Logs.Error("Failed to load Skin");
                    DefaultSkin = GUI.skin;
                    return;
                }

                Logs.Debug($"AssetBundle loaded: {assetBundle.name}");

                foreach (var asset in assetBundle.LoadAllAssets())
                {
                    Logs.Info($"Loaded Skin: {asset}");
                    // When the bundle holds several skins, the last one loaded wins.
                    if (asset is GUISkin skin) DefaultSkin = skin;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged only at debug level, and DefaultSkin then keeps whatever
                // value it had.
                Logs.Debug(ex.ToString());
            }
        }


        public void OnGUI()
        {
        }
    }
}
