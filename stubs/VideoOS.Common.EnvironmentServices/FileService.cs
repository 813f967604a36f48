// Stand-in for the outside environment-services library: file access through an interface.
using System.IO;

namespace VideoOS.Common.EnvironmentServices
{
    public interface IFileService
    {
        Stream Open(string path, FileMode mode, FileAccess access);
    }

    public class FileService : IFileService
    {
        public Stream Open(string path, FileMode mode, FileAccess access)
        {
            return File.Open(path, mode, access);
        }
    }
}
