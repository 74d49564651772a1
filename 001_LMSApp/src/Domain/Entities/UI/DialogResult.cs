using LMS.App.Domain.Enum.UI;

namespace LMS.App.Domain.Entities.UI
{
    /// <summary>
    /// How a dialog was closed and, for prompts, what was entered.
    /// </summary>
    public class DialogResult<T>
    {
        public DialogResultStatus Status { get; set; }

        public T Data { get; set; }
    }
}
