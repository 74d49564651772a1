// Stands in for the phone and its Android head: runs the app headless and reads the user's and
// the device's input as line commands on stdin (show, set, tap, back, go, link, choose, select, crop,
// play, pick, scan, online, offline, rotate, wait, quit). Started with
// LMS_PLATFORM_URL=http://127.0.0.1:5080 dotnet run --project stubs/Host
using System;

namespace LMS.Host
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            using (var host = new PhoneHost(echo: true))
            {
                host.Start();
                string line;
                while (!host.HasQuit && (line = Console.ReadLine()) != null)
                {
                    if (Console.IsInputRedirected)
                        Console.WriteLine("> " + line);
                    host.Run(line);
                }
            }
            return 0;
        }
    }
}
