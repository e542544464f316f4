/*
 * Computes the choice lists for a conditional detail view model node: which classes it may target
 * and which detail views it may open. Get_Classes walks up to the owning object view and offers
 * that view's class and every class derived from it. Get_DetailViews then offers the detail views
 * whose class is the chosen Class or one of its base classes, so the second list narrows as the
 * first is decided.
 */
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
namespace FENNELIX.Base {
    [DomainLogic(typeof(IConditionalDetailView))]
    public static class ConditionalDetailViewLogic {
        public static CalculatedModelNodeList<IModelClass> Get_Classes(IConditionalDetailView condDetailView) {
            CalculatedModelNodeList<IModelClass> result = new CalculatedModelNodeList<IModelClass>();
            if (condDetailView.Parent == null) {
                return result;
            }
            // Two levels up must be an object view that has a class; otherwise the list stays
            // empty.
            IModelObjectView parentView = condDetailView.Parent.Parent as IModelObjectView;
            if (parentView == null || parentView.ModelClass == null) {
                return result;
            }
            foreach (IModelClass item in condDetailView.Application.BOModel) {
                if (parentView.ModelClass.TypeInfo.IsAssignableFrom(item.TypeInfo)) {
                    result.Add(item);
                }
            }
            return result;
        }
        public static CalculatedModelNodeList<IModelObjectView> Get_DetailViews(IConditionalDetailView condDetailView) {
            var result = new CalculatedModelNodeList<IModelObjectView>();
            if (condDetailView.Class == null) {
                return result;
            }
            foreach (IModelDetailView view in condDetailView.Application.Views.OfType<IModelDetailView>()) {
                // Example: with Class set to Employee deriving from Person, detail views of
                // Employee and of Person qualify, but not those of a subclass of Employee.
                if (view.ModelClass != null && view.ModelClass.TypeInfo.IsAssignableFrom(condDetailView.Class.TypeInfo)) {
                    result.Add(view);
                }
            }
            return result;
        }
    }
}
