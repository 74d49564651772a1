/*
 * Contract for app settings keyed by SettingIdentifier: get one, list all, save or update one, or
 * reset to defaults.
 */
using System.Collections.Generic;
using LMS.App.Domain.Entities.App;
using LMS.App.Domain.Enum.Core;

namespace LMS.App.Domain.Contracts.Application.App
{
    public interface ISettingService
    {
        Setting Get(SettingIdentifier identifier);

        IEnumerable<Setting> List();

        Setting SaveOrUpdate(Setting value);

        void ResetToDefault();
    }
}
