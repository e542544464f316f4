/*
 * Carries a request for a custom detail view. The calling view, the requested DetailViewType and
 * the current object are set at construction and are read-only. A handler answers by setting
 * DetailViewID and Handled.
 */
using System;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;


namespace FENNELIX.Base.ConditionalDetailViews
{
    public class ChooseCustomDetailViewEventArgs : EventArgs
    {
        private DetailViewType requestedDetailViewType;
        private View callingView;
        private object currentObject;

        public ChooseCustomDetailViewEventArgs(View callingView, DetailViewType requestedDetailViewType, object currentObject)
        {
            this.callingView = callingView;
            this.requestedDetailViewType = requestedDetailViewType;
            this.currentObject = currentObject;
            // Handled starts false, so a request that no handler answered can be told apart from
            // one that a handler took over.
            this.Handled = false;
        }

        public DetailViewType RequestedDetailViewType { get { return requestedDetailViewType; } }

        public View CallingView { get { return callingView; } }

        public object CurrentObject { get { return currentObject; } }

        public string DetailViewID { get; set; }

        public bool Handled { get; set; }
    }
}
