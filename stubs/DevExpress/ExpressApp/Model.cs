// Stand-in for DevExpress XAF (outside code, not available here): the application model, a tree of
// nodes generated from the business types. Every node is a Castle proxy of ModelNode implementing its
// node interface plus the extender interfaces the modules registered for it. A property reads the value
// set on the node, else the static Get_<Property>(node) of a [DomainLogic] class, else (get-only node
// properties) a child node created on first use, else its [DefaultValue]. [ModelDefault] attributes of
// classes and members are set on their nodes when these are generated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Castle.DynamicProxy;
using DevExpress.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
}

namespace DevExpress.ExpressApp.DC
{
    /// <summary>The class's static Get_X(node) methods give model property X of nodes implementing the interface.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DomainLogicAttribute : Attribute
    {
        public DomainLogicAttribute(Type interfaceType) { InterfaceType = interfaceType; }
        public Type InterfaceType { get; private set; }
    }
}

namespace DevExpress.Persistent.Base
{
    /// <summary>The property whose value lists the choices of the marked property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataSourcePropertyAttribute : Attribute
    {
        public DataSourcePropertyAttribute(string dataSourceProperty) { DataSourceProperty = dataSourceProperty; }
        public string DataSourceProperty { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataSourceCriteriaAttribute : Attribute
    {
        public DataSourceCriteriaAttribute(string criteria) { DataSourceCriteria = criteria; }
        public string DataSourceCriteria { get; private set; }
    }
    /// <summary>The criteria of the marked property apply to the type named by the given property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CriteriaOptionsAttribute : Attribute
    {
        public CriteriaOptionsAttribute(string objectTypeMemberName) { ObjectTypeMemberName = objectTypeMemberName; }
        public string ObjectTypeMemberName { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class VisibleInLookupListViewAttribute : Attribute
    {
        public VisibleInLookupListViewAttribute(bool visible) { Value = visible; }
        public bool Value { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Model
{
    /// <summary>The name under which a model property is stored.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Interface)]
    public sealed class ModelPersistentNameAttribute : Attribute
    {
        public ModelPersistentNameAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public interface IModelNode
    {
        IModelNode Parent { get; }
        IModelApplication Application { get; }
        T GetValue<T>(string name);
        void SetValue<T>(string name, T value);
    }
    /// <summary>A node whose children are listed, found by their Id.</summary>
    public interface IModelList<T> : IEnumerable<T> where T : IModelNode
    {
        T this[string id] { get; }
        int Count { get; }
    }
    /// <summary>Nodes computed on request (not children of the node that offers them).</summary>
    public class CalculatedModelNodeList<T> : List<T> where T : IModelNode
    {
        public CalculatedModelNodeList() { }
        public CalculatedModelNodeList(IEnumerable<T> nodes) : base(nodes) { }
    }

    public interface IModelApplication : IModelNode
    {
        string Title { get; set; }
        IModelBOModel BOModel { get; }
        IModelViews Views { get; }
        IModelOptions Options { get; }
        IModelNavigationItems NavigationItems { get; }
    }
    public interface IModelOptions : IModelNode { }

    public interface IModelBOModel : IModelNode, IModelList<IModelClass> { }
    public interface IModelClass : IModelNode
    {
        string Name { get; }
        string Caption { get; set; }
        string ImageName { get; set; }
        ITypeInfo TypeInfo { get; }
        IModelClass BaseClass { get; }
        IModelBOModelClassMembers OwnMembers { get; }
        CalculatedModelNodeList<IModelMember> AllMembers { get; }
        IModelListView DefaultListView { get; set; }
        IModelDetailView DefaultDetailView { get; set; }
    }
    public interface IModelBOModelClassMembers : IModelNode, IModelList<IModelMember> { }
    public interface IModelMember : IModelNode
    {
        string Name { get; }
        Type Type { get; }
        IMemberInfo MemberInfo { get; }
        string Caption { get; set; }
        [DefaultValue(true)] bool AllowEdit { get; set; }
    }

    public interface IModelViews : IModelNode, IModelList<IModelView> { }
    public interface IModelView : IModelNode
    {
        string Id { get; set; }
        string Caption { get; set; }
        string ImageName { get; set; }
    }
    public interface IModelObjectView : IModelView
    {
        IModelClass ModelClass { get; set; }
    }
    public interface IModelListView : IModelObjectView
    {
        IModelColumns Columns { get; }
        IModelSorting Sorting { get; }
        bool IsFooterVisible { get; set; }
        /// <summary>The list editor set in the model (null: the platform's grid).</summary>
        Type EditorType { get; set; }
        MasterDetailMode MasterDetailMode { get; set; }
    }
    public interface IModelDetailView : IModelObjectView
    {
        IModelViewItems Items { get; }
    }

    public interface IModelViewItem : IModelNode
    {
        string Id { get; set; }
        string Caption { get; set; }
    }
    /// <summary>A view item showing a member: a list view's column or a detail view's property editor.</summary>
    public interface IModelMemberViewItem : IModelViewItem
    {
        string PropertyName { get; set; }
        IModelMember ModelMember { get; }
        bool AllowEdit { get; set; }
        /// <summary>The editor: set in the model, else the one the member's [EditorAlias] or type registers (see EditorChoice).</summary>
        Type PropertyEditorType { get; set; }
    }
    public interface IModelPropertyEditor : IModelMemberViewItem { }
    public interface IModelViewItems : IModelNode, IModelList<IModelViewItem> { }
    public interface IModelColumn : IModelMemberViewItem
    {
        int Index { get; set; }
        [DefaultValue(-1)] int SortIndex { get; set; }
        ColumnSortOrder SortOrder { get; set; }
    }
    public interface IModelColumns : IModelNode, IModelList<IModelColumn> { }
    public interface IModelSortProperty : IModelNode
    {
        string PropertyName { get; set; }
        SortingDirection Direction { get; set; }
    }
    public interface IModelSorting : IModelNode, IModelList<IModelSortProperty> { }

    public interface IModelNavigationItem : IModelNode
    {
        string Id { get; set; }
        string Caption { get; set; }
        string ImageName { get; set; }
        IModelView View { get; set; }
    }
    public interface IModelNavigationItems : IModelNode, IModelList<IModelNavigationItem>
    {
        /// <summary>The item whose view the main window shows first.</summary>
        IModelNavigationItem StartupNavigationItem { get; set; }
    }

    public static class ModelNodeExtensions
    {
        /// <summary>The listed children of the node that are of type T.</summary>
        public static IEnumerable<T> GetNodes<T>(this IModelNode node) { return ((ModelNode)node).Nodes.OfType<T>(); }
        /// <summary>Adds a listed child of type T with the given Id (e.g. a navigation item).</summary>
        public static T AddNode<T>(this IModelNode node, string id) where T : IModelNode { var n = (ModelNode)node; return (T)(object)n.Context.Add(n, typeof(T), id); }
    }

    /// <summary>Defaults of the model's own nodes.</summary>
    [DomainLogic(typeof(IModelClass))]
    public static class ModelClassLogic
    {
        public static string Get_Name(IModelClass c) { return c.TypeInfo.FullName; }
        public static IModelClass Get_BaseClass(IModelClass c) { var b = c.TypeInfo.Type.BaseType; return b == null ? null : c.Application.BOModel[b.FullName]; }
        public static CalculatedModelNodeList<IModelMember> Get_AllMembers(IModelClass c)
        {
            var all = new CalculatedModelNodeList<IModelMember>(c.OwnMembers);
            if (c.BaseClass != null) all.AddRange(c.BaseClass.AllMembers.Where(m => all.All(o => o.Name != m.Name)));
            return all;
        }
        /// <summary>
        /// The class caption here is its [XafDisplayName] or else the bare type name. XAF instead
        /// splits an unmarked compound name into words. A class named OrderLine is captioned "Order
        /// Line" there but "OrderLine" in this stub, and view and navigation captions built from it
        /// differ the same way.
        /// </summary>
        public static string Get_Caption(IModelClass c) { return c.TypeInfo.FindAttribute<XafDisplayNameAttribute>()?.DisplayName ?? c.TypeInfo.Name; }
        public static string Get_ImageName(IModelClass c) { return c.TypeInfo.FindAttribute<ImageNameAttribute>()?.ImageName; }
        public static IModelListView Get_DefaultListView(IModelClass c) { return (IModelListView)c.Application.Views[c.TypeInfo.Name + "_ListView"]; }
        public static IModelDetailView Get_DefaultDetailView(IModelClass c) { return (IModelDetailView)c.Application.Views[c.TypeInfo.Name + "_DetailView"]; }
    }
    [DomainLogic(typeof(IModelMember))]
    public static class ModelMemberLogic
    {
        /// <summary>
        /// A member without [XafDisplayName] is captioned with its raw name here. XAF splits a
        /// compound name into words, so UnitPrice becomes "Unit Price" there but stays "UnitPrice"
        /// in this stub. Column and property editor captions read this value through Get_Caption of
        /// the view item.
        /// </summary>
        public static string Get_Caption(IModelMember m) { return m.MemberInfo.FindAttribute<XafDisplayNameAttribute>()?.DisplayName ?? m.Name; }
    }
    [DomainLogic(typeof(IModelView))]
    public static class ModelViewLogic
    {
        public static string Get_Caption(IModelView v) { return (v as IModelObjectView)?.ModelClass?.Caption ?? v.Id; }
        public static string Get_ImageName(IModelView v) { return (v as IModelObjectView)?.ModelClass?.ImageName; }
    }
    [DomainLogic(typeof(IModelListView))]
    public static class ModelListViewLogic
    {
        /// <summary>The class's [DefaultListViewOptions] mode for its default list view; other lists show the list only.</summary>
        public static MasterDetailMode Get_MasterDetailMode(IModelListView v)
        {
            var options = v.ModelClass?.DefaultListView == v ? v.ModelClass.TypeInfo.FindAttribute<DefaultListViewOptionsAttribute>() : null;
            return options?.MasterDetailMode ?? MasterDetailMode.ListViewOnly;
        }
    }
    [DomainLogic(typeof(IModelMemberViewItem))]
    public static class ModelMemberViewItemLogic
    {
        /// <summary>The member of the owning view's class named by PropertyName.</summary>
        public static IModelMember Get_ModelMember(IModelMemberViewItem i)
        {
            var view = i.Parent?.Parent as IModelObjectView;
            return view?.ModelClass?.AllMembers.FirstOrDefault(m => m.Name == i.PropertyName);
        }
        public static bool Get_AllowEdit(IModelMemberViewItem i) { return i.ModelMember == null || i.ModelMember.AllowEdit; }
        public static string Get_Caption(IModelMemberViewItem i) { return i.ModelMember?.Caption ?? i.PropertyName; }
    }
    [DomainLogic(typeof(IModelNavigationItem))]
    public static class ModelNavigationItemLogic
    {
        public static string Get_Caption(IModelNavigationItem n) { return n.View?.Caption ?? n.Id; }
        public static string Get_ImageName(IModelNavigationItem n) { return n.View?.ImageName; }
    }
}

namespace DevExpress.ExpressApp.Model.Core
{
    /// <summary>
    /// A model node: its set values, its listed children and the application-wide context (extenders,
    /// domain logic, generators). Created only through Castle proxies that add the node interfaces.
    /// </summary>
    public class ModelNode : IModelNode, IEnumerable
    {
        static readonly ProxyGenerator proxies = new ProxyGenerator();
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        internal readonly List<ModelNode> Nodes = new List<ModelNode>();
        internal ModelContext Context;

        public IModelNode Parent { get; internal set; }
        public IModelApplication Application { get { return Parent == null ? (IModelApplication)this : Parent.Application; } }
        public string Id { get { object id; return Values.TryGetValue("Id", out id) ? id as string : null; } }

        /// <summary>The named model property (with its defaults), or else the value stored under the name.</summary>
        public T GetValue<T>(string name)
        {
            var p = Context.FindProperty(GetType(), name);
            object v;
            return (T)(p != null ? Get(p) : Values.TryGetValue(name, out v) ? v : default(T));
        }
        public void SetValue<T>(string name, T value) { Values[name] = value; }
        public IEnumerator GetEnumerator() { return Nodes.GetEnumerator(); }
        public override string ToString() { return Id; }

        /// <summary>Creates the model's root over the given business types; nothing else is generated until asked for.</summary>
        public static IModelApplication CreateApplication(IEnumerable<Type> types, ModelInterfaceExtenders extenders, IEnumerable<Assembly> logicAssemblies, ModelNodesGeneratorUpdaters updaters = null)
        {
            var all = new List<Type>();
            foreach (var t in types)
                for (var b = t; b != null && b != typeof(object) && !all.Contains(b); b = b.BaseType) all.Add(b);
            var context = new ModelContext { Types = all, Extenders = extenders, Updaters = updaters };
            foreach (var c in logicAssemblies.Concat(new[] { typeof(ModelNode).Assembly }).Distinct().SelectMany(a => a.GetTypes()))
                foreach (DomainLogicAttribute d in c.GetCustomAttributes(typeof(DomainLogicAttribute), false))
                    context.Logic.Add(Tuple.Create(d.InterfaceType, c));
            return (IModelApplication)context.Create(typeof(IModelApplication), null, "Application");
        }

        internal object Get(PropertyInfo p)
        {
            object v;
            if (Values.TryGetValue(p.Name, out v)) return v;
            var logic = Context.FindLogic(GetType(), p.Name);
            if (logic != null) return logic.Invoke(null, new object[] { this });
            if (typeof(IModelNode).IsAssignableFrom(p.PropertyType) && !p.CanWrite)
            {
                var node = Context.Create(p.PropertyType, this, p.Name);
                Values[p.Name] = node;
                Context.Updaters?.Update(node);
                return node;
            }
            var d = p.GetCustomAttribute<DefaultValueAttribute>();
            if (d != null) return ModelContext.Convert(d.Value, p.PropertyType);
            return p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null;
        }

        internal object Invoke(MethodInfo m, object[] args)
        {
            var list = m.DeclaringType.IsGenericType && m.DeclaringType.GetGenericTypeDefinition() == typeof(IModelList<>);
            if (m.Name == "get_Item") return args[0] is string ? Nodes.FirstOrDefault(n => n.Id == (string)args[0]) : Nodes[(int)args[0]];
            if (m.Name == "get_Count" && list) return Nodes.Count;
            if (m.Name == "GetEnumerator")
            {
                var itemType = m.ReturnType.GetGenericArguments()[0];
                var typed = typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(itemType).Invoke(null, new object[] { Nodes.ToList() });
                return typeof(IEnumerable<>).MakeGenericType(itemType).GetMethod("GetEnumerator").Invoke(typed, null);
            }
            var p = m.DeclaringType.GetProperty(m.Name.Substring(4));
            if (m.Name.StartsWith("get_")) return Get(p);
            if (m.Name.StartsWith("set_")) { Values[p.Name] = args[0]; return null; }
            throw new NotSupportedException("Model nodes have no method " + m.Name);
        }

        internal static ModelNode CreateProxy(Type[] interfaces, IInterceptor interceptor)
        {
            return (ModelNode)proxies.CreateClassProxy(typeof(ModelNode), interfaces, interceptor);
        }
    }

    /// <summary>What every node of one model shares: types, extenders, domain logic and the generators of list nodes.</summary>
    internal class ModelContext : IInterceptor
    {
        public List<Type> Types;
        public ModelInterfaceExtenders Extenders;
        public ModelNodesGeneratorUpdaters Updaters;
        public readonly List<Tuple<Type, Type>> Logic = new List<Tuple<Type, Type>>();
        readonly Dictionary<Tuple<Type, string>, MethodInfo> logicCache = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>Handles the node interfaces' members (those ModelNode itself does not implement).</summary>
        public void Intercept(IInvocation invocation)
        {
            var declaring = invocation.Method.DeclaringType;
            if (!declaring.IsInterface || declaring.IsAssignableFrom(typeof(ModelNode))) { invocation.Proceed(); return; }
            invocation.ReturnValue = ((ModelNode)invocation.Proxy).Invoke(invocation.Method, invocation.Arguments);
        }

        public ModelNode Create(Type nodeInterface, ModelNode parent, string id)
        {
            var extenders = new[] { nodeInterface }.Concat(nodeInterface.GetInterfaces()).SelectMany(i => Extenders.GetInterfaceExtenders(i));
            var node = ModelNode.CreateProxy(new[] { nodeInterface }.Concat(extenders).Distinct().ToArray(), this);
            node.Context = this;
            node.Parent = parent;
            node.Values["Id"] = id;
            Action<ModelContext, ModelNode> generate;
            if (Generators.TryGetValue(nodeInterface, out generate)) generate(this, node);
            return node;
        }

        public ModelNode Add(ModelNode list, Type itemInterface, string id, object[] defaults = null)
        {
            var node = Create(itemInterface, list, id);
            list.Nodes.Add(node);
            foreach (ModelDefaultAttribute d in defaults ?? new object[0])
            {
                var p = FindProperty(node.GetType(), d.PropertyName);
                node.Values[d.PropertyName] = p == null ? d.PropertyValue : Convert(d.PropertyValue, p.PropertyType);
            }
            return node;
        }

        public PropertyInfo FindProperty(Type proxyType, string name)
        {
            return proxyType.GetInterfaces().Select(i => i.GetProperty(name)).FirstOrDefault(p => p != null);
        }

        public MethodInfo FindLogic(Type proxyType, string property)
        {
            var key = Tuple.Create(proxyType, property);
            MethodInfo m;
            if (!logicCache.TryGetValue(key, out m))
                logicCache[key] = m = Logic.Where(l => l.Item1.IsAssignableFrom(proxyType))
                    .Select(l => l.Item2.GetMethod("Get_" + property, BindingFlags.Public | BindingFlags.Static))
                    .FirstOrDefault(x => x != null && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsAssignableFrom(proxyType));
            return m;
        }

        public static object Convert(object value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static bool IsCollection(IMemberInfo m) { return m.MemberType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(m.MemberType) && m.MemberType.IsGenericType; }
        static bool Shown<T>(IMemberInfo m, Func<T, bool> visible) where T : Attribute
        {
            var a = m.FindAttribute<T>();
            var b = m.FindAttribute<BrowsableAttribute>();
            return (a == null || visible(a)) && (b == null || b.Browsable) && m.FindAttribute<KeyAttribute>() == null;
        }

        /// <summary>Fill list nodes when they are first reached.</summary>
        static readonly Dictionary<Type, Action<ModelContext, ModelNode>> Generators = new Dictionary<Type, Action<ModelContext, ModelNode>>
        {
            [typeof(IModelBOModel)] = (c, list) =>
            {
                foreach (var t in c.Types)
                    c.Add(list, typeof(IModelClass), t.FullName, t.GetCustomAttributes(typeof(ModelDefaultAttribute), false)).Values["TypeInfo"] = XafTypesInfo.Instance.FindTypeInfo(t);
            },
            [typeof(IModelBOModelClassMembers)] = (c, list) =>
            {
                var ti = ((IModelClass)list.Parent).TypeInfo;
                bool framework = ti.Type.Assembly == typeof(ModelNode).Assembly;
                foreach (var p in ti.Type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(p => p.GetIndexParameters().Length == 0))
                {
                    if (framework && !ti.FindMember(p.Name).IsPersistent) continue; // the base classes' own state (Session, IsLoading...)
                    var m = c.Add(list, typeof(IModelMember), p.Name, p.GetCustomAttributes(typeof(ModelDefaultAttribute), true));
                    m.Values["Name"] = p.Name;
                    m.Values["Type"] = p.PropertyType;
                    m.Values["MemberInfo"] = ti.FindMember(p.Name);
                }
            },
            [typeof(IModelViews)] = (c, list) =>
            {
                var app = (IModelApplication)list.Parent;
                foreach (var cls in app.BOModel)
                {
                    var name = cls.TypeInfo.Name;
                    c.Add(list, typeof(IModelListView), name + "_ListView").Values["ModelClass"] = cls;
                    c.Add(list, typeof(IModelListView), name + "_LookupListView").Values["ModelClass"] = cls;
                    c.Add(list, typeof(IModelDetailView), name + "_DetailView").Values["ModelClass"] = cls;
                    foreach (var m in cls.OwnMembers.Where(m => IsCollection(m.MemberInfo))) // named after the declaring class
                    {
                        var item = app.BOModel[m.Type.GetGenericArguments()[0].FullName];
                        if (item != null) c.Add(list, typeof(IModelListView), name + "_" + m.Name + "_ListView").Values["ModelClass"] = item;
                    }
                }
            },
            [typeof(IModelColumns)] = (c, list) =>
            {
                var view = (IModelListView)list.Parent;
                bool lookup = view.Id.EndsWith("_LookupListView");
                // In this stub, members hidden from list views, and from lookup list views for the
                // lookup, get no column at all. XAF also generates a column for each hidden member
                // and gives it Index -1, so it stays in the model hidden and can be shown later.
                // Here, looking up a hidden member's column in Columns gives null, and the Index
                // values count only the shown members.
                foreach (var m in view.ModelClass.AllMembers.Where(m => !IsCollection(m.MemberInfo) && Shown<VisibleInListViewAttribute>(m.MemberInfo, a => a.Value)
                    && (!lookup || Shown<VisibleInLookupListViewAttribute>(m.MemberInfo, a => a.Value))))
                {
                    var col = c.Add(list, typeof(IModelColumn), m.Name);
                    col.Values["PropertyName"] = m.Name;
                    col.Values["Index"] = list.Nodes.Count - 1;
                }
            },
            [typeof(IModelViewItems)] = (c, list) =>
            {
                foreach (var m in ((IModelDetailView)list.Parent).ModelClass.AllMembers.Where(m => Shown<VisibleInDetailViewAttribute>(m.MemberInfo, a => a.Value)))
                    c.Add(list, typeof(IModelPropertyEditor), m.Name).Values["PropertyName"] = m.Name;
            },
            [typeof(IModelNavigationItems)] = (c, list) =>
            {
                foreach (var cls in ((IModelApplication)list.Parent).BOModel)
                {
                    var nav = cls.TypeInfo.FindAttribute<NavigationItemAttribute>(false);
                    // Navigation items go straight into this list, with the class name as Id. XAF
                    // places them as items of a navigation group: the group named by
                    // [NavigationItem], else "Default". So there they are not direct children of
                    // the root navigation node as they are in this stub.
                    if (nav != null ? nav.IsNavigationItem : cls.TypeInfo.FindAttribute<DefaultClassOptionsAttribute>(false) != null)
                        c.Add(list, typeof(IModelNavigationItem), cls.TypeInfo.Name).Values["View"] = cls.DefaultListView;
                }
            },
        };
    }

    /// <summary>Changes a generated part of the model (registered by modules for the named generator).</summary>
    public abstract class ModelNodesGeneratorUpdater<T> where T : ModelNodesGeneratorBase
    {
        public abstract void UpdateNode(ModelNode node);
    }
    public abstract class ModelNodesGeneratorBase { }
}

namespace DevExpress.ExpressApp.Model.NodeGenerators
{
    /// <summary>Generates the BOModel's class nodes.</summary>
    public class ModelBOModelClassNodesGenerator : Core.ModelNodesGeneratorBase { }
}
