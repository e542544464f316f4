// Stand-in for DevExpress XAF (outside code, not available here): security contracts, full-text search
// criteria, image and caption lookup, the lookup editor's data source and the edit-permission check.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Security
{
    public interface ISecurityRole { string Name { get; } }
    public interface ISecurityUserWithRoles { IList<ISecurityRole> Roles { get; } }
    /// <summary>The security system in use: it knows the logged-on user.</summary>
    public interface ISecurityStrategyBase { object User { get; } }
}

namespace DevExpress.ExpressApp.Security.Strategy
{
    public class SecuritySystemRoleBase : Security.ISecurityRole
    {
        public string Name { get; set; }
        public bool IsAdministrative { get; set; }
    }
}

namespace DevExpress.ExpressApp
{
    public static partial class SecuritySystem
    {
        /// <summary>The security strategy in use; none unless the application sets one.</summary>
        public static Security.ISecurityStrategyBase Instance { get; set; }
    }

    public static class DataManipulationRight
    {
        /// <summary>Whether the member may be edited: there are no member permissions here, so every member may.</summary>
        public static bool CanEdit(Type objectType, string memberName, object targetObject, CollectionSourceBase collectionSource, IObjectSpace objectSpace) { return true; }
    }
}

namespace DevExpress.ExpressApp.Filtering
{
    public enum SearchMode { SearchInObject, SearchInProperties, SearchInObjectAndProperties }

    /// <summary>Builds "any searched property contains the text" criteria for a type.</summary>
    public class SearchCriteriaBuilder
    {
        public SearchCriteriaBuilder(ITypeInfo typeInfo) { TypeInfo = typeInfo; }
        public ITypeInfo TypeInfo { get; private set; }
        public string SearchText { get; set; }
        public List<string> Properties { get; } = new List<string>();
        /// <summary>The type's persistent string members.</summary>
        public void FillSearchProperties()
        {
            Properties.Clear();
            Properties.AddRange(TypeInfo.Members.Where(m => m.MemberType == typeof(string) && m.IsPersistent).Select(m => m.Name));
        }
        public CriteriaOperator BuildCriteria()
        {
            if (string.IsNullOrEmpty(SearchText)) return null;
            return CriteriaOperator.Or(Properties.Select(p => (CriteriaOperator)new FunctionOperator("Contains", new OperandProperty(p), new OperandValue(SearchText))).ToArray())
                ?? CollectionSourceBase.EmptyCollectionCriteria;
        }
    }
}

namespace DevExpress.ExpressApp.Utils
{
    public class ImageInfo
    {
        public ImageInfo(string name, Image image) { ImageName = name; Image = image; }
        public string ImageName { get; private set; }
        public Image Image { get; private set; }
    }

    /// <summary>Images by name, from the loaded assemblies' embedded resources named "...Images.&lt;name&gt;.png" (or .bmp, .ico).</summary>
    public class ImageLoader
    {
        readonly Dictionary<string, ImageInfo> found = new Dictionary<string, ImageInfo>();
        public static ImageLoader Instance { get; } = new ImageLoader();
        public ImageInfo GetImageInfo(string imageName)
        {
            lock (found)
            {
                ImageInfo info;
                if (imageName == null) return new ImageInfo(null, null);
                if (found.TryGetValue(imageName, out info)) return info;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    var res = a.GetManifestResourceNames().FirstOrDefault(n => new[] { ".png", ".bmp", ".ico" }.Any(e => n.EndsWith(".Images." + imageName + e, StringComparison.OrdinalIgnoreCase)));
                    if (res != null) using (var s = a.GetManifestResourceStream(res)) return found[imageName] = new ImageInfo(imageName, new Bitmap(Image.FromStream(s)));
                }
                return found[imageName] = new ImageInfo(imageName, null);
            }
        }
        public ImageInfo GetSmallImageInfo(string imageName) { return GetImageInfo(imageName); }
    }

    public static class ListHelper
    {
        /// <summary>The list a data source stands for: the source itself, or an IListSource's list.</summary>
        public static System.Collections.IList GetList(object dataSource)
        {
            return dataSource as System.Collections.IList ?? (dataSource as System.ComponentModel.IListSource)?.GetList();
        }
    }

    public static class CaptionHelper
    {
        /// <summary>The model captions come from (set by the application's Setup).</summary>
        public static IModelApplication ApplicationModel { get; set; }
        /// <summary>The caption of the class with the given (full) name in the model, or its [XafDisplayName], or its name.</summary>
        public static string GetClassCaption(string className)
        {
            var cls = ApplicationModel?.BOModel[className];
            if (cls != null) return cls.Caption;
            var type = ReflectionHelper.FindType(className);
            return type == null ? className : XafTypesInfo.Instance.FindTypeInfo(type).FindAttribute<XafDisplayNameAttribute>()?.DisplayName ?? type.Name;
        }
        /// <summary>The text shown for an object (its ToString).</summary>
        public static string GetDisplayText(object obj) { return obj == null ? string.Empty : obj.ToString(); }
    }
}

namespace DevExpress.ExpressApp.Editors
{
    /// <summary>The objects a lookup of the member offers: the member type's objects fitting the model's DataSourceCriteria.</summary>
    public class LookupEditorHelper
    {
        public LookupEditorHelper(XafApplication application, IObjectSpace objectSpace, ITypeInfo lookupObjectTypeInfo, IModelMemberViewItem model)
        {
            Application = application; ObjectSpace = objectSpace; LookupObjectTypeInfo = lookupObjectTypeInfo; Model = model;
        }
        public XafApplication Application { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public ITypeInfo LookupObjectTypeInfo { get; private set; }
        public IModelMemberViewItem Model { get; private set; }
        public CollectionSourceBase CreateCollectionSource(object editingObject)
        {
            var cs = new CollectionSource(ObjectSpace, LookupObjectTypeInfo.Type);
            var criteria = Model.GetValue<string>("DataSourceCriteria") ?? Model.ModelMember?.GetValue<string>("DataSourceCriteria");
            if (!string.IsNullOrEmpty(criteria)) cs.Criteria["DataSourceCriteria"] = CriteriaOperator.Parse(criteria);
            return cs;
        }
    }
}
