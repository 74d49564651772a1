using System;
using System.IO;
using System.Linq;
using LMS.Host;
using LmsServer;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace LMS.App.Tests.Jobs
{
    /// <summary>
    /// Starts the server stand-in on a free 127.0.0.1 port and the app on the Host, with a fresh
    /// data folder, from the program's start.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public const string LOGIN = "ana.souza";
        public const string PASSWORD = "Senha2024";

        private WebApplication _server;

        public PhoneHost Host { get; private set; }

        public LmsState State => LmsServer.Program.GetState(_server);

        /// <summary>
        /// A new server and a new app; returns what the start printed.
        /// </summary>
        public string Start()
        {
            Dispose();
            _server = LmsServer.Program.Start("http://127.0.0.1:0");
            Host = new PhoneHost();
            return Host.Start(_server.Urls.First(), Path.Combine(Path.GetTempPath(), "lms-test-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// Starts and signs in; returns what the sign-in printed.
        /// </summary>
        public string SignIn(string login = LOGIN, string password = PASSWORD)
        {
            Assert.Contains("/NavigationPage/LoginPage", Start());
            Host.Run("set Login " + login);
            Host.Run("set Password " + password);
            return Host.Run("tap UserLoginCommand");
        }

        /// <summary>
        /// Closes the app and starts it again on the same server and data folder; returns what the
        /// start printed.
        /// </summary>
        public string Restart()
        {
            Host.Dispose();
            Host = new PhoneHost();
            return Host.Start();
        }

        public string Run(params string[] commands) => string.Concat(commands.Select(Host.Run));

        public void Dispose()
        {
            Host?.Dispose();
            Host = null;
            _server?.StopAsync().GetAwaiter().GetResult();
            _server = null;
        }
    }
}
