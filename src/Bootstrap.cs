using BattleRight.SDK.UI;
using BattleRight.SDK.UI.Models;
using BattleRight.SDK.UI.Values;
using UnityEngine;

namespace BattleRight.SDK
{
    /// <summary>
    /// The SDK's start, called once by the host. It makes the SDK object with its skin, and the
    /// SDK's own menus; saved values come back as they are added.
    /// </summary>
    public static class Bootstrap
    {
        public static GameObject SdkObj;
        public static Menu SDKMenu;
        public static Menu SDKMenuValues;

        public static void Init()
        {
            SdkObj = new GameObject("SDK");
            SdkObj.AddComponent<MenuSkin>();

            // MainMenu reads these sliders when it is created by the first AddMenu.
            SDKMenuValues = new Menu("menuValues", "Menu Values", false) { Hidden = true };
            SDKMenuValues.Add(new MenuSlider("menux", "Menu X", 100, 10000));
            SDKMenuValues.Add(new MenuSlider("menuy", "Menu Y", 100, 10000));
            SDKMenuValues.Add(new MenuSlider("menuw", "Menu Width", 500, 670, 470));
            SDKMenuValues.Add(new MenuSlider("menuh", "Menu Height", 400, 500, 300));
            MainMenu.AddMenu(SDKMenuValues);

            SDKMenu = MainMenu.AddMenu("sdk", "SDK");
            SDKMenu.Add(new MenuValue<KeyCode>("menuKey", "Menu Key", KeyCode.Insert));
        }
    }
}
