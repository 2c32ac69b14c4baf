// Stand-in for Forms9Patch (image button, image, HTML label and multi-resource image helpers),
// written from the RalraTix callers alone: only the members the app's C# and XAML use.
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Forms9Patch
{
    /// <summary>
    /// How an image fills its bounds.
    /// </summary>
    public enum Fill
    {
        Fill,
        AspectFill,
        AspectFit,
        Tile
    }

    /// <summary>
    /// An image whose Fill sets the Xamarin.Forms Aspect (Tile has no Aspect and fits the image).
    /// </summary>
    public class Image : Xamarin.Forms.Image
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Fill), typeof(Image), Fill.Fill,
            propertyChanged: (bindable, oldValue, newValue) => ((Image)bindable).ApplyFill());

        public Image()
        {
            ApplyFill();
        }

        public Fill Fill
        {
            get { return (Fill)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        private void ApplyFill()
        {
            Aspect = Fill == Fill.Fill ? Aspect.Fill : Fill == Fill.AspectFill ? Aspect.AspectFill : Aspect.AspectFit;
        }
    }

    /// <summary>
    /// A label that also takes HTML: HtmlText sets Text to the HTML with its tags stripped. Lines limits the line count.
    /// </summary>
    public class Label : Xamarin.Forms.Label
    {
        public static readonly BindableProperty HtmlTextProperty = BindableProperty.Create(nameof(HtmlText), typeof(string), typeof(Label), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Label)bindable).Text =
                newValue == null ? null : WebUtility.HtmlDecode(Regex.Replace((string)newValue, "<[^>]*>", string.Empty)));

        public static readonly BindableProperty LinesProperty = BindableProperty.Create(nameof(Lines), typeof(int), typeof(Label), -1,
            propertyChanged: (bindable, oldValue, newValue) => ((Label)bindable).MaxLines = (int)newValue);

        public string HtmlText
        {
            get { return (string)GetValue(HtmlTextProperty); }
            set { SetValue(HtmlTextProperty, value); }
        }

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }
    }

    /// <summary>
    /// One look of an ImageButton.
    /// </summary>
    public class ImageButtonState : BindableObject
    {
        public static readonly BindableProperty BackgroundImageProperty = BindableProperty.Create(nameof(BackgroundImage), typeof(Image), typeof(ImageButtonState));

        public Image BackgroundImage
        {
            get { return (Image)GetValue(BackgroundImageProperty); }
            set { SetValue(BackgroundImageProperty, value); }
        }
    }

    /// <summary>
    /// A tappable view showing the background image of DefaultState, or of SelectedState while IsSelected.
    /// A tap toggles IsSelected when ToggleBehavior is on, raises Tapped and runs Command(CommandParameter).
    /// </summary>
    public class ImageButton : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton));

        public static readonly BindableProperty ToggleBehaviorProperty = BindableProperty.Create(nameof(ToggleBehavior), typeof(bool), typeof(ImageButton), false);

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ImageButton), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((ImageButton)bindable).ShowState());

        public static readonly BindableProperty DefaultStateProperty = BindableProperty.Create(nameof(DefaultState), typeof(ImageButtonState), typeof(ImageButton),
            propertyChanged: OnStateChanged);

        public static readonly BindableProperty SelectedStateProperty = BindableProperty.Create(nameof(SelectedState), typeof(ImageButtonState), typeof(ImageButton),
            propertyChanged: OnStateChanged);

        public static readonly BindableProperty AlignmentProperty = BindableProperty.Create(nameof(Alignment), typeof(TextAlignment), typeof(ImageButton), TextAlignment.Center);

        public ImageButton()
        {
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Tap) });
        }

        public event EventHandler Tapped;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public bool ToggleBehavior
        {
            get { return (bool)GetValue(ToggleBehaviorProperty); }
            set { SetValue(ToggleBehaviorProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public ImageButtonState DefaultState
        {
            get { return (ImageButtonState)GetValue(DefaultStateProperty); }
            set { SetValue(DefaultStateProperty, value); }
        }

        public ImageButtonState SelectedState
        {
            get { return (ImageButtonState)GetValue(SelectedStateProperty); }
            set { SetValue(SelectedStateProperty, value); }
        }

        public TextAlignment Alignment
        {
            get { return (TextAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        /// <summary>
        /// What a tap on the button does.
        /// </summary>
        public void Tap()
        {
            if (ToggleBehavior)
                IsSelected = !IsSelected;
            Tapped?.Invoke(this, EventArgs.Empty);
            var command = Command;
            if (command != null && command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
        }

        private static void OnStateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (ImageButton)bindable;
            if (oldValue is ImageButtonState oldState)
                oldState.PropertyChanged -= button.OnStatePropertyChanged;
            if (newValue is ImageButtonState newState)
                newState.PropertyChanged += button.OnStatePropertyChanged;
            button.ShowState();
        }

        private void OnStatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ShowState();
        }

        private void ShowState()
        {
            var state = IsSelected && SelectedState?.BackgroundImage != null ? SelectedState : DefaultState;
            Content = state?.BackgroundImage;
        }
    }

    /// <summary>
    /// An image read from the embedded resource "id.png".
    /// </summary>
    public class ImageSource : StreamImageSource
    {
        private ImageSource(string resourceId, Assembly assembly)
        {
            ResourceId = resourceId;
            Stream = token => Task.FromResult(assembly.GetManifestResourceStream(resourceId + ".png"));
        }

        public string ResourceId { get; }

        /// <summary>
        /// The image of the embedded resource id + ".png" in the calling assembly, or else in the first loaded assembly that has it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ImageSource FromMultiResource(string id)
        {
            var name = id + ".png";
            var assembly = Assembly.GetCallingAssembly();
            if (assembly.GetManifestResourceInfo(name) == null)
                assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceInfo(name) != null) ?? assembly;
            return new ImageSource(id, assembly);
        }
    }

    public static class ElementExtensions
    {
        /// <summary>
        /// The page the element sits in, or null when it is in none.
        /// </summary>
        public static Page HostingPage(this Element element)
        {
            while (element != null && !(element is Page))
                element = element.Parent;
            return (Page)element;
        }
    }
}
