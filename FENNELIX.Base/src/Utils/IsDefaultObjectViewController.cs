/*
 * Keeps an IsDefault flag on objects whose type implements IDefaultObject. The Make Default action
 * clears the flag on every object of the view's type from the object space, sets it on the current
 * object and commits. An object created through the frame's NewObjectViewController gets the flag
 * when no object of its type already has it. Deleting a flagged object hands the flag to another
 * object of the view's type that is not in the same deletion. The action is shown only when the
 * user may edit IsDefault on the current object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.ExpressApp.SystemModule;
using FENNELIX.Utils.Misc;

namespace FENNELIX.Base.Utils
{
    public class IsDefaultObjectViewController : ViewController
    {
        private NewObjectViewController newCtrl;
        private IContainer components;
        private SimpleAction makeDefaultAction;

        public IsDefaultObjectViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            // The controller activates only for views whose object type implements IDefaultObject.
            TargetObjectType = typeof(IDefaultObject);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            View.CurrentObjectChanged += View_CurrentObjectChanged;
            // Called once directly so the action's right check matches the object that is current
            // at activation, not only after the next change.
            View_CurrentObjectChanged(this, EventArgs.Empty);

            View.ObjectSpace.ObjectDeleted += ObjectSpace_ObjectDeleted;
            newCtrl = Frame.GetController<NewObjectViewController>();
            // Only objects created through this controller's New action are seen here.
            newCtrl.ObjectCreated += newCtrl_ObjectCreated;
        }

        private void newCtrl_ObjectCreated(object sender, ObjectCreatedEventArgs e)
        {
            if (e.CreatedObject is IDefaultObject)
            {
                var defaultObj = ObjectSpace.FindObject(
                    e.CreatedObject.GetType(),
                    CriteriaOperator.Parse("IsDefault == true"));
                // Example: the first object created of a type becomes the default; later ones keep
                // whatever IsDefault they were created with.
                if (defaultObj == null)
                {
                    (e.CreatedObject as IDefaultObject).IsDefault = true;
                }
            }
        }

        private void ObjectSpace_ObjectDeleted(object sender, ObjectsManipulatingEventArgs e)
        {
            foreach (var obj in e.Objects.OfType<IDefaultObject>())
            {
                if (obj.IsDefault)
                {
                    // Takes the first object of the view's type outside the deleted batch; if the
                    // whole set is deleted, no object receives the flag.
                    var newDefault = ObjectSpace.GetObjects(View.ObjectTypeInfo.Type).OfType<IDefaultObject>().FirstOrDefault(i => !e.Objects.Contains(i));
                    if (newDefault != null)
                    {
                        newDefault.IsDefault = true;
                    }
                }
            }
        }

        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            // The "Rights" key hides the action when IsDefault on the current object may not be
            // edited.
            makeDefaultAction.Active["Rights"] = DevExpress.ExpressApp.DataManipulationRight.CanEdit(View.ObjectTypeInfo.Type, "IsDefault", View.CurrentObject, null, View.ObjectSpace);
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

        }

        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= View_CurrentObjectChanged;
            View.ObjectSpace.ObjectDeleted -= ObjectSpace_ObjectDeleted;

            if (newCtrl != null)
            {
                newCtrl.ObjectCreated -= newCtrl_ObjectCreated;
            }
            base.OnDeactivated();
        }

        private void makeDefaultAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Every object of the view's type in the space is cleared first, so the previous
            // default loses its flag before the current one gains it.
            foreach (IDefaultObject obj in ObjectSpace.GetObjects(View.ObjectTypeInfo.Type).OfType<IDefaultObject>())
            {
                obj.IsDefault = false;
            }

            (View.CurrentObject as IDefaultObject).IsDefault = true;
            // Committed at once, together with any other pending changes in the object space.
            View.ObjectSpace.CommitChanges();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// TargetObjectsCriteria below limits the action to records that are not already the
        /// default.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            makeDefaultAction = new SimpleAction(components);
            makeDefaultAction.Caption = "Make Default";
            makeDefaultAction.Category = "RecordEdit";
            makeDefaultAction.ConfirmationMessage = null;
            makeDefaultAction.Id = "MakeDefault";
            makeDefaultAction.ImageName = "MakeDefault";
            makeDefaultAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            makeDefaultAction.TargetObjectsCriteria = "IsDefault == false";
            makeDefaultAction.ToolTip = "Marks the current record as the default record of its type.";
            makeDefaultAction.Execute += makeDefaultAction_Execute;
        }
    }
}
