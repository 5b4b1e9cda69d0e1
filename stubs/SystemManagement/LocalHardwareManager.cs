// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NationalInstruments.SystemApi;

namespace NationalInstruments.SystemManagement.Internal
{
    /// <summary>
    /// Stand-in: this machine's resources and installed driver packages, read from a text file
    /// (by default local-hardware.txt beside this assembly). A [resource] block lists a
    /// resource's properties as "Tag = value" lines, the tag by its AttributeTag name or numeric
    /// id; a [package] block gives an installed package's Name and Version. Lines starting with #
    /// are comments.
    /// </summary>
    [Export(typeof(IReadOnlyLocalHardwareManager))]
    [Export(typeof(LocalHardwareManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class LocalHardwareManager : IReadOnlyLocalHardwareManager
    {
        private readonly List<DiscoveryResource> _resources = new List<DiscoveryResource>();

        public LocalHardwareManager()
        {
            var path = Path.Combine(Path.GetDirectoryName(typeof(LocalHardwareManager).Assembly.Location), "local-hardware.txt");
            if (File.Exists(path))
            {
                Load(path);
            }
        }

        public event EventHandler<HardwareManagerUpdateEventArgs> ResourcesUpdated;

        public bool IsValid { get; set; } = true;

        public IEnumerable<IDiscoveryResource> Resources => _resources.ToList();

        /// <summary>
        /// Installed driver packages by name, with their versions.
        /// </summary>
        public Dictionary<string, string> InstalledPackages { get; } = new Dictionary<string, string>();

        /// <summary>
        /// True once something listens for resource updates.
        /// </summary>
        public bool HasListeners => ResourcesUpdated != null;

        public Task RefreshAllAsync(bool force) => Task.CompletedTask;

        /// <summary>
        /// Replaces the resources and packages with those of a file.
        /// </summary>
        public void Load(string path)
        {
            _resources.Clear();
            InstalledPackages.Clear();
            string section = null;
            PropertyBag bag = null;
            string packageName = null;
            foreach (var rawLine in File.ReadAllLines(path).Append("[end]"))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                if (line.StartsWith("[", StringComparison.Ordinal))
                {
                    if (bag != null)
                    {
                        _resources.Add(CreateResource(bag));
                    }

                    section = line.Trim('[', ']');
                    bag = section == "resource" ? new PropertyBag() : null;
                    continue;
                }

                var separator = line.IndexOf('=');
                var key = line.Substring(0, separator).Trim();
                var value = line.Substring(separator + 1).Trim();
                if (bag != null)
                {
                    var tag = AttributeTag.Parse(key);
                    bag[tag] = ParseValue(tag, value);
                }
                else if (section == "package" && key == "Name")
                {
                    packageName = value;
                }
                else if (section == "package" && key == "Version")
                {
                    InstalledPackages[packageName] = value;
                }
            }
        }

        /// <summary>
        /// A resource tagged with the driver that reports it.
        /// </summary>
        public static DiscoveryResource CreateResource(PropertyBag bag)
        {
            var driver = bag.GetPropertyOrDefault(AttributeTag.DriverProgName0, string.Empty);
            return new DiscoveryResource(driver.Length == 0 ? Array.Empty<string>() : new[] { driver }, bag);
        }

        public void Add(DiscoveryResource resource)
        {
            _resources.Add(resource);
            Raise(new[] { resource }, Array.Empty<IDiscoveryResource>(), Array.Empty<IDiscoveryResource>());
        }

        public void Change(DiscoveryResource resource)
        {
            Raise(Array.Empty<IDiscoveryResource>(), new[] { resource }, Array.Empty<IDiscoveryResource>());
        }

        public bool Remove(IDiscoveryResource resource)
        {
            if (!_resources.Remove(resource as DiscoveryResource))
            {
                return false;
            }

            Raise(Array.Empty<IDiscoveryResource>(), Array.Empty<IDiscoveryResource>(), new[] { resource });
            return true;
        }

        private void Raise(IDiscoveryResource[] added, IDiscoveryResource[] changed, IDiscoveryResource[] removed)
        {
            ResourcesUpdated?.Invoke(this, new HardwareManagerUpdateEventArgs(added, changed, removed));
        }

        /// <summary>
        /// Types the value by the tag's property type; tags known only by number are typed by
        /// their text (true or false, a number, else a string).
        /// </summary>
        private static SysProperty ParseValue(AttributeTag tag, string text)
        {
            var isNumber = TryParseNumber(text, out var number);
            if (!tag.IsHostTag)
            {
                return bool.TryParse(text, out var flag) ? flag : isNumber ? (uint)number : (SysProperty)text;
            }

            switch (tag.Type)
            {
                case PropertyType.Boolean:
                    return bool.Parse(text);
                case PropertyType.I32:
                    return (int)number;
                case PropertyType.U32:
                    return (uint)number;
                default:
                    return text;
            }
        }

        private static bool TryParseNumber(string text, out long number)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out number)
                : long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
        }
    }
}
