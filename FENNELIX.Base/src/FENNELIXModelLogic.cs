/*
 * Supplies computed default values for the custom model properties on class and list view nodes
 * through XAF domain logic. Global search settings are read from a GlobalSearchAttribute on the
 * class type, and the search result view falls back to the class's default list view. The list
 * view nested search and open options take the owning class node's DefaultListView_* values.
 * ManualReorderProperties offers integer members as candidates.
 */
using System;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

namespace FENNELIX.Base {
    [DomainLogic(typeof(IXPPModelClass))]
    public static class FENNELIXModelClassLogic {
        public static bool Get_GlobalSearchEnabled(IXPPModelClass fennelixNode) {
            IModelClass modelClass = fennelixNode as IModelClass;
            bool result = false;
            if (modelClass != null) {
                DevExpress.ExpressApp.DC.ITypeInfo ti = modelClass.TypeInfo;
                if (ti != null) {
                    // The lookup here passes false while the criteria lookup below passes true, so
                    // the two can differ in which attributes they find.
                    FENNELIX.Utils.GlobalSearch.GlobalSearchAttribute gsa = ti.FindAttribute<FENNELIX.Utils.GlobalSearch.GlobalSearchAttribute>(false);
                    if (gsa != null) {
                        // Without the attribute or without type info the value defaults to false;
                        // the criteria below default to an empty string.
                        result = gsa.Enabled;
                    }
                }
            }
            return result;
        }
        public static string Get_GlobalSearchActiveCriteria(IXPPModelClass fennelixNode) {
            IModelClass modelClass = fennelixNode as IModelClass;
            string result = string.Empty;
            if (modelClass != null) {
                DevExpress.ExpressApp.DC.ITypeInfo ti = modelClass.TypeInfo;
                if (ti != null) {
                    FENNELIX.Utils.GlobalSearch.GlobalSearchAttribute gsa = ti.FindAttribute<FENNELIX.Utils.GlobalSearch.GlobalSearchAttribute>(true);
                    if (gsa != null) {
                        result = gsa.ActiveCriteria;
                    }
                }
            }
            return result;
        }
        public static IModelListView Get_SearchResultsListView(IXPPModelClass fennelixNode) {
            IModelClass modelClass = (IModelClass)fennelixNode;
            return modelClass.DefaultListView;
        }
    }

    [DomainLogic(typeof(IXPPModelListView))]
    public static class FENNELIXModelListViewLogic {
        public static bool Get_NestedTextSearch(IXPPModelListView item) {
            IModelListView listView = item as IModelListView;
            if (listView != null) {
                // The default follows the list view's class node, so
                // DefaultListView_NestedTextSearch set on a class carries over to its list views;
                // the same holds for MasterDetailEnableOpen below.
                return (listView.ModelClass as IXPPModelClass).DefaultListView_NestedTextSearch;
            }
            return false;
        }
        public static bool Get_MasterDetailEnableOpen(IXPPModelListView item) {
            IModelListView listView = item as IModelListView;
            return listView != null ? (listView.ModelClass as IXPPModelClass).DefaultListView_MasterDetailEnableOpen : false;

        }       
        public static CalculatedModelNodeList<IModelMember> Get_ManualReorderProperties(IXPPModelListView item) {
            CalculatedModelNodeList<IModelMember> modelMembers = new CalculatedModelNodeList<IModelMember>();
            IModelListView listView = item as IModelListView;

            IModelClass mc = listView.ModelClass;
            // Walks from the view's class up through BaseClass until null, so members declared on
            // the class come before those of its ancestors. Only members whose type is exactly
            // Int32 qualify, so a nullable int or a long is left out.
            while (mc != null) {
                foreach (IModelMember mm in mc.OwnMembers) {
                    if (mm.Type == typeof(System.Int32)) {
                        modelMembers.Add(mm);
                    }

                }
                mc = mc.BaseClass;

            }
            return modelMembers;

        }
    }
}
