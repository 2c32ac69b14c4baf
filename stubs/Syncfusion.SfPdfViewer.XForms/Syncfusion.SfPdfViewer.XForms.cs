// Stand-in for Syncfusion.SfPdfViewer.XForms, written from the RalraTix callers alone. There is no
// PDF renderer here: the viewer keeps the document it was given and tells in a Label what it holds.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty MaximumZoomPercentageProperty = BindableProperty.Create(nameof(MaximumZoomPercentage), typeof(int), typeof(SfPdfViewer), 100);

        private readonly Label _summaryLabel = new Label();
        private byte[] _document;

        public SfPdfViewer()
        {
            Content = _summaryLabel;
        }

        public int MaximumZoomPercentage
        {
            get { return (int)GetValue(MaximumZoomPercentageProperty); }
            set { SetValue(MaximumZoomPercentageProperty, value); }
        }

        /// <summary>
        /// Keeps the whole PDF of the stream and shows its size and page count.
        /// </summary>
        public void LoadDocument(Stream stream)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            _document = copy.ToArray();
            var pages = Regex.Matches(Encoding.GetEncoding("iso-8859-1").GetString(_document), @"/Type\s*/Page(?![A-Za-z])").Count;
            _summaryLabel.Text = $"PDF document, {_document.Length} bytes, {pages} page(s)";
        }

        /// <summary>
        /// Releases the document, if any.
        /// </summary>
        public void Unload()
        {
            _document = null;
            _summaryLabel.Text = null;
        }
    }
}
