// Stand-in for FFImageLoading.Transformations, written from the RalraTix XAML alone:
// CircleTransformation, added to CachedImage.Transformations.
using FFImageLoading.Forms;

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Crops the image to a circle.
    /// </summary>
    public class CircleTransformation : ITransformation
    {
    }
}
