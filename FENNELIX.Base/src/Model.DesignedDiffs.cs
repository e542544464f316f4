/*
 * Declares Application Model extension interfaces, their enums and a few supporting types.
 * IXPPModelListView adds sorting, reordering, master-detail and nested text search settings to
 * list views, plus a child list of IConditionalDetailView entries. Each entry chooses a detail
 * view for a class under a criteria string and a mode. Other interfaces extend navigation items,
 * columns, list views and a custom control view, and the remaining namespaces declare a security
 * access enum, a delegate and a command handler contract. The code holds declarations only.
 */
namespace FENNELIX.Base {
    using System.ComponentModel;
    using System.Drawing.Design;
    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.ExpressApp.DC;
    using DevExpress.ExpressApp.Editors;
    using DevExpress.ExpressApp.Model;
    using DevExpress.ExpressApp.Utils;
    using DevExpress.ExpressApp.Model.NodeGenerators;
    using DevExpress.Data;
    using DevExpress.Persistent.Base;
    using DevExpress.ExpressApp.Model.Core;

    /// <summary>
    /// Lookup lists such as Classes and DetailViews are calculated, hidden with Browsable(false),
    /// and feed the dropdowns of Class and DetailView through DataSourceProperty.
    /// </summary>
    public interface IConditionalDetailView : DevExpress.ExpressApp.Model.IModelNode {
        string Id { get; set; }

        [System.ComponentModel.Browsable(false)]
        DevExpress.ExpressApp.Model.CalculatedModelNodeList<DevExpress.ExpressApp.Model.IModelClass> Classes { get; }
        /// <summary>
        /// The chosen class is persisted by name under ClassName, not as a node reference.
        /// </summary>
        [ModelPersistentName("ClassName")]
        [DataSourceProperty("Classes")]
        DevExpress.ExpressApp.Model.IModelClass Class { get; set; }
        /// <summary>
        /// Criteria is a plain string with no criteria editor attached, so its syntax is not
        /// checked while editing.
        /// </summary>
        string Criteria { get; set; }
        ConditionalDetailViewMode Mode { get; set; }
        ConditionalDetailViewNewModeBehavior NewModeBehavior { get; set; }

        [System.ComponentModel.Browsable(false)]
        DevExpress.ExpressApp.Model.CalculatedModelNodeList<DevExpress.ExpressApp.Model.IModelObjectView> DetailViews { get; }
        /// <summary>
        /// Persisted as DetailViewID. The list is typed as object views, so any IModelObjectView
        /// from DetailViews can be chosen, not only detail views.
        /// </summary>
        [ModelPersistentName("DetailViewID")]
        [DataSourceProperty("DetailViews")]
        DevExpress.ExpressApp.Model.IModelObjectView DetailView { get; set; }
    }

    public interface IXPPModelListView : DevExpress.ExpressApp.Model.IModelNode {
        /// <summary>
        /// Both AllowSorting and AllowGrouping default to true, so a list view keeps manual sorting
        /// and grouping unless they are turned off.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Change to 'false' if you want to suppress manual changes to sorting behavior of this ListView")]
        bool AllowSorting { get; set; }

        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Change to 'false' if you want to suppress manual changes to grouping behavior of this ListView")]
        bool AllowGrouping { get; set; }

        [Description("Turns off manual reordering for this listview, even if the object type implements the reordering functionality by default.")]
        [Category("Behavior")]
        bool SuppressManualReordering { get; set; }

        [Description("Defines the sorting behavior of this ListView")]
        [Category("Behavior")]
        ListViewSortMode SortMode { get; set; }

        /// <summary>
        /// Chosen from the calculated ManualReorderProperties list and persisted by member name
        /// under ManualReorderPropertyName. According to its description, the member is expected to
        /// be an int.
        /// </summary>
        [Description("Property (of type int) to be used for storing manual order information")]
        [Category("Behavior")]
        [ModelPersistentName("ManualReorderPropertyName")]
        [DataSourceProperty("ManualReorderProperties")]
        DevExpress.ExpressApp.Model.IModelMember ManualReorderProperty { get; set; }
        [Browsable(false)]
        DevExpress.ExpressApp.Model.CalculatedModelNodeList<DevExpress.ExpressApp.Model.IModelMember> ManualReorderProperties { get; }

