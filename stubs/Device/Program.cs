// Stand-in for the phone: a console program that starts the app as Android would (MainApplication,
// SplashScreen, then MainActivity), shows the current screen as text and takes commands from standard input.
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Android.App;
using Android.OS;
using AndroidContext = Android.Content.Context;

namespace ZennoVex.Device
{
    public static class Program
    {
        public const string Help = "commands: tap NAME | type NAME TEXT | toggle NAME | swipe NAME left|right | answer CHOICE | back | background | resume | screen | quit";

        public static int Main(string[] args)
        {
            var data = "device-data";
            string trust = null;
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
                else if (args[i] == "--trust")
                {
                    trust = args[i + 1];
                }
            }
            if (trust != null)
            {
                Trust(trust);
                Console.WriteLine($"[device] trusts {trust}");
            }
            AndroidContext.DataFolder = System.IO.Path.GetFullPath(data);
            Console.WriteLine($"[device] storage: {AndroidContext.DataFolder}");
            Console.WriteLine($"[device] {Help}");

            var screen = new Screen();
            RunMainThread(() =>
            {
                screen.WatchPageChanges();
                new Thread(() => ReadCommands(screen)) { IsBackground = true }.Start();
            });
            return 0;
        }

        /// <summary>
        /// As a phone's user trust store: the certificate in the PEM file is trusted by every TLS
        /// connection of the app.
        /// </summary>
        public static void Trust(string pemFile)
        {
            using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(X509Certificate2.CreateFromPem(System.IO.File.ReadAllText(pemFile)));
        }

        /// <summary>
        /// The phone's main thread, run on the calling thread: prepares the main looper, starts the
        /// app as Android does and loops until quit; a failing message doesn't stop it. prepared runs
        /// once the main looper exists.
        /// </summary>
        public static void RunMainThread(Action prepared)
        {
            Looper.PrepareMainLooper();
            Looper.MainLooper.Post(() =>
            {
                Application.Start(typeof(Droid.MainActivity).Assembly);
                Activity.Launch(typeof(Droid.SplashScreen));
            });
            prepared();

            while (true)
            {
                try
                {
                    Looper.Loop();
                    return;
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[device] the app failed: {ex}");
                }
            }
        }

        private static void ReadCommands(Screen screen)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }
                Console.WriteLine($"> {line}");
                Looper.MainLooper.Post(() => Console.WriteLine(screen.Execute(line) ?? string.Empty));
                screen.WaitUntilSettled();
                Looper.MainLooper.Post(() => screen.Print(force: true));
                screen.WaitUntilSettled();
            }
            Looper.MainLooper.Post(() => Looper.MainLooper.Quit());
        }
    }
}
