// Stands in for the Android head's IFileNativeService: opening a file in another app is printed.
using System;
using System.IO;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Helpers;

namespace LMS.Host.Droid
{
    public class FileNativeService : IFileNativeService
    {
        private readonly Action<string> _print;

        public FileNativeService(Action<string> print)
        {
            _print = print;
        }

        /// <summary>
        /// A missing file can't be opened.
        /// </summary>
        public bool OpenOnDevice(string file)
        {
            if (!File.Exists(file))
                return false;

            _print("open file: " + file + " (" + MimeTypeHelper.GetByPath(file) + ")");
            return true;
        }
    }
}
