/*
 * Opens business objects in a new modal window from a SimpleAction and reports the result through
 * callbacks. Show edits an existing object, fetched into the object space, or a new one in a
 * detail view; the static ShowListSelection passes the objects selected in a list. When no object
 * space is given, one is created and handed to the view as its owner, and the dialog saves it on
 * accept. Show writes the callbacks, object space and close flag into the instance, and the dialog
 * handlers read them when the window closes.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;

namespace FENNELIX.Base.Utils
{
    public class ModalPopup<BOType>
    {
        BOType _ExistingObject;
        IObjectSpace _ObjectSpace;
        bool _CommitOnAccept;
        Action<BOType, IObjectSpace> _SuccessAction;
        Action _CancelAction;
        /// <summary>
        /// Set by accept or cancel; ViewClosed reads it to tell a window closed some other way and
        /// then runs the cancel path.
        /// </summary>
        bool dialogClosedNormally = false;
        /// <summary>
        /// True when Show created the object space; the dialog then saves on accept and the cancel
        /// path disposes it.
        /// </summary>
        bool ownsOS = false;
        string _DetailViewId;

        // constructor
        public ModalPopup(bool commitOnAccept = true, BOType existingObject = default(BOType),
            IObjectSpace existingOS = null, string detailViewId = null)
        {
            // Stored only; Show replaces the object and the object space when they are missing.
            _ExistingObject = existingObject;
            _ObjectSpace = existingOS;
            _CommitOnAccept = commitOnAccept;
            _DetailViewId = detailViewId;
        }

        public static void ShowListSelection(SimpleActionExecuteEventArgs actionArgs,
            string listViewId, Action<BOType[], IObjectSpace> successAction,
            CriteriaOperator filter = null, IObjectSpace os = null, Action cancelAction = null)
        {
            // The method is static, so its state lives in locals captured by the lambdas below.
            bool ownsOS = false;
            bool dialogClosedNormally = false;

            if (os == null)
            {
                os = actionArgs.Action.Application.CreateObjectSpace();
                ownsOS = true;
            }

            var cs = new CollectionSource(os, typeof(BOType));
            // The empty-collection criterion under the full text search key makes the list start
            // empty until the user searches; the search panel is switched on below.
            cs.Criteria["FullTextSearchCriteria"] = CollectionSourceBase.EmptyCollectionCriteria;
            if(!object.ReferenceEquals(filter, null))
                cs.Criteria["Filter"] = filter;
            // Passing ownsOS makes the list view dispose an object space created here.
            var lv = actionArgs.Action.Application.CreateListView(listViewId, cs, ownsOS);
            actionArgs.ShowViewParameters.CreateAllControllers = true;

            DialogController dlgController = new DialogController();
            // Saving on accept happens only for a space created here; a caller's space is left for
            // the caller.
            dlgController.SaveOnAccept = ownsOS;
            dlgController.CancelAction.ConfirmationMessage = null;

            dlgController.Accepting += (sender, e) =>
            {
                dialogClosedNormally = true;

                // Call back to the caller to have them validate/apply settings
                if (successAction != null)
                    successAction(e.AcceptActionArgs.SelectedObjects.OfType<BOType>().ToArray(), os);

                // An own object space is saved by the dialog and disposed by the list view that owns it
            };

            actionArgs.ShowViewParameters.Controllers.Add(dlgController);
            // The template is cast as soon as it is assigned; the LookupWindow context set below
            // is what this cast expects.
            dlgController.WindowTemplateChanged += (s, e) =>
            {
                ((ILookupPopupFrameTemplate)dlgController.Frame.Template).IsSearchEnabled = true;
            };

            actionArgs.ShowViewParameters.Context = TemplateContext.LookupWindow;
            actionArgs.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            actionArgs.ShowViewParameters.CreatedView = lv;
        }

        /// <summary>
        /// Show a popup window presenting an instance of the business object for editing, then calling back to the
        /// specified actions upon accept/cancel
        /// </summary>
        /// <param name="actionArgs">The event args from the calling action</param>
        /// <param name="successAction">A delegate to be run when the user accepts</param>
        /// <param name="cancelAction">An optional delegate to run if the user cancels the action</param>
        public void Show(SimpleActionExecuteEventArgs actionArgs, Action<BOType, IObjectSpace> successAction, Action cancelAction = null)
        {
            ownsOS = false;
            if (_ObjectSpace == null)
            {
                _ObjectSpace = actionArgs.Action.Application.CreateObjectSpace();
                ownsOS = true;
            }

            // A default value (null for reference types) means a new object is created; otherwise
            // the given object is fetched into the space the view uses.
            if (_ExistingObject == null)
            {
                _ExistingObject = _ObjectSpace.CreateObject<BOType>();
            }
            else
            {
                _ExistingObject = _ObjectSpace.GetObject<BOType>(_ExistingObject);

            }

            _SuccessAction = successAction;
            _CancelAction = cancelAction;
            DetailView dv;
            // Without a view id the application's default detail view for the object is used.
            if (string.IsNullOrEmpty(_DetailViewId))
                dv = actionArgs.Action.Application.CreateDetailView(_ObjectSpace, _ExistingObject, ownsOS);
            else
                dv = actionArgs.Action.Application.CreateDetailView(_ObjectSpace, _DetailViewId, ownsOS, _ExistingObject);


            actionArgs.ShowViewParameters.CreateAllControllers = true;


            DialogController dlgController = new DialogController();
            // Saving on accept happens only for a space Show created; a caller's space is
            // committed only through the commit flag.
            dlgController.SaveOnAccept = ownsOS;
            dlgController.CancelAction.ConfirmationMessage = null;

            dlgController.Accepting += dispatchDialog_Accepting;
            dlgController.Cancelling += dispatchDialog_Cancelling;
            dlgController.ViewClosed += dlgController_ViewClosed;

            actionArgs.ShowViewParameters.Controllers.Add(dlgController);

            actionArgs.ShowViewParameters.Context = TemplateContext.PopupWindow;
            actionArgs.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;

            actionArgs.ShowViewParameters.CreatedView = dv;

            // Reset on each Show, since ViewClosed treats false as a close without accept or
            // cancel.
            dialogClosedNormally = false;

        }

        void dlgController_ViewClosed(object sender, EventArgs e)
        {
            if (!dialogClosedNormally)
            {
                // A close without accept or cancel runs the same code as cancel: the cancel
                // callback and, for an own space, its disposal.
                dispatchDialog_Cancelling(null, null);
            }

        }

        void dispatchDialog_Cancelling(object sender, EventArgs e)
        {
            dialogClosedNormally = true;
            if (_CancelAction != null)
                _CancelAction();

            // Disposed only on cancel; after accept the space stays usable for the success
            // callback.
            if (ownsOS)
                _ObjectSpace.Dispose();

        }

        void dispatchDialog_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            var o = (BOType)e.AcceptActionArgs.CurrentObject;

            // Validates the object with the "Save" context before any commit.
            Validator.RuleSet.Validate(_ObjectSpace, o, "Save");

            // With an own space the commit flag and the dialog's save on accept both apply.
            if (_CommitOnAccept)
                _ObjectSpace.CommitChanges();

            // Set before the callback so the ViewClosed handler does not also run the cancel path.
            dialogClosedNormally = true;
            if (_SuccessAction != null)
                _SuccessAction(o, _ObjectSpace);
        }
    }
}
