// Stands in for the ZennoVex app's back-end server: the self-signed certificate it serves HTTPS with.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ZennoVex.Server
{
    /// <summary>
    /// Makes a certificate at start for 127.0.0.1 (SAN IP 127.0.0.1 and DNS localhost) and writes
    /// its PEM, which the device stand-in trusts like a phone's trust store.
    /// </summary>
    public static class ServerCertificate
    {
        public static X509Certificate2 Create()
        {
            using var key = RSA.Create(2048);
            // Each start makes a new root: its own serial number in the subject keeps the trust
            // store from taking an earlier start's root of the same name for it.
            var request = new CertificateRequest($"CN=127.0.0.1, SERIALNUMBER={Guid.NewGuid():N}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(IPAddress.Loopback);
            san.AddDnsName("localhost");
            request.CertificateExtensions.Add(san.Build());
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, false));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));

            var now = DateTimeOffset.UtcNow;
            using var created = request.CreateSelfSigned(now.AddMinutes(-5), now.AddYears(1));
            // Exported and loaded again so that the private key is usable by the TLS stack.
            return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
        }

        public static void WritePem(X509Certificate2 certificate, string file)
        {
            var folder = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            File.WriteAllText(file, certificate.ExportCertificatePem() + "\n");
        }
    }
}
