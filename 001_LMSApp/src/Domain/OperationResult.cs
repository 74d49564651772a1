using LMS.App.Domain.Enum;

namespace LMS.App.Domain
{
    /// <summary>
    /// Outcome of a service call: a status and, when there is one, the data.
    /// </summary>
    public class OperationResult<T>
    {
        public OperationResultStatus Status { get; set; }

        public T Data { get; set; }
    }
}