        [Description("Indicates whether a double click will open another DetailView even when the listview is in MasterDetail mode. This is especially ueful to display a higher level of detail upon double click")]
        bool MasterDetailEnableOpen { get; set; }

        [Description("When true, input focus is placed in nested detailview if mode=ListViewAndDetailView")]
        bool MasterDetail_FocusDetailView { get; set; }

        [Category("FENNELIX Nested Full Text Search")]
        bool NestedTextSearch { get; set; }

        /// <summary>
        /// Uses the DevExpress filtering SearchMode enum to pick how the nested text search
        /// matches.
        /// </summary>
        [Category("FENNELIX Nested Full Text Search")]
        DevExpress.ExpressApp.Filtering.SearchMode NestedTextSearchMode { get; set; }
        /// <summary>
        /// Getter only, because XAF creates this child list node itself.
        /// </summary>
        IConditionalDetailViews ConditionalDetailViews { get; }
    }

    public interface IXPPModelNavigationItem : DevExpress.ExpressApp.Model.IModelNode {
        string NavCommand { get; set; }
        string NavCommandArgs { get; set; }
    }

    /// <summary>
    /// Inheriting IModelList&lt;IConditionalDetailView&gt; makes this node a collection whose
    /// children are conditional detail view entries.
    /// </summary>
    public interface IConditionalDetailViews : DevExpress.ExpressApp.Model.IModelNode, DevExpress.ExpressApp.Model.IModelList<IConditionalDetailView> { }
    /// <summary>
    /// Both interfaces declare no members and only mark the node types they extend.
    /// </summary>
    public interface IXPPModelMember : DevExpress.ExpressApp.Model.IModelNode { }
    public interface IXPPModelPropertyEditor : DevExpress.ExpressApp.Model.IModelNode { }

    public interface IModelColumnExtender {
        /// <summary>
        /// The default of SummaryItemType.None leaves a column without a group footer summary until
        /// one is set.
        /// </summary>
        [DefaultValue(SummaryItemType.None)]
        SummaryItemType GroupFooterSummaryType { get; set; }
    }

    public interface IModelListViewExtender {
        bool IsGroupFooterVisible { get; set; }
    }

    /// <summary>
    /// Values of ConditionalDetailViewMode are set on IConditionalDetailView.Mode.
    /// </summary>
    public enum ConditionalDetailViewMode
    {
        New,
        Nested,
        Root,
        NestedAndRoot,
        All
    }
    public enum ConditionalDetailViewNewModeBehavior
    {
        Strict,
        IncludeSubclasses
    }
    /// <summary>
    /// Values of ListViewSortMode are set on IXPPModelListView.SortMode.
    /// </summary>
    public enum ListViewSortMode {
        Auto,
        ManualReorder,
        Normal
    }
}

namespace FENNELIX.Base.Views {
    /// <summary>
    /// ImageName sets the icon shown for this view node in the model editor.
    /// </summary>
    [DevExpress.Persistent.Base.ImageName("ModelEditor_DashboardView")]
    public interface IModelCustomControlView : DevExpress.ExpressApp.Model.IModelView {
        /// <summary>
        /// ControlType is stored as a string, so it names a type instead of referencing one.
        /// </summary>
        string ControlType { get; set; }
    }
}

namespace FENNELIX.Base.Security {
    public enum OtherRolesAccessType {
        ReadOnly,
        ShowEmptySpace,
        Hide
    }
}

namespace FENNELIX.Base.ConditionalDetailViews {
    /// <summary>
    /// The event arguments carry the data for the choice, and the delegate follows the standard
    /// sender and args event pattern.
    /// </summary>
    public delegate void ChooseCustomDetailViewEventHandler(object sender, ChooseCustomDetailViewEventArgs e);

    public enum DetailViewType
    {
        New,
        Root,
        Nested
    }
}

namespace FENNELIX.Base.NavCommands {
    public interface INavCommandHandler {
        string Command { get; }
        /// <summary>
        /// Because the flag is passed by ref, a handler can change it and the caller sees the new
        /// value after the call.
        /// </summary>
        void ExecuteCommand(string cmdArgs, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e, ref bool cancelDefault);
    }
}
