/*
 * Declares extra Application Model properties for persistent class nodes. XAF turns the getters
 * and setters of such an interface into editable node properties, grouped in the model editor by
 * their Category attribute. The interface-level ModelPersistentName gives the name under which
 * these settings are stored in model differences. The properties only hold configuration, and
 * acting on them is left to whatever reads the model.
 */
using System;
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


namespace FENNELIX.Base
{
    #region Element Interfaces

    [ModelPersistentName("FENNELIXModelClass")]
    public interface IXPPModelClass : DevExpress.ExpressApp.Model.IModelNode {
        /// <summary>
        /// The Description text is shown as it stands in the model editor.
        /// </summary>
        [Description("DAH")]
        [Category("eXtensive PowerPack")]
        bool DisableCreationByUser { get; set; }
        [Description("Indicates whether a double click will open another DetailView even when the listview is in MasterDetail mode. This is especially ueful to display a higher level of detail upon double click")]
        [Category("eXtensive PowerPack")]
        bool DefaultListView_MasterDetailEnableOpen { get; set; }
        [Category("eXtensive PowerPack")]
        bool DefaultListView_NestedTextSearch { get; set; }
        /// <summary>
        /// Defaults to false, so a class appears in global search only when it is switched on
        /// explicitly.
        /// </summary>
        [Category("Global Search")]
        [DefaultValue(false)]
        [Description("Set this property to true to include a persistent class in the global object search dialog")]
        bool GlobalSearchEnabled { get; set; }
        /// <summary>
        /// CriteriaOptions("TypeInfo") makes the criteria editor offer the members of this class's
        /// own type. The Editor attribute supplies the Windows model editor's criteria control for
        /// editing it.
        /// </summary>
        [DefaultValue("")]
        [Category("Global Search")]
        [CriteriaOptions("TypeInfo")]
        [Description("Set this property to a valid filter expression if the persistent type supports active/inactive state")]
        [Editor("DevExpress.ExpressApp.Win.Core.ModelEditor.CriteriaModelEditorControl, DevExpress.ExpressApp.Win.v18.2, Version=18.2.3.0, Culture=neutral, PublicKeyToken=b88d1754d700e49a", typeof(UITypeEditor))]
        string GlobalSearchActiveCriteria { get; set; }
        /// <summary>
        /// The lookup offers only entries of Application.Views that are object views with a model
        /// class assignable from this class. The choice is stored by view id under the persisted
        /// name SearchResultsListViewId.
        /// </summary>
        [Description("The selected listview will be used for displaying search results of this persistent object type")]
        [Category("Global Search")]
        [DataSourceProperty("Application.Views")]
        [DataSourceCriteria("(AsObjectView Is Not Null) And (AsObjectView.ModelClass Is Not Null) And (IsAssignableFromViewModelClass('@This.TypeInfo', AsObjectView))")]
        [DevExpress.ExpressApp.Model.ModelPersistentName("SearchResultsListViewId")]
        IModelListView SearchResultsListView { get; set; }
    }

    #endregion

}
