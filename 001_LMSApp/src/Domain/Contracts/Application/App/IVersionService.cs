/*
 * Contract exposing the current app version, two mode flags, and asynchronous checks for optional
 * or mandatory updates.
 */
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

        Task<bool> HasMandatoryUpdateAsync();
    }
}
