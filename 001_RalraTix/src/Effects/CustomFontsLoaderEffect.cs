using Xamarin.Forms;

namespace RalraTix.Effects
{
    /// <summary>
    /// Routes to the platform effect that loads the embedded Raleway fonts named in FontFamily.
    /// With no platform effect registered it resolves to a null effect and does nothing.
    /// </summary>
    public class CustomFontsLoaderEffect : RoutingEffect
    {
        public CustomFontsLoaderEffect()
            : base("RalraTix.CustomFontsLoaderEffect")
        {
        }
    }
}
