/*
 * Separates image from video media; Image, at zero, is the default value.
 */
namespace LMS.App.UI.ViewModels.Enums
{
    public enum MediaType
    {
        Image,
        Video
    }
}
