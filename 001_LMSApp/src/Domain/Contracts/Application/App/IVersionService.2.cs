using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.Application.App
{
    /// <summary>
    /// Exposes the running app version and whether an update is available or required.
    /// </summary>
    public interface IVersionService
    {
        System.Version Current { get; }

        bool IsDefaultApp { get; }

        bool IsAppleVPP { get; }
        
        Task<bool> HasUpdateAsync();
        
        Task<bool> HasMandatoryUpdateAsync();
    }
}
