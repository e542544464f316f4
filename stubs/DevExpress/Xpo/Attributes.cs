// Stand-in for DevExpress XPO (outside code, not available here): the mapping attributes, value
// converters and small helper types the project's persistent classes use.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AssociationAttribute : Attribute
    {
        public AssociationAttribute(string name) { Name = name; }
        public AssociationAttribute() { }
        public string Name { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AggregatedAttribute : Attribute { }
    /// <summary>On a member: not stored. On a class: no table for that class itself.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, Inherited = false)]
    public sealed class NonPersistentAttribute : Attribute { }
    /// <summary>Stores a member (also a private field) under the given column name.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class PersistentAttribute : Attribute
    {
        public PersistentAttribute() { }
        public PersistentAttribute(string mapTo) { MapTo = mapTo; }
        public string MapTo { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class KeyAttribute : Attribute
    {
        public KeyAttribute(bool autoGenerate) { AutoGenerate = autoGenerate; }
        public bool AutoGenerate { get; private set; }
    }
    /// <summary>The member is an ordinary column here.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DelayedAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SizeAttribute : Attribute
    {
        public const int Unlimited = -1;
        public SizeAttribute(int size) { Size = size; }
        public int Size { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IndexedAttribute : Attribute { }
    public enum MapInheritanceType { OwnTable, ParentTable }
    /// <summary>ParentTable: the class is stored in its base class's table.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MapInheritanceAttribute : Attribute
    {
        public MapInheritanceAttribute(MapInheritanceType type) { MapType = type; }
        public MapInheritanceType MapType { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class OptimisticLockingAttribute : Attribute { public OptimisticLockingAttribute(bool enabled) { } }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class OptimisticLockingIgnoredAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DeferredDeletionAttribute : Attribute { public DeferredDeletionAttribute(bool enabled) { } }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ValueConverterAttribute : Attribute
    {
        public ValueConverterAttribute(Type converterType) { ConverterType = converterType; }
        public Type ConverterType { get; private set; }
        public Metadata.ValueConverter Converter { get { return (Metadata.ValueConverter)Activator.CreateInstance(ConverterType); } }
    }

    /// <summary>A persistent class as a value (its system type).</summary>
    public class XPObjectType
    {
        public XPObjectType(Type type) { SystemType = type; }
        public Type SystemType { get; private set; }
        public string TypeName { get { return SystemType.FullName; } }
    }
}

namespace DevExpress.Xpo.Metadata
{
    /// <summary>Converts a member's value to the value stored in its column and back.</summary>
    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }

    /// <summary>Stores an image as its bytes (PNG).</summary>
    public class ImageValueConverter : ValueConverter
    {
        public override Type StorageType { get { return typeof(byte[]); } }
        public override object ConvertToStorageType(object value)
        {
            var image = value as Image;
            if (image == null) return null;
            using (var ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
        public override object ConvertFromStorageType(object value)
        {
            var bytes = value as byte[];
            if (bytes == null || bytes.Length == 0) return null;
            using (var ms = new MemoryStream(bytes))
            using (var image = Image.FromStream(ms))
                return new Bitmap(image);
        }
    }
}
