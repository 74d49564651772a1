/*
 * Media type names held as string constants instead of an enum. Several contain accented
 * characters and spaces, so any comparison against them must match exactly.
 */
namespace LMS.App.Domain.Enum.Media
{
	public static class MediaTypeIdentifier
	{
		public const string Link = "Link";
		public const string MediaNote = "MediaNote";
		public const string Video = "Vídeo";
		public const string EmbeddedVideo = "Vídeo Incorporado (YouTube/Vimeo)";
		public const string Audio = "Áudio";
		public const string Document = "Documento";
		public const string Image = "Imagem";
		public const string GoogleDrive = "Google Drive";
		public const string Dropbox = "Dropbox";
		public const string Others = "Outros";
	}
}
