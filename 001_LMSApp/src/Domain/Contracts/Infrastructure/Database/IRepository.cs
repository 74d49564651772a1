/*
 * Generic SQLite repository contract for entities with an int Id and a parameterless constructor.
 * List returns a TableQuery that can be refined further, and saves and deletes accept either one
 * entity or many.
 */
using System.Collections.Generic;
using LMS.App.Domain.Contracts.Domain;
using SQLite;

namespace LMS.App.Domain.Contracts.Infrastructure.Database
{
    public interface IRepository<TEntity>
	where TEntity : class, IEntity, new()
    {
        TEntity Get(int id);

        TableQuery<TEntity> List();

        TEntity SaveOrUpdate(TEntity value);

        IEnumerable<TEntity> SaveOrUpdate(IEnumerable<TEntity> values);

        void Delete(TEntity value);

        void Delete(IEnumerable<TEntity> values);
    }
}
