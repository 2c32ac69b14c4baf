using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraTix.Extensions
{
    /// <summary>
    /// XAML form of Forms9Patch.ImageSource.FromMultiResource: Source is the embedded image's
    /// resource name without its extension. ProvideValue needs no service provider, so code can
    /// call it with null.
    /// </summary>
    [ContentProperty("Source")]
    public class ImageMultiResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Forms9Patch.ImageSource.FromMultiResource(Source);
        }
    }
}
