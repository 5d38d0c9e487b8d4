using Xamarin.Forms.Xaml;

// XamlC compiles every XAML file of this assembly, so a broken page fails the build.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
