// Stand-in for DevExpress XAF (outside code, not available here): the choice of a member's property editor.
// The model's PropertyEditorType, when not set, is the editor registered by [PropertyEditor] for the
// member's [EditorAlias] (or, without an alias, the default editor registered for the member's type).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;

namespace DevExpress.Persistent.Base
{
    /// <summary>Names the editor (by the alias its [PropertyEditor] registers) the member is edited with.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class EditorAliasAttribute : Attribute
    {
        public EditorAliasAttribute(string alias) { Alias = alias; }
        public string Alias { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Model
{
    [DomainLogic(typeof(IModelMemberViewItem))]
    public static class ModelPropertyEditorTypeLogic
    {
        static readonly Dictionary<Assembly, Tuple<Type, PropertyEditorAttribute>[]> registered = new Dictionary<Assembly, Tuple<Type, PropertyEditorAttribute>[]>();

        /// <summary>The editors of the loaded assemblies that use this one, with what they register for.</summary>
        static IEnumerable<Tuple<Type, PropertyEditorAttribute>> Editors()
        {
            var own = typeof(PropertyEditorAttribute).Assembly;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a == own || !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == own.GetName().Name)))
            {
                Tuple<Type, PropertyEditorAttribute>[] found;
                lock (registered)
                    if (!registered.TryGetValue(a, out found))
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                        registered[a] = found = types.Where(t => !t.IsAbstract && typeof(PropertyEditor).IsAssignableFrom(t))
                            .SelectMany(t => t.GetCustomAttributes(typeof(PropertyEditorAttribute), false).Cast<PropertyEditorAttribute>().Select(r => Tuple.Create(t, r))).ToArray();
                    }
                foreach (var f in found) yield return f;
            }
        }

        public static Type Get_PropertyEditorType(IModelMemberViewItem item)
        {
            var member = item.ModelMember;
            if (member == null) return null;
            var type = Nullable.GetUnderlyingType(member.Type) ?? member.Type;
            var alias = member.MemberInfo?.FindAttribute<Persistent.Base.EditorAliasAttribute>()?.Alias;
            return Editors().Where(e => e.Item2.PropertyType.IsAssignableFrom(type) && (alias == null ? e.Item2.IsDefaultEditor && e.Item2.PropertyType == type : e.Item2.EditorAlias == alias))
                .Select(e => e.Item1).FirstOrDefault();
        }
    }
}
