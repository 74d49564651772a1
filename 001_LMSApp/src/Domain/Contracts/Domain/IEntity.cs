/*
 * Minimal entity contract with a settable int Id, required by IRepository's type constraint.
 */
namespace LMS.App.Domain.Contracts.Domain
{
    public interface IEntity
    {
        int Id { get; set; }
    }
}
