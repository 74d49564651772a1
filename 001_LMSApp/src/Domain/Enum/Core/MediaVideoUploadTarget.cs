/*
 * Video upload targets are numbered from 1, so the value 0 matches no member.
 */
namespace LMS.App.Domain.Enum.Core
{
    public enum MediaVideoUploadTarget
    {
        priveTra = 1,
        Vimeo = 2,
        SambaVideos = 3
    }
}
