using System.IO;

namespace BattleRight.SDK.Properties
{
    /// <summary>
    /// The embedded resources. "gui" is a blank placeholder for the asset bundle of the menu's
    /// skin, so MenuSkin falls back to the engine's skin.
    /// </summary>
    internal static class Resources
    {
        internal static byte[] gui
        {
            get
            {
                using var stream = typeof(Resources).Assembly.GetManifestResourceStream("gui");
                using var bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }
    }
}
