using LMS.App.Tests.Jobs;
using Xunit;

namespace LMS.App.Tests.Host
{
    /// <summary>
    /// Tests that run the app on the Host: Xamarin.Forms' state and the data-folder setting are
    /// process-wide, so they run one at a time and alone.
    /// </summary>
    [CollectionDefinition("Host", DisableParallelization = true)]
    public class HostCollection : ICollectionFixture<AppFixture>
    {
    }
}
