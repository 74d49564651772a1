/*
 * Decides whether the running app is behind the latest known version. Both update checks first
 * await ParseLatestVersionAsync, which fills _latest once per instance and reuses it afterwards.
 * Outside Apple VPP mode, the latest number comes from the store lookup. In that mode it comes
 * from a remote configuration entry. Any exception or unusable value falls back to Current, so
 * both checks then return false.
 */
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using Plugin.LatestVersion;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System;
using System.Linq;

namespace LMS.App.Application.App
{
    public class VersionService : IVersionService
    {
        #region [ Fields ]

        /// <summary>
        /// Lazy, so the remote configuration service is resolved only when the Apple VPP branch
        /// first reads Value.
        /// </summary>
        protected readonly System.Lazy<IConfigurationRemoteService> _configurationRemoteService;
        /// <summary>
        /// Null until the first parse. This class never clears it afterwards, so later checks see
        /// the same value.
        /// </summary>
        protected System.Version _latest;

        #endregion [ Fields ]

        #region [ Properties ]

        public System.Version Current
        {
            get { return AppInfo.Version; }
        }

        public bool IsDefaultApp
        {
            // True when the namespace of the current Xamarin.Forms application type contains the
            // fixed marker text.
            get { return Xamarin.Forms.Application.Current.GetType().Namespace.Contains("priveTra"); }
        }

        public bool IsAppleVPP
        {
            // Apple VPP mode means running on iOS in an app whose type lacks that marker.
            get { return DeviceInfo.Platform == DevicePlatform.iOS && IsDefaultApp == false; }
        }

        #endregion [ Properties ]

        #region [ Constructor ]

        public VersionService(System.Lazy<IConfigurationRemoteService> configurationRemoteService)
        {
            _configurationRemoteService = configurationRemoteService;
        }

        #endregion Constructors

        #region [ Methods ]

        public async Task<bool> HasUpdateAsync()
        {
            await ParseLatestVersionAsync();
            // The whole versions are compared, so current 2.5.13 against latest 2.5.14 returns true.
            return await HasMandatoryUpdateAsync() || Current < _latest;
        }

        public async Task<bool> HasMandatoryUpdateAsync()
        {
            await ParseLatestVersionAsync();
            // Being behind on major.minor counts as mandatory, for example current 2.4.9 against
            // latest 2.5.0; current 3.0.0 against latest 2.5.0 is not.
            return new System.Version(Current.Major, Current.Minor) < new System.Version(_latest.Major, _latest.Minor);
        }

        #endregion [ Methods ]

        #region [ Helpers ]

        protected async Task ParseLatestVersionAsync()
        {
            // This early return is what makes the version lookup happen only once per instance.
            if (_latest != null)
            {
                return;
            }

            try
            {
                if (IsAppleVPP == false)
                {
                    // new System.Version throws on text it cannot parse, and the catch below turns
                    // that into Current.
                    var value = await CrossLatestVersion.Current.GetLatestVersionNumber();
                    _latest = new System.Version(value);
                }
                else
                {
                    var versionConfigResult = await _configurationRemoteService.Value.GetNewAsync(new string[] { "VersaoAppleVPP" }, "App");
                    if (versionConfigResult.Status == Domain.Enum.OperationResultStatus.Success && versionConfigResult.Data != null)
                    {
                        var valueStr = versionConfigResult.Data.Where(x => x.Configuration.Identifier == "VersaoAppleVPP").FirstOrDefault()?.Value;
                        if (string.IsNullOrWhiteSpace(valueStr) == false)
                        {
                            var matchVersion = new Regex(@"^\d+\.\d+\.\d+$").Match(valueStr);
                            if (matchVersion.Success)
                            {
                                _latest = new System.Version(valueStr);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                _latest = Current;
            }

            // Reached when the configuration call fails, has no matching entry, or holds a
            // rejected value.
            if (_latest == null)
            {
                _latest = Current;
            }
        }

        #endregion [ Helpers ]
    }
}
