/*
 * Wraps another HTTP content and streams it out in fixed-size chunks. After each read it reports
 * the running byte count and the total length to a callback. The wrapper copies the inner
 * content's headers and reports a length only when the inner content declares one. It disposes the
 * inner content along with itself.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZennoVex.Services.Api.Networking
{
    public class ProgressStreamContent : HttpContent
    {
        private const int DefaultBufferSize = 20 * 1024;

        private readonly HttpContent _content;
        private readonly int _bufferSize;
        private readonly Action<long, long> _progress;

        public ProgressStreamContent(HttpContent content, Action<long, long> progress) : this(content,
            DefaultBufferSize, progress)
        {
        }

        public ProgressStreamContent(HttpContent content, int bufferSize, Action<long, long> progress)
        {
            _content = content;
            _bufferSize = bufferSize;
            _progress = progress;

            // Copying the headers keeps the inner Content-Type and Content-Length on the outgoing
            // request.
            foreach (var item in content.Headers)
            {
                Headers.Add(item.Key, item.Value);
            }
        }

        protected override Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            return Task.Run(async () =>
            {
                var buffer = new byte[_bufferSize];
                // The returned flag is ignored. When no length is declared, size stays 0 and the
                // callback receives 0 as the total.
                TryComputeLength(out var size);
                var uploaded = 0;

                using (var sinput = await _content.ReadAsStreamAsync())
                {
                    while (true)
                    {
                        var length = sinput.Read(buffer, 0, buffer.Length);
                        if (length <= 0) break;

                        uploaded += length;
                        // The callback fires before the chunk is written. For 51200 bytes with the
                        // default 20480-byte buffer, it reports 20480, 40960, then 51200.
                        _progress?.Invoke(uploaded, size);

                        stream.Write(buffer, 0, length);
                        stream.Flush();
                    }
                }
                stream.Flush();
            });
        }

        protected override bool TryComputeLength(out long length)
        {
            // Claims a known length only when the inner content has one; otherwise length is 0.
            length = _content.Headers.ContentLength.GetValueOrDefault();
            return _content.Headers.ContentLength.HasValue;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _content.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
