/*
 * Reports the driver packages that GPIB system model content needs, based on the platform-support
 * metadata in the catalog. Items whose supported platforms are NotSupported count as end of life.
 * They get no packages, and their missing-support message becomes the end-of-life error. Every
 * other item gets both the Windows and the Linux ni-488.2 requirements.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.Gpib.SystemDesign.Resources;
using NationalInstruments.Gpib.SystemDesign.SystemModel;
using NationalInstruments.SourceModel;
using NationalInstruments.SystemManagement;

namespace NationalInstruments.Gpib.SystemDesign.SystemManagement
{
    internal class GpibRequiredSoftwareService : RequiredSoftwareService
    {
        public override IEnumerable<HardwareDriverPackageInfo> GetAssociatedPackages(ISystemModelContent content)
        {
            // The metadata comes from the catalog of the content's curator, looked up by catalog
            // item name.
            var catalogItemName = content.GetCatalogItemName();
            var metadata = content.Curator.Catalog.GetMetadata(catalogItemName);
            return GetAssociatedPackages(metadata);
        }

        /// <inheritdoc/>
        public override IEnumerable<HardwareDriverPackageInfo> GetAssociatedPackages(CatalogMetadata metadata)
        {
            // Both platform entries are returned whatever the current OS is.
            return !IsEndOfLife(metadata)
                ? new[]
                {
                    GpibPackageData.WindowsRequiredDriver,
                    GpibPackageData.LinuxRequiredDriver
                }
                : Enumerable.Empty<HardwareDriverPackageInfo>();
        }

        public override string GetCustomMissingSupportMessage(ISystemModelContent content, string missingPackageName)
        {
            var itemName = content.GetCatalogItemName();
            return IsEndOfLife(content.Curator.Catalog.GetMetadata(itemName))
                       ? LocalizedStrings.GpibCompilerError_EndOfLifeErrorMessage
                       : base.GetCustomMissingSupportMessage(content, missingPackageName);
        }

        private static bool IsEndOfLife(CatalogMetadata metadata)
        {
            var platformSupport = PlatformSupportMetadata.GetFrom(metadata);
            // If the metadata carries no platform support, the null-conditional comparison is
            // false, so the item is treated as supported.
            return platformSupport?.SupportedPlatforms == PlatformSupportType.NotSupported;
        }
    }
}
