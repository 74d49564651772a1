/*
 * Native contract that opens a file on the device and returns a bool.
 */
namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface IFileNativeService
    {
        bool OpenOnDevice(string file);
    }
}
