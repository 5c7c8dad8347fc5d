/*
 * Starts a GoogleServer on the folder, prints its URL as both the API and OAuth base, then blocks
 * until signalled.
 */
using System;
using System.Threading;

namespace GoogleStandIn
{
    /// <summary>dotnet run --project stubs/GoogleServer -- &lt;mediaFolder&gt; : serves until Ctrl+C or SIGTERM.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: GoogleServer <mediaFolder>   (one subfolder an album; account.txt: email, name)");
                return 2;
            }
            using var server = new GoogleServer(args[0]);
            Console.WriteLine(server.Url);
            Console.WriteLine("GOOGLE_PHOTOS_API_URL=" + server.Url);
            Console.WriteLine("GOOGLE_OAUTH_URL=" + server.Url);
            Console.WriteLine("account: " + server.AccountEmail + " (" + server.AccountName + ")");
            Console.Out.Flush();

            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            using var term = System.Runtime.InteropServices.PosixSignalRegistration.Create(
                System.Runtime.InteropServices.PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
            done.Wait();
            return 0;
        }
    }
}
