// Stands in for Microsoft.AppCenter, .Analytics and .Crashes: the services are started and send
// nothing.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>Starts the given services with the app's secret.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>The analytics service.</summary>
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>The crash report service.</summary>
    public class Crashes
    {
    }
}
