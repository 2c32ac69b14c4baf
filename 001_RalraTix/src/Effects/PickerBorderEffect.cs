using Xamarin.Forms;

namespace RalraTix.Effects
{
    /// <summary>
    /// Routes to the platform effect that draws a picker's border.
    /// </summary>
    public class PickerBorderEffect : RoutingEffect
    {
        public PickerBorderEffect()
            : base("RalraTix.PickerBorderEffect")
        {
        }
    }
}
