/*
 * Stores menu items in a repository, keyed by platform and user. List and DeleteAll are scoped to
 * the platform and user currently held in the app context, while DeleteAllFromPlatform removes the
 * items of one platform for every user.
 */
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Entities.Core.Menu;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LMS.App.Application.Core
{
    public class MenuItemService : IMenuItemService
    {
        private readonly IRepository<MenuItem> _repository;
        private readonly Lazy<IAppContext> _appContext;

        public MenuItemService(IRepository<MenuItem> repository,
                                                Lazy<IAppContext> appContext)
        {
            _repository = repository;
            _appContext = appContext;
        }

        public IEnumerable<MenuItem> List()
        {
            // A platform or user id of zero or less yields an empty list without querying, so
            // DeleteAll then deletes nothing.
            if (_appContext.Value.Platform.Id <= 0 || _appContext.Value.User.Id <= 0)
                return Enumerable.Empty<MenuItem>();

            // ToList materializes the result, so callers get a snapshot instead of a query that
            // reads the context ids again.
            return _repository.List().Where(x => x.PlatformId == _appContext.Value.Platform.Id
                                                                         && x.UserId == _appContext.Value.User.Id)
                                           .ToList();
        }

        public IEnumerable<MenuItem> SaveOrUpdate(IEnumerable<MenuItem> values)
        {
            return _repository.SaveOrUpdate(values);
        }

        public void DeleteAll()
        {
            _repository.Delete(List());
        }

        public void DeleteAllFromPlatform(int platformId)
        {
            _repository.Delete(_repository.List().Where(x => x.PlatformId == platformId));
        }
    }
}
