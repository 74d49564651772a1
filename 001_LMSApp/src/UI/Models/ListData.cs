namespace LMS.App.UI.Models
{
    /// <summary>
    /// A list entry with its place in the list: Index counts from 0, Position from 1.
    /// </summary>
    public class ListData<T>
    {
        public T Data { get; set; }

        public int Index { get; set; }

        public int Position { get; set; }

        public bool IsFirst { get; set; }

        public bool IsLast { get; set; }
    }
}
