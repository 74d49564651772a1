// Stands in for Prism.Forms: the XAML namespace the pages use for the view model locator.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://prismlibrary.com", "Prism.Mvvm")]
