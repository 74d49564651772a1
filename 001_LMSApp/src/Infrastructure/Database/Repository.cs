/*
 * Generic SQLite repository built on sqlite-net, where every operation goes through the shared
 * connection from ISQLiteConnectionManager. Saving chooses between insert and update by the
 * entity's Id and requires exactly one affected row.
 */
using LMS.App.Domain.Contracts.Domain;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using System.Linq;
using System.Collections.Generic;
using SQLite;

namespace LMS.App.Infrastructure.Database
{
    public class Repository<TEntity> : IRepository<TEntity>
        where TEntity : class, IEntity, new()
    {
        protected readonly ISQLiteConnectionManager _connectionManager;

        public Repository(ISQLiteConnectionManager connectionManager)
        {
            _connectionManager = connectionManager;
        }

        public TEntity Get(int id)
            => _connectionManager.Connection.Get<TEntity>(id);

        /// <summary>
        /// Returns a deferred query; nothing runs against the database until it is enumerated.
        /// </summary>
        public TableQuery<TEntity> List()
            => _connectionManager.Connection.Table<TEntity>();

        public TEntity SaveOrUpdate(TEntity value)
        {
            int result;
            // Id 0 marks an unsaved entity; any other Id is treated as an existing row.
            if (value.Id == 0)
            {
                result = _connectionManager.Connection.Insert(value);
            }
            else
            {
                result = _connectionManager.Connection.Update(value);
            }

            // Example: updating an entity with Id 42 that has no row returns 0, so this throws
            // with expected 1 and affected 0.
            if (result != 1)
            {
                throw new UnexpectedAffectedRowsException(expected: 1, affected: result);
            }

            return value;
        }

        /// <summary>
        /// ToList runs every save immediately instead of when the result is enumerated; a failure
        /// stops the loop, and the items before it stay saved.
        /// </summary>
        public IEnumerable<TEntity> SaveOrUpdate(IEnumerable<TEntity> values)
            => values.Select(x => SaveOrUpdate(x)).ToList();

        public void Delete(TEntity value)
            => _connectionManager.Connection.Delete(value);

        public void Delete(IEnumerable<TEntity> values)
        {
            foreach (var item in values)
            {
                Delete(item);
            }
        }
    }
}
