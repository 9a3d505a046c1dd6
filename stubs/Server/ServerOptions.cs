// Stands in for the ZennoVex app's back-end server: the command-line options of the replacement.
using System;
using System.IO;

namespace ZennoVex.Server
{
    /// <summary>
    /// --port N (default 5080), --seed FILE (default seed.json beside the program),
    /// --cert FILE (where the PEM of the certificate made at start is written),
    /// --slow SECONDS (every answer waits that long first, as on a slow connection).
    /// </summary>
    public class ServerOptions
    {
        public int Port { get; set; } = 5080;
        public string SeedFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "seed.json");
        public string CertFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "server-cert.pem");

        /// <summary>
        /// Read at each request, so a running server can be made slow and fast again.
        /// </summary>
        public TimeSpan AnswerDelay { get; set; } = TimeSpan.Zero;

        public static ServerOptions Parse(string[] args)
        {
            var options = new ServerOptions();
            for (var i = 0; i < args.Length; i++)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--port":
                        options.Port = int.Parse(value ?? throw new ArgumentException("--port needs a value"));
                        i++;
                        break;
                    case "--seed":
                        options.SeedFile = Path.GetFullPath(value ?? throw new ArgumentException("--seed needs a value"));
                        i++;
                        break;
                    case "--cert":
                        options.CertFile = Path.GetFullPath(value ?? throw new ArgumentException("--cert needs a value"));
                        i++;
                        break;
                    case "--slow":
                        options.AnswerDelay = TimeSpan.FromSeconds(double.Parse(value ?? throw new ArgumentException("--slow needs a value"), System.Globalization.CultureInfo.InvariantCulture));
                        i++;
                        break;
                    default:
                        throw new ArgumentException($"Unknown option {args[i]}. Options: --port N --seed FILE --cert FILE --slow SECONDS");
                }
            }

            return options;
        }
    }
}
