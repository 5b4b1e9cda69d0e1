/*
 * Defines the ni-488.2 driver requirement for each platform: version 17.0.0 or later on any
 * Windows, and 18.0.0 or later on any Linux. CurrentOSRequiredDriver picks one of them when the
 * type initializes.
 */
using NationalInstruments.Core;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    internal static class GpibPackageData
    {
        public static readonly HardwareDriverPackageInfo WindowsRequiredDriver =
            HardwareDriverPackageInfo.CreateBuilder("ni-488.2", LocalizedStrings.GpibDisplayName_DriverPackage)
                                     .WithMinimumRequiredVersion("17.0.0")
                                     .WithSupportedPlatforms(PlatformSupportType.AnyWindows)
                                     .Build();

        public static readonly HardwareDriverPackageInfo LinuxRequiredDriver =
            HardwareDriverPackageInfo.CreateBuilder("ni-488.2", LocalizedStrings.GpibDisplayName_DriverPackage)
                                     .WithMinimumRequiredVersion("18.0.0")
                                     .WithSupportedPlatforms(PlatformSupportType.AnyLinux)
                                     .Build();

        /// <summary>
        /// Any OS type other than Windows gets the Linux requirement. This field is not readonly,
        /// unlike the two above.
        /// </summary>
        public static HardwareDriverPackageInfo CurrentOSRequiredDriver = OSInformation.OSType == OSType.Windows
                                                                              ? WindowsRequiredDriver
                                                                              : LinuxRequiredDriver;
    }
}
