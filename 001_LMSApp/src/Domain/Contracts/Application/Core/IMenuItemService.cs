/*
 * Contract for stored MenuItems: list them, batch save-or-update, delete all, or delete only those
 * of one platform id.
 */
using System.Collections.Generic;
using LMS.App.Domain.Entities.Core.Menu;

namespace LMS.App.Domain.Contracts.Application.Core
{
    public interface IMenuItemService
    {
        IEnumerable<MenuItem> List();

        IEnumerable<MenuItem> SaveOrUpdate(IEnumerable<MenuItem> values);

        void DeleteAll();

        void DeleteAllFromPlatform(int platformId);
    }
}
