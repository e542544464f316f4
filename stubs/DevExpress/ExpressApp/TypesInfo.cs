// Stand-in for DevExpress XAF types info (outside code, not available here): type and member
// descriptions built by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.DC
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface)]
    public sealed class XafDisplayNameAttribute : Attribute
    {
        public XafDisplayNameAttribute(string displayName) { DisplayName = displayName; }
        public string DisplayName { get; private set; }
    }

    public interface ITypesInfo
    {
        ITypeInfo FindTypeInfo(Type type);
    }

    public interface ITypeInfo
    {
        Type Type { get; }
        string Name { get; }
        string FullName { get; }
        bool IsPersistent { get; }
        IEnumerable<IMemberInfo> Members { get; }
        IMemberInfo FindMember(string name);
        bool IsAssignableFrom(ITypeInfo typeInfo);
        T FindAttribute<T>(bool recursive = true) where T : Attribute;
    }

    public interface IMemberInfo
    {
        string Name { get; }
        string BindingName { get; }
        Type MemberType { get; }
        ITypeInfo Owner { get; }
        bool IsPersistent { get; }
        object GetValue(object obj);
        void SetValue(object obj, object value);
        T FindAttribute<T>(bool recursive = true) where T : Attribute;
        IEnumerable<T> FindAttributes<T>(bool recursive = true) where T : Attribute;
    }

    public sealed class XafTypesInfo : ITypesInfo
    {
        public static readonly ITypesInfo Instance = new XafTypesInfo();
        readonly Dictionary<Type, TypeInfo> types = new Dictionary<Type, TypeInfo>();

        public ITypeInfo FindTypeInfo(Type type)
        {
            if (type == null) return null;
            lock (types)
            {
                TypeInfo t;
                if (!types.TryGetValue(type, out t)) types[type] = t = new TypeInfo(type);
                return t;
            }
        }

        class TypeInfo : ITypeInfo
        {
            readonly Dictionary<string, IMemberInfo> members = new Dictionary<string, IMemberInfo>();
            public TypeInfo(Type type)
            {
                Type = type;
                foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                    if (!members.ContainsKey(p.Name)) members[p.Name] = new MemberInfo(this, p.Name, p.PropertyType, new[] { p });
            }
            public Type Type { get; private set; }
            public string Name { get { return Type.Name; } }
            public string FullName { get { return Type.FullName; } }
            public bool IsPersistent { get { return XPClass.IsPersistentType(Type) && !Type.IsDefined(typeof(NonPersistentAttribute), false); } }
            public IEnumerable<IMemberInfo> Members { get { return members.Values; } }
            public bool IsAssignableFrom(ITypeInfo typeInfo) { return typeInfo != null && Type.IsAssignableFrom(typeInfo.Type); }
            /// <summary>
            /// Type.GetCustomAttribute&lt;T&gt; throws AmbiguousMatchException when the attribute
            /// is applied more than once, where XAF's ITypeInfo.FindAttribute returns one of them.
            /// </summary>
            public T FindAttribute<T>(bool recursive = true) where T : Attribute { return Type.GetCustomAttribute<T>(recursive); }

            /// <summary>A member by name, or by path ("Owner.Name": the last member, reached through the others).</summary>
            public IMemberInfo FindMember(string name)
            {
                IMemberInfo m;
                if (members.TryGetValue(name, out m)) return m;
                var dot = name.IndexOf('.');
                if (dot < 0) return null;
                var first = FindMember(name.Substring(0, dot));
                var last = first == null ? null : XafTypesInfo.Instance.FindTypeInfo(first.MemberType).FindMember(name.Substring(dot + 1)) as MemberInfo;
                if (last == null) return null;
                return members[name] = new MemberInfo(this, name, last.MemberType, ((MemberInfo)first).Path.Concat(last.Path).ToArray());
            }
        }

        class MemberInfo : IMemberInfo
        {
            public readonly PropertyInfo[] Path;
            public MemberInfo(ITypeInfo owner, string name, Type type, PropertyInfo[] path) { Owner = owner; Name = name; MemberType = type; Path = path; }
            public string Name { get; private set; }
            public string BindingName { get { return Name; } }
            public Type MemberType { get; private set; }
            public ITypeInfo Owner { get; private set; }
            public bool IsPersistent { get { return XPClass.IsPersistentType(Owner.Type) && XPClass.Get(Owner.Type).FindMember(Name) != null; } }
            public object GetValue(object obj)
            {
                foreach (var p in Path) obj = obj == null ? null : p.GetValue(obj, null);
                return obj;
            }
            public void SetValue(object obj, object value)
            {
                for (int i = 0; i < Path.Length - 1 && obj != null; i++) obj = Path[i].GetValue(obj, null);
                if (obj != null) Path[Path.Length - 1].SetValue(obj, value, null);
            }
            public T FindAttribute<T>(bool recursive = true) where T : Attribute { return FindAttributes<T>(recursive).FirstOrDefault(); }
            public IEnumerable<T> FindAttributes<T>(bool recursive = true) where T : Attribute
            {
                return Path[Path.Length - 1].GetCustomAttributes<T>(recursive);
            }
        }
    }
}
