using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using ZennoVex.Server;

namespace ZennoVex.Tests.Server
{
    /// <summary>
    /// The back-end stand-in started in-process on a free port over HTTPS, reached with a client
    /// that trusts only the certificate file the server wrote (as the device stand-in does), and
    /// read into the app's own DTOs.
    /// </summary>
    public sealed class ServerFixture : IAsyncLifetime
    {
        private WebApplication _app;

        public string Domain { get; private set; }
        public HttpClient Client { get; private set; }
        public ServerOptions Options { get; private set; }

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var certFile = Path.Combine(Path.GetTempPath(), $"zennovex-server-{port}.pem");
            Options = new ServerOptions { Port = port, CertFile = certFile };
            _app = Program.Build(Options);
            await _app.StartAsync();

            var trusted = X509Certificate2.CreateFromPem(File.ReadAllText(certFile));
            var handler = new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                {
                    using var custom = new X509Chain();
                    custom.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                    custom.ChainPolicy.CustomTrustStore.Add(trusted);
                    custom.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    return (errors & ~SslPolicyErrors.RemoteCertificateChainErrors) == 0 && custom.Build(certificate);
                }
            };
            Domain = $"127.0.0.1:{port}";
            Client = new HttpClient(handler) { BaseAddress = new Uri($"https://{Domain}/") };
        }

        /// <summary>
        /// A date as the seed file writes it, read as the server serves it (moved to the day it started), in UTC.
        /// </summary>
        public DateTime Seeded(string date)
        {
            return DateTime.Parse(_app.Services.GetRequiredService<DataStore>().Moved(date), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
        }

        /// <summary>
        /// The day of a seeded date as the app shows it (MM/dd/yyyy).
        /// </summary>
        public string SeededDay(string date)
        {
            return Seeded(date).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public async Task DisposeAsync()
        {
            Client?.Dispose();
            await _app.StopAsync();
            await _app.DisposeAsync();
        }
    }
}
