// Stands in for Prism.Forms' INavigatedAware.
namespace Prism.Navigation
{
    /// <summary>
    /// Implemented by a page or its view model. On every navigation the page left gets
    /// OnNavigatedFrom and the page shown OnNavigatedTo, both with the same parameters.
    /// </summary>
    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }
}
