using System;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.Application.App
{
    public interface IVersionService
    {
        Version Current { get; }

        bool IsDefaultApp { get; }

        bool IsAppleVPP { get; }

        Task<bool> HasUpdateAsync();

        /// <summary>
        /// Both update checks compare Current against one latest version that is fetched once and
        /// then cached.
        /// </summary>
        Task<bool> HasMandatoryUpdateAsync();
    }
}
