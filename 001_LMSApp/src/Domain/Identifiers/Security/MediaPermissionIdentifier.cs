/*
 * Permission identifier strings for creating media and uploading videos.
 */
namespace LMS.App.Domain.Identifiers.Security
{
	public static class MediaPermissionIdentifier
	{
		public const string CanCreateMedia = "PermitirCriacaoMidiasDigitais";
		public const string VideoUploadAllowed = "UploadVideosPermitido";
	}
}
