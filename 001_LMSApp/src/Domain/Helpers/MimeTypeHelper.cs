namespace LMS.App.Domain.Helpers
{
    public static class MimeTypeHelper
    {
        /// <summary>
        /// The MIME type for the file name's extension, or application/octet-stream when it is
        /// unknown.
        /// </summary>
        public static string GetByPath(string fileName)
            => MimeTypes.GetMimeType(fileName);
    }
}
