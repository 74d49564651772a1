namespace LMS.App.Domain.Contracts.Application.App
{
    /// <summary>
    /// Tracks which named tours the user has already seen.
    /// </summary>
    public interface ITourService
    {
        void MarkAsViewed(string name);

        bool HasViewed(string name);
    }
}
