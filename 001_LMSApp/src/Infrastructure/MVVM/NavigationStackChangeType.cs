/*
 * Navigation stack change modes: Auto 0, Clear 1 and Keep 2.
 */
namespace LMS.App.Infrastructure.MVVM
{
    public enum NavigationStackChangeType
    {
        Auto = 0,

        Clear = 1,

        Keep = 2,
    }
}
