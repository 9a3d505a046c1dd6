// Stands in for the ZennoVex app's back-end server: start-up, HTTPS on 127.0.0.1 only.
using System;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using ZennoVex.Server.Routes;

namespace ZennoVex.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = ServerOptions.Parse(args);
            var app = Build(options);
            Console.WriteLine($"ZennoVex server: https://127.0.0.1:{options.Port} (seed {options.SeedFile}, certificate {options.CertFile})");
            app.Run();
        }

        /// <summary>
        /// Loads the seed, makes the certificate (its PEM written to options.CertFile) and maps the
        /// routes; the caller runs or starts the returned app.
        /// </summary>
        public static WebApplication Build(ServerOptions options)
        {
            var store = DataStore.Load(options.SeedFile);
            var tokens = new TokenIssuer { Issuer = $"https://127.0.0.1:{options.Port}" };
            var certificate = ServerCertificate.Create();
            ServerCertificate.WritePem(certificate, options.CertFile);

            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ApplicationName = typeof(Program).Assembly.GetName().Name });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(kestrel =>
            {
                kestrel.Listen(IPAddress.Loopback, options.Port, listen => listen.UseHttps(certificate));
            });
            builder.Services.AddSingleton(store);
            builder.Services.AddSingleton(tokens);

            var app = builder.Build();
            app.Use(async (context, next) =>
            {
                if (options.AnswerDelay > TimeSpan.Zero)
                {
                    await System.Threading.Tasks.Task.Delay(options.AnswerDelay);
                }

                await next();
            });
            app.MapAccountRoutes(store, tokens);
            app.MapUserProfileRoutes(store);
            app.MapAppRoutes(store);
            app.MapDashboardRoutes(store);
            app.MapTaskBoardRoutes(store);
            app.MapTaskViewRoutes(store);
            app.MapQuickTaskRoutes(store);
            app.MapQuickTaskListRoutes(store);
            app.MapNewsRoutes(store);
            app.MapKnowledgeBaseRoutes(store);
            app.MapTicketRoutes(store);
            app.MapCalendarRoutes(store);
            app.MapQuickWalkRoutes(store);
            app.MapStoreVisitRoutes(store);
            app.MapUseByRoutes(store);
            app.MapCommentRoutes(store);
            app.MapTaskDetailRoutes(store);
            app.MapLookupRoutes(store);
            app.MapExportRoutes(store);
            app.MapMediaRoutes(store);
            app.MapCustomFormRoutes(store);
            app.MapTaskEditorRoutes(store);
            app.MapCommonRoutes(store);
            return app;
        }
    }
}
