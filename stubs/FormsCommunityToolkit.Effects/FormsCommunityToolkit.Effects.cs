// Stand-in for FormsCommunityToolkit.Effects, written from the RalraTix callers alone: the two
// routing effects that remove the native line and border of entries and date pickers.
using Xamarin.Forms;

namespace FormsCommunityToolkit.Effects
{
    public class RemoveEntryLineEffect : RoutingEffect
    {
        public RemoveEntryLineEffect()
            : base("FormsCommunityToolkit.Effects.RemoveEntryLineEffect")
        {
        }
    }

    public class RemoveBorderEffect : RoutingEffect
    {
        public RemoveBorderEffect()
            : base("FormsCommunityToolkit.Effects.RemoveBorderEffect")
        {
        }
    }
}
