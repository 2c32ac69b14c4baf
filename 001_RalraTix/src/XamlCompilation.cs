using Xamarin.Forms.Xaml;

// Every XAML file is compiled by XamlC at build time, so a XAML error fails the build instead of
// the page load.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
