// Stand-in for Java.IO (Mono.Android): a file is a path on this machine.
using System.IO;

namespace Java.IO
{
    public class File
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }

        public string Path => AbsolutePath;

        public bool Exists()
        {
            return System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
        }
    }
}
