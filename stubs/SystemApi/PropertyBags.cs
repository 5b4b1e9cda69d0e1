// Stand-in of the host framework: written from the plug-in's calls alone, not the host's own code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace NationalInstruments.SystemApi
{
    /// <summary>
    /// Stand-in: the value types that a property bag stores.
    /// </summary>
    public enum PropertyType
    {
        Boolean,
        I32,
        U32,
        String,
    }

    /// <summary>
    /// Stand-in: bus types that a resource provides or connects to.
    /// </summary>
    public enum BusType : uint
    {
        Unknown = 0,
        Gpib = 1,
        Enet = 2,
        Ethernet = 3,
    }

    /// <summary>
    /// Stand-in: whether the driver of a resource is installed.
    /// </summary>
    public enum HasDriver
    {
        No = 0,
        Yes = 1,
    }

    /// <summary>
    /// Stand-in: a property of a resource, by numeric id and value type. The host's own tags are
    /// the public static fields below, with the stand-in's own ids.
    /// </summary>
    public sealed class AttributeTag : IEquatable<AttributeTag>
    {
        public static readonly AttributeTag TaggedHardwareKind = new AttributeTag(0x1001, PropertyType.I32);
        public static readonly AttributeTag VendorId = new AttributeTag(0x1002, PropertyType.U32);
        public static readonly AttributeTag ProductId = new AttributeTag(0x1003, PropertyType.U32);
        public static readonly AttributeTag VendorName = new AttributeTag(0x1004, PropertyType.String);
        public static readonly AttributeTag ModelName = new AttributeTag(0x1005, PropertyType.String);
        public static readonly AttributeTag ModelNumber = new AttributeTag(0x1006, PropertyType.U32);
        public static readonly AttributeTag SerialNumber = new AttributeTag(0x1007, PropertyType.String);
        public static readonly AttributeTag SlotNumber = new AttributeTag(0x1008, PropertyType.I32);
        public static readonly AttributeTag DriverProgName0 = new AttributeTag(0x1009, PropertyType.String);
        public static readonly AttributeTag DriverUserAlias0 = new AttributeTag(0x100A, PropertyType.String);
        public static readonly AttributeTag HasDriver = new AttributeTag(0x100B, PropertyType.I32);
        public static readonly AttributeTag OperationalState = new AttributeTag(0x100C, PropertyType.U32);
        public static readonly AttributeTag SystemDeviceClass = new AttributeTag(0x100D, PropertyType.String);
        public static readonly AttributeTag SystemUserComment = new AttributeTag(0x100E, PropertyType.String);
        public static readonly AttributeTag TcpPrimaryHostname = new AttributeTag(0x100F, PropertyType.String);
        public static readonly AttributeTag TcpAddrIP0 = new AttributeTag(0x1010, PropertyType.String);
        public static readonly AttributeTag ProvidesBusType = new AttributeTag(0x1011, PropertyType.U32);
        public static readonly AttributeTag ConnectsToBusType = new AttributeTag(0x1012, PropertyType.U32);
        public static readonly AttributeTag ItemIsDevice = new AttributeTag(0x1013, PropertyType.Boolean);
        public static readonly AttributeTag GpibPrimary = new AttributeTag(0x1014, PropertyType.I32);
        public static readonly AttributeTag GpibSecondary = new AttributeTag(0x1015, PropertyType.I32);

        /// <summary>
        /// The host's tags above by name; initialized after them.
        /// </summary>
        private static readonly Dictionary<string, AttributeTag> _hostTags = typeof(AttributeTag)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .ToDictionary(field => field.Name, field => (AttributeTag)field.GetValue(null));

        public AttributeTag(int id, PropertyType type)
        {
            Id = id;
            Type = type;
        }

        public int Id { get; }

        public PropertyType Type { get; }

        /// <summary>
        /// True for the host's own tags, whose value types are known.
        /// </summary>
        public bool IsHostTag => _hostTags.ContainsValue(this);

        /// <summary>
        /// Finds a host tag by its name or numeric id; other numeric ids are taken as strings.
        /// </summary>
        public static AttributeTag Parse(string text)
        {
            if (_hostTags.TryGetValue(text, out var tag))
            {
                return tag;
            }

            var id = int.Parse(text, CultureInfo.InvariantCulture);
            return _hostTags.Values.FirstOrDefault(t => t.Id == id) ?? new AttributeTag(id, PropertyType.String);
        }

        public bool Equals(AttributeTag other) => other is not null && other.Id == Id;

        public override bool Equals(object obj) => Equals(obj as AttributeTag);

        public override int GetHashCode() => Id;

        public override string ToString()
        {
            return _hostTags.FirstOrDefault(entry => Equals(entry.Value)).Key ?? Id.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Stand-in: one value in a property bag; converts to and from int, uint, bool and string.
    /// </summary>
    public readonly struct SysProperty
    {
        public SysProperty(object value)
        {
            Value = value;
        }

        public object Value { get; }

        public T To<T>()
        {
            if (Value is T value)
            {
                return value;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)Enum.ToObject(target, Convert.ToInt64(Value, CultureInfo.InvariantCulture));
            }

            // Integral values keep their bits, as a U32 read into an int does.
            if (target == typeof(int))
            {
                return (T)(object)unchecked((int)Convert.ToInt64(Value, CultureInfo.InvariantCulture));
            }

            if (target == typeof(uint))
            {
                return (T)(object)unchecked((uint)Convert.ToInt64(Value, CultureInfo.InvariantCulture));
            }

            return (T)Convert.ChangeType(Value, target, CultureInfo.InvariantCulture);
        }

        public static implicit operator SysProperty(int value) => new SysProperty(value);

        public static implicit operator SysProperty(uint value) => new SysProperty(value);

        public static implicit operator SysProperty(bool value) => new SysProperty(value);

        public static implicit operator SysProperty(string value) => new SysProperty(value);

        public static explicit operator int(SysProperty property) => property.To<int>();

        public static explicit operator uint(SysProperty property) => property.To<uint>();

        public static explicit operator bool(SysProperty property) => property.To<bool>();

        public static explicit operator string(SysProperty property) => property.To<string>();

        public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Stand-in: the properties of one resource.
    /// </summary>
    public interface IReadOnlyPropertyBag
    {
        IEnumerable<AttributeTag> Tags { get; }

        bool TryGetProperty(AttributeTag tag, out SysProperty value);
    }

    /// <summary>
    /// Stand-in: a writable property bag that remembers which tags were marked as changed.
    /// </summary>
    public class PropertyBag : IReadOnlyPropertyBag
    {
        private readonly Dictionary<AttributeTag, SysProperty> _properties = new Dictionary<AttributeTag, SysProperty>();

        public HashSet<AttributeTag> ChangedTags { get; } = new HashSet<AttributeTag>();

        public IEnumerable<AttributeTag> Tags => _properties.Keys;

        public SysProperty this[AttributeTag tag]
        {
            get => _properties[tag];
            set => _properties[tag] = value;
        }

        public bool TryGetProperty(AttributeTag tag, out SysProperty value) => _properties.TryGetValue(tag, out value);

        public void SetProperty(AttributeTag tag, SysProperty value, bool markAsChanged)
        {
            _properties[tag] = value;
            if (markAsChanged)
            {
                ChangedTags.Add(tag);
            }
        }

        public void Clear()
        {
            _properties.Clear();
            ChangedTags.Clear();
        }
    }

    /// <summary>
    /// Stand-in: reading bags.
    /// </summary>
    public static class PropertyBagExtensions
    {
        /// <summary>
        /// The stored value converted to the type of the default, or the default when the tag is
        /// absent.
        /// </summary>
        public static T GetPropertyOrDefault<T>(this IReadOnlyPropertyBag bag, AttributeTag tag, T defaultValue)
        {
            return bag.TryGetProperty(tag, out var value) ? value.To<T>() : defaultValue;
        }

        /// <summary>
        /// The identifier of the hardware that the bag describes: bus kind, vendor and product
        /// ids, vendor and model names; null when the bag names neither ids nor a model.
        /// </summary>
        public static NationalInstruments.SystemModel.HardwareIdentifier GetHardwareIdentifier(this IReadOnlyPropertyBag bag)
        {
            var hasIds = bag.TryGetProperty(AttributeTag.ProductId, out _);
            var modelName = bag.GetPropertyOrDefault(AttributeTag.ModelName, string.Empty);
            if (!hasIds && modelName.Length == 0)
            {
                return null;
            }

            return new NationalInstruments.SystemModel.HardwareIdentifier(
                bag.GetPropertyOrDefault(AttributeTag.TaggedHardwareKind, 0),
                bag.GetPropertyOrDefault(AttributeTag.VendorId, 0),
                bag.GetPropertyOrDefault(AttributeTag.ProductId, 0),
                bag.GetPropertyOrDefault(AttributeTag.VendorName, string.Empty),
                modelName);
        }

        /// <summary>
        /// A name for the resource's content, unique among the resources: the driver's alias of
        /// the resource, else its serial number.
        /// </summary>
        public static string GetDiscoveryAddressItemUniqueName(this IReadOnlyPropertyBag bag)
        {
            var alias = bag.GetPropertyOrDefault(AttributeTag.DriverUserAlias0, string.Empty);
            return alias.Length != 0 ? alias : bag.GetPropertyOrDefault(AttributeTag.SerialNumber, string.Empty);
        }
    }
}
