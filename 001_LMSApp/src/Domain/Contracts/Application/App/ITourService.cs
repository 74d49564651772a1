/*
 * Contract for recording and checking whether a named tour was viewed.
 */
namespace LMS.App.Domain.Contracts.Application.App
{
    public interface ITourService
    {
        void MarkAsViewed(string name);

        bool HasViewed(string name);
    }
}
