using System.IO;

namespace ZennoVex.Extensions
{
    public static class StreamExtension
    {
        /// <summary>
        /// Reads the stream from its current position to the end into a byte array.
        /// </summary>
        public static byte[] ToArray(this Stream stream)
        {
            if (stream is MemoryStream memoryStream)
            {
                return memoryStream.ToArray();
            }

            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
