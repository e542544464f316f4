// Stand-in for DevExpress XAF (outside code, not available here): model and appearance attributes,
// model interface extenders and the framework modules the project's modules require.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Editors;

namespace DevExpress.ExpressApp.Model
{
    /// <summary>Default of a model property of the member's or class's node.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class ModelDefaultAttribute : Attribute
    {
        public ModelDefaultAttribute(string propertyName, string propertyValue) { PropertyName = propertyName; PropertyValue = propertyValue; }
        public string PropertyName { get; private set; }
        public string PropertyValue { get; private set; }
    }

    /// <summary>Extender interfaces the modules register for model node interfaces.</summary>
    public class ModelInterfaceExtenders
    {
        readonly Dictionary<Type, List<Type>> extenders = new Dictionary<Type, List<Type>>();
        public void Add<TTarget, TExtender>() { Add(typeof(TTarget), typeof(TExtender)); }
        public void Add(Type target, Type extender)
        {
            List<Type> list;
            if (!extenders.TryGetValue(target, out list)) extenders[target] = list = new List<Type>();
            if (!list.Contains(extender)) list.Add(extender);
        }
        public IList<Type> GetInterfaceExtenders(Type target)
        {
            List<Type> list;
            return extenders.TryGetValue(target, out list) ? list : new List<Type>();
        }
    }
}

namespace DevExpress.Persistent.Base
{
    /// <summary>An edit of the property is posted at once (so dependent items update).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ImmediatePostDataAttribute : Attribute { }
}

namespace DevExpress.ExpressApp.Editors
{
    public enum ViewItemVisibility { Show, Hide, ShowEmptySpace }
}

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    public enum AppearanceItemType { ViewItem, Action, LayoutItem }

    /// <summary>While the criteria holds, the target items get this appearance (visibility, enabled, colours).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
    public sealed class AppearanceAttribute : Attribute
    {
        public AppearanceAttribute(string id) { Id = id; }
        public AppearanceAttribute(string id, string criteria) : this(id) { Criteria = criteria; }
        public string Id { get; private set; }
        public string Criteria { get; set; }
        public string Context { get; set; }
        public string TargetItems { get; set; }
        public AppearanceItemType AppearanceItemType { get; set; }
        public ViewItemVisibility Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public int Priority { get; set; }
    }

    public sealed class ConditionalAppearanceModule : ModuleBase { }
}

namespace DevExpress.ExpressApp.SystemModule { public sealed class SystemModule : ModuleBase { } }
namespace DevExpress.ExpressApp.Objects { public sealed class BusinessClassLibraryCustomizationModule : ModuleBase { } }
namespace DevExpress.ExpressApp.CloneObject { public sealed class CloneObjectModule : ModuleBase { } }
namespace DevExpress.ExpressApp.TreeListEditors { public class TreeListEditorsModuleBase : ModuleBase { } }
namespace DevExpress.ExpressApp.Validation { public sealed class ValidationModule : ModuleBase { } }

// Namespaces the project imports without using a type of them.
namespace DevExpress.Xpo.DB.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.Data.Helpers { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Utils { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Model.NodeGenerators { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Templates { public interface IFrameTemplate { } }
