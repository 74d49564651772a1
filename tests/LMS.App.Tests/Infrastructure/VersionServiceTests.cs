using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LMS.App.Application.App;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using Xunit;

namespace LMS.App.Tests.Infrastructure
{
    /// <summary>
    /// The installed version is that of the running App's assembly; the latest one is given here.
    /// </summary>
    public class VersionServiceTests : IDisposable
    {
        public VersionServiceTests()
        {
            // An App object without its start-up, only so that the installed version can be read;
            // it is removed again after each test.
            if (Xamarin.Forms.Application.Current == null)
            {
                Xamarin.Forms.Application.Current = (Xamarin.Forms.Application)RuntimeHelpers.GetUninitializedObject(typeof(TestApp));
            }
        }

        public void Dispose()
        {
            if (Xamarin.Forms.Application.Current is TestApp)
            {
                Xamarin.Forms.Application.Current = null;
            }
        }

        [Theory]
        [InlineData(0, 0, 0, false, false)]
        [InlineData(0, 0, 1, true, false)]
        [InlineData(0, 1, -9, true, true)]
        [InlineData(1, -9, -9, true, true)]
        [InlineData(-1, 1, 0, false, false)]
        [InlineData(-1, 0, 5, false, false)]
        public async Task DecidesUpdateAndMandatoryUpdate(int major, int minor, int build, bool update, bool mandatory)
        {
            // The latest version is the installed one moved by the given steps. Installed 3.0.0
            // against latest 2.5.0, or 2.5.13 against 2.4.20, is no update at all.
            var service = new TestVersionService(current => new Version(
                current.Major + major,
                Math.Max(0, current.Minor + minor),
                Math.Max(0, current.Build + build)));

            Assert.Equal(update, await service.HasUpdateAsync());
            Assert.Equal(mandatory, await service.HasMandatoryUpdateAsync());
        }

        private class TestApp : Xamarin.Forms.Application
        {
        }

        private class TestVersionService : VersionService
        {
            public TestVersionService(Func<Version, Version> latest) : base(new Lazy<IConfigurationRemoteService>(() => null))
            {
                var current = Current;
                _latest = latest(new Version(current.Major, current.Minor, Math.Max(0, current.Build)));
            }
        }
    }
}
