// Stand-in for Java.IO (Mono.Android): a file is a path on this machine; the streams write to it.
using System.IO;
using System.Linq;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public File(File parent, string child)
            : this(System.IO.Path.Combine(parent.AbsolutePath, child))
        {
        }

        public File(string parent, string child)
            : this(System.IO.Path.Combine(parent, child))
        {
        }

        public string AbsolutePath { get; }

        public string Path => AbsolutePath;

        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool IsDirectory => Directory.Exists(AbsolutePath);

        public bool Exists()
        {
            return System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(AbsolutePath))
            {
                System.IO.File.Delete(AbsolutePath);
                return true;
            }
            if (Directory.Exists(AbsolutePath) && !Directory.EnumerateFileSystemEntries(AbsolutePath).Any())
            {
                Directory.Delete(AbsolutePath);
                return true;
            }
            return false;
        }

        public bool Mkdir()
        {
            if (Exists())
            {
                return false;
            }
            // Creates missing parent folders too, whereas Java's mkdir returns false when the
            // parent is missing.
            Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        public bool Mkdirs()
        {
            return Mkdir();
        }

        /// <summary>
        /// Ignores the argument and changes no permission, whereas Java's setReadable changes it.
        /// </summary>
        public bool SetReadable(bool readable)
        {
            return Exists();
        }

        public File[] ListFiles()
        {
            return IsDirectory ? Directory.EnumerateFileSystemEntries(AbsolutePath).Select(p => new File(p)).ToArray() : null;
        }

        public override string ToString()
        {
            return AbsolutePath;
        }
    }

    public class FileOutputStream : OutputStream
    {
        public FileOutputStream(string path)
            : base(path, FileMode.Create, FileAccess.Write)
        {
        }

        public FileOutputStream(FileDescriptor fd)
            : base(((FileStream)fd.Stream).SafeFileHandle, FileAccess.Write)
        {
        }

        public FileOutputStream(File file)
            : this(file.AbsolutePath)
        {
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(this);
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(string path)
            : base(path, FileMode.Open, FileAccess.Read)
        {
        }

        public FileInputStream(File file)
            : this(file.AbsolutePath)
        {
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(this);
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException()
        {
        }

        public IOException(string message)
            : base(message)
        {
        }
    }
}

namespace Java.Nio.Channels
{
    public class FileChannel : Java.Lang.Object
    {
        private readonly Stream _stream;

        public FileChannel(Stream stream)
        {
            _stream = stream;
        }

        public long Size()
        {
            return _stream.Length;
        }

        public long TransferTo(long position, long count, FileChannel target)
        {
            // Moves the source stream's position, unlike Java's transferTo, which leaves this
            // channel's position unchanged.
            _stream.Position = position;
            var buffer = new byte[count];
            var read = _stream.Read(buffer, 0, (int)count);
            target._stream.Write(buffer, 0, read);
            return read;
        }

        public void Close()
        {
            _stream.Dispose();
        }
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
        private readonly byte[] _data;

        public ByteBuffer(byte[] data)
        {
            _data = data;
        }

        /// <summary>
        /// Always the full length here, whereas Java gives limit minus position.
        /// </summary>
        public int Remaining()
        {
            return _data.Length;
        }

        public int Capacity()
        {
            return _data.Length;
        }

        public ByteBuffer Get(byte[] dst)
        {
            // Advances no position, and a dst longer than the data is only partly filled, where
            // Java throws BufferUnderflowException.
            System.Array.Copy(_data, dst, System.Math.Min(dst.Length, _data.Length));
            return this;
        }
    }
}

namespace Java.IO
{
    public class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(System.IO.Stream stream)
        {
            Stream = stream;
        }

        public System.IO.Stream Stream { get; }
    }

    /// <summary>A Java input stream: here a file stream, with Java's one-argument Read.</summary>
    public abstract class InputStream : System.IO.FileStream
    {
        protected InputStream(string path, System.IO.FileMode mode, System.IO.FileAccess access)
            : base(path, mode, access)
        {
        }

        /// <summary>The bytes read, or -1 at the end of the stream, as in Java.</summary>
        public int Read(byte[] buffer)
        {
            var read = Read(buffer, 0, buffer.Length);
            // An empty buffer gives -1 here, where Java's read returns 0 for it.
            return read == 0 ? -1 : read;
        }
    }

    public abstract class OutputStream : System.IO.FileStream
    {
        protected OutputStream(string path, System.IO.FileMode mode, System.IO.FileAccess access)
            : base(path, mode, access)
        {
        }

        protected OutputStream(Microsoft.Win32.SafeHandles.SafeFileHandle handle, System.IO.FileAccess access)
            : base(handle, access)
        {
        }
    }
}
