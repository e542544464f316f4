// Stand-in for DevExpress XPO (outside code, not available here): the mapping of a persistent class
// to its table (found by reflection over the class and its attributes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo
{
    /// <summary>One persistent member: a column (value or reference key) or an association collection.</summary>
    internal sealed class XPMember
    {
        public string Name, Column, Association;
        public Type Type, StorageType, ElementType; // ElementType: collections only
        public PropertyInfo Property;
        public FieldInfo Field;
        public ValueConverter Converter;
        public bool IsKey, IsAutoKey, IsReference, IsAggregated, IsCollection;

        public object GetValue(object o) { return Property != null ? Property.GetValue(o, null) : Field.GetValue(o); }
        public void SetValue(object o, object v)
        {
            if (Property != null) Property.SetValue(o, v, null); else Field.SetValue(o, v);
        }

        /// <summary>The value as written to the database (references as their key).</summary>
        public object ToStore(object value)
        {
            if (Converter != null) value = Converter.ConvertToStorageType(value);
            if (IsReference) value = value == null ? null : XPClass.Get(value.GetType()).Key.GetValue(value);
            if (value == null) return DBNull.Value;
            if (value is Guid) return value.ToString();
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            if (value is TimeSpan) return ((TimeSpan)value).Ticks;
            if (value is Enum) return Convert.ToInt64(value);
            if (value is decimal) return Convert.ToDouble(value);
            return value;
        }

        /// <summary>The member value from a database value (for references: the referenced key).</summary>
        public object FromStore(object db)
        {
            Type t = IsReference ? XPClass.Get(Type).Key.Type : StorageType;
            object v = ConvertTo(db, t);
            return Converter != null ? Converter.ConvertFromStorageType(v) : v;
        }

        internal static object ConvertTo(object db, Type t)
        {
            var nt = Nullable.GetUnderlyingType(t);
            if (db == null || db is DBNull) return t.IsValueType && nt == null ? Activator.CreateInstance(t) : null;
            t = nt ?? t;
            if (t == typeof(Guid)) return db is Guid ? db : Guid.Parse(db.ToString());
            if (t == typeof(DateTime)) return db is DateTime ? db : DateTime.Parse(db.ToString(), CultureInfo.InvariantCulture);
            if (t == typeof(TimeSpan)) return new TimeSpan(Convert.ToInt64(db));
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(db));
            if (t == typeof(byte[]) || t == typeof(object)) return db;
            return Convert.ChangeType(db, t, CultureInfo.InvariantCulture);
        }

        public string SqlType
        {
            get
            {
                var t = IsReference ? XPClass.Get(Type).Key.Type : Nullable.GetUnderlyingType(StorageType) ?? StorageType;
                if (t == typeof(byte[])) return "BLOB";
                if (t == typeof(double) || t == typeof(float) || t == typeof(decimal)) return "REAL";
                if (t.IsEnum || t == typeof(bool) || t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte) || t == typeof(TimeSpan)) return "INTEGER";
                return "TEXT";
            }
        }
    }

    /// <summary>
    /// A persistent class: its table (own, or its base class's with [MapInheritance(ParentTable)]),
    /// its key and persistent members. Every table also has an ObjectType column naming the stored class.
    /// </summary>
    internal sealed class XPClass
    {
        static readonly Dictionary<Type, XPClass> cache = new Dictionary<Type, XPClass>();
        static readonly Dictionary<Type, Type[]> descendants = new Dictionary<Type, Type[]>();
        static int assemblyCount;

        public Type Type;
        public string Table;
        public XPMember Key;
        public List<XPMember> Members = new List<XPMember>();      // stored columns, key included
        public List<XPMember> Collections = new List<XPMember>();  // association collections

        public static bool IsPersistentType(Type t)
        {
            return t != null && typeof(XPBaseObject).IsAssignableFrom(t) && t != typeof(XPBaseObject);
        }

        public static XPClass Get(Type type)
        {
            lock (cache)
            {
                XPClass c;
                if (!cache.TryGetValue(type, out c)) cache[type] = c = new XPClass(type);
                return c;
            }
        }

        XPClass(Type type)
        {
            Type = type;
            var tableType = type;
            while (tableType.BaseType != null && IsPersistentType(tableType.BaseType)
                   && tableType.GetCustomAttribute<MapInheritanceAttribute>(false)?.MapType == MapInheritanceType.ParentTable)
                tableType = tableType.BaseType;
            // The table is named after the class alone; a [Persistent] name on the class is not
            // read in this stub, unlike XPO, which uses that name for the table.
            Table = tableType.Name;

            var seen = new HashSet<string>();
            // Every class with its own table gets the members of all its persistent base classes
            // as columns, unlike XPO's default OwnTable mapping, where a derived class's table
            // holds only its own members and is joined to the base table by key.
            for (var t = type; t != null && t != typeof(XPBaseObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (p.GetIndexParameters().Length > 0 || !seen.Add(p.Name) || p.IsDefined(typeof(NonPersistentAttribute), true)) continue;
                    var m = CreateMember(p.Name, p.PropertyType, p);
                    if (m == null) continue;
                    m.Property = p;
                    if (m.IsCollection) Collections.Add(m);
                    else if (p.CanWrite && p.GetSetMethod() != null) Members.Add(m);
                }
                foreach (var f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(PersistentAttribute), false)) continue;
                    var m = CreateMember(f.Name, f.FieldType, f);
                    if (m != null) { m.Field = f; Members.Add(m); }
                }
            }
            Key = Members.FirstOrDefault(m => m.IsKey);
        }

        static XPMember CreateMember(string name, Type type, MemberInfo mi)
        {
            var m = new XPMember { Name = name, Column = name, Type = type, StorageType = type };
            var persistent = mi.GetCustomAttribute<PersistentAttribute>(true);
            if (persistent != null && persistent.MapTo != null) m.Column = persistent.MapTo;
            var key = mi.GetCustomAttribute<KeyAttribute>(true);
            m.IsKey = key != null;
            // Only int keys are generated in this stub, whereas XPO's Key(true) also generates
            // Guid keys.
            m.IsAutoKey = key != null && key.AutoGenerate && type == typeof(int);
            m.Association = mi.GetCustomAttribute<AssociationAttribute>(true)?.Name;
            m.IsAggregated = mi.IsDefined(typeof(AggregatedAttribute), true);
            var conv = mi.GetCustomAttribute<ValueConverterAttribute>(true);
            if (conv != null) { m.Converter = conv.Converter; m.StorageType = m.Converter.StorageType; return m; }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(XPCollection<>))
            {
                m.IsCollection = true;
                m.ElementType = type.GetGenericArguments()[0];
                return m.Association != null ? m : null;
            }
            if (IsPersistentType(type)) { m.IsReference = true; return m; }
            var u = Nullable.GetUnderlyingType(type) ?? type;
            return u.IsPrimitive || u.IsEnum || u == typeof(string) || u == typeof(decimal) || u == typeof(DateTime)
                || u == typeof(TimeSpan) || u == typeof(Guid) || u == typeof(byte[]) ? m : null;
        }

        public XPMember FindMember(string name) { return Members.Concat(Collections).FirstOrDefault(m => m.Name == name); }

        /// <summary>The reference member of the collection's element type that points back (same association name).</summary>
        public XPMember BackReference(XPMember collection)
        {
            return Get(collection.ElementType).Members.First(m => m.IsReference && m.Association == collection.Association);
        }

        /// <summary>All persistent classes assignable to the type (the type included), from the loaded assemblies.</summary>
        public static Type[] Descendants(Type type)
        {
            lock (descendants)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (assemblies.Length != assemblyCount) { descendants.Clear(); assemblyCount = assemblies.Length; }
                Type[] result;
                if (descendants.TryGetValue(type, out result)) return result;
                var list = new List<Type>();
                foreach (var a in assemblies.Where(a => !a.IsDynamic))
                {
                    Type[] types;
                    try { types = a.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    list.AddRange(types.Where(t => type.IsAssignableFrom(t) && IsPersistentType(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                        && !t.IsDefined(typeof(NonPersistentAttribute), false)));
                }
                return descendants[type] = list.ToArray();
            }
        }

        /// <summary>The tables that may hold objects of the type.</summary>
        public static XPClass[] TablesOf(Type type)
        {
            return Descendants(type).Select(t => Get(t).TableClass).Distinct().ToArray();
        }

        /// <summary>The class whose name the table has (the topmost class stored in it).</summary>
        public XPClass TableClass { get { return Get(TableType(Type)); } }

        static Type TableType(Type t)
        {
            var c = Get(t);
            while (t.BaseType != null && IsPersistentType(t.BaseType) && Get(t.BaseType).Table == c.Table) t = t.BaseType;
            return t;
        }

        /// <summary>All columns of a table: the members of every class stored in it.</summary>
        public IEnumerable<XPMember> TableColumns()
        {
            return Descendants(Type).Select(Get).Where(c => c.Table == Table).SelectMany(c => c.Members)
                .GroupBy(m => m.Column).Select(g => g.First());
        }
    }
}
