// Stand-in for FFImageLoading.Forms (cached image view), written from the RalraTix XAML alone:
// CachedImage with DownsampleToViewSize and a Transformations list.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// A change applied to an image before it is shown (FFImageLoading.Transformations holds them).
    /// </summary>
    public interface ITransformation
    {
    }

    /// <summary>
    /// An image that keeps the settings for downsampling and the transformations to apply.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }

        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
