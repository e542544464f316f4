// Stand-in for DevExpress.Persistent.Base (outside code, not available here): UI-hint attributes of
// business classes, type lookup by name, file data contract, object cloning, security contracts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Base
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Enum)]
    public sealed class ImageNameAttribute : Attribute
    {
        public ImageNameAttribute(string imageName) { ImageName = imageName; }
        public string ImageName { get; private set; }
    }
    /// <summary>The class appears in the navigation and can be created.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class DefaultClassOptionsAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class NavigationItemAttribute : Attribute
    {
        public NavigationItemAttribute() : this(true) { }
        public NavigationItemAttribute(bool isNavigationItem) { IsNavigationItem = isNavigationItem; }
        public NavigationItemAttribute(string groupName) { IsNavigationItem = true; GroupName = groupName; }
        public bool IsNavigationItem { get; private set; }
        public string GroupName { get; private set; }
    }
    public enum MasterDetailMode { ListViewOnly, ListViewAndDetailView }
    /// <summary>Options of the class's default list view: in ListViewAndDetailView mode it shows the focused object's detail view beside the list.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class DefaultListViewOptionsAttribute : Attribute
    {
        public DefaultListViewOptionsAttribute(MasterDetailMode masterDetailMode) { MasterDetailMode = masterDetailMode; }
        public MasterDetailMode MasterDetailMode { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class CreatableItemAttribute : Attribute
    {
        public CreatableItemAttribute(bool isCreatableItem) { IsCreatableItem = isCreatableItem; }
        public bool IsCreatableItem { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisibleInDetailViewAttribute : Attribute
    {
        public VisibleInDetailViewAttribute(bool visible) { Value = visible; }
        public bool Value { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisibleInListViewAttribute : Attribute
    {
        public VisibleInListViewAttribute(bool visible) { Value = visible; }
        public bool Value { get; private set; }
    }

    public interface IFileData { }

    public static class ReflectionHelper
    {
        static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();

        /// <summary>The loaded type with the given full name (or else short name), or null.</summary>
        public static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            lock (found)
            {
                Type t;
                if (found.TryGetValue(typeName, out t)) return t;
                var types = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
                {
                    try { return a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
                }).ToList();
                t = types.FirstOrDefault(x => x.FullName == typeName) ?? types.FirstOrDefault(x => x.Name == typeName);
                if (t != null) found[typeName] = t;
                return t;
            }
        }
    }

    /// <summary>
    /// Copies a persistent object into a new object (of the target type) of the same session: every
    /// stored member of the same name and type; [Aggregated] references and collections are cloned too.
    /// A reference to an object already cloned in the same call points to its clone.
    /// </summary>
    public class Cloner
    {
        readonly Dictionary<object, IXPSimpleObject> cloned = new Dictionary<object, IXPSimpleObject>();

        public virtual IXPSimpleObject CreateObject(Session session, Type type)
        {
            return (IXPSimpleObject)Activator.CreateInstance(type, session);
        }

        public IXPSimpleObject CloneTo(IXPSimpleObject sourceObject, Type targetType) { cloned.Clear(); return InternalCloneTo(sourceObject, targetType); }

        protected virtual IXPSimpleObject InternalCloneTo(IXPSimpleObject sourceObject, Type targetType)
        {
            return DefaultCloneTo(sourceObject, targetType);
        }

        public virtual IXPSimpleObject DefaultCloneTo(IXPSimpleObject sourceObject, Type targetType)
        {
            var target = CreateObject(sourceObject.Session, targetType);
            cloned[sourceObject] = target;
            var source = XPClass.Get(sourceObject.GetType());
            var dest = XPClass.Get(targetType);
            foreach (var m in source.Members.Where(m => !m.IsKey))
            {
                var tm = dest.Members.FirstOrDefault(x => x.Name == m.Name && x.Type == m.Type && !x.IsKey);
                if (tm == null) continue;
                var value = m.GetValue(sourceObject);
                if (m.IsAggregated && value is IXPSimpleObject) value = InternalCloneTo((IXPSimpleObject)value, value.GetType());
                else if (value != null && cloned.ContainsKey(value)) value = cloned[value];
                tm.SetValue(target, value);
            }
            foreach (var c in source.Collections.Where(c => c.IsAggregated && dest.FindMember(c.Name) != null))
            {
                var back = source.BackReference(c);
                foreach (var child in sourceObject.Session.Associated((XPBaseObject)sourceObject, c, true))
                    back.SetValue(InternalCloneTo(child, child.GetType()), target);
            }
            return target;
        }
    }
}

namespace DevExpress.Persistent.Base.Security
{
    public interface IRole { string Name { get; } }
    public interface IUserWithRoles { IList<IRole> Roles { get; } }
}
