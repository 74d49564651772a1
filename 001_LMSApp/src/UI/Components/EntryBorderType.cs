/*
 * Lists two border styles for an entry; Line, being zero, is the default value.
 */
namespace LMS.App.UI.Components
{
    public enum EntryBorderType
    {
        Line,
        Square
    }
}
