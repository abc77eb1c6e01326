using System;
using UnityEngine;

namespace BattleRight.SDK.EventsArgs
{
    /// <summary>
    /// Carries the skin being replaced and its replacement for OnGuiSkinChanged.
    /// </summary>
    public class GUISkinChangedArgs : EventArgs
    {
        public GUISkin OldSkin;
        public GUISkin NewSkin;

        public GUISkinChangedArgs(GUISkin oldSkin, GUISkin newSkin)
        {
            OldSkin = oldSkin;
            NewSkin = newSkin;
        }
    }
}
