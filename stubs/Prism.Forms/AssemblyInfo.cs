// Stand-in for Prism.Forms: maps the "http://prismlibrary.com" XAML namespace to Prism.Mvvm, so
// pages can write prism:ViewModelLocator.AutowireViewModel with that xmlns.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
