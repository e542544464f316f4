/*
 * Edits a string property with a field picker whose class type comes from another property of the
 * current XPO object. The edited property must carry ClassMemberEditorSettingsAttribute, whose
 * TypePropertyName names the property holding that Type. UpdateChoice reruns when the control is
 * created, when the current object changes and whenever that object raises Changed, so the picker
 * follows edits to the type property.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using FENNELIX.Utils.Misc;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.DC;
using System.Linq;

namespace FENNELIX.Base.Win.PropertyEditors {
    [PropertyEditor(typeof(string), "ClassMemberEditor", false)]
    public class FieldPickerPropertyEditor : DXPropertyEditor{
        private FENNELIXFieldPicker control;
        private XPBaseObject currentObj;
        public FieldPickerPropertyEditor(Type type, IModelMemberViewItem model) :
            base(type, model)
        {
        }        

        protected override object CreateControlCore() {
            control = new FENNELIXFieldPicker();
            // Members can only be chosen from the picker, not typed.
            control.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            UpdateChoice();
            return control;
        }

        private void UpdateChoice() {
            if(control == null) {
                return;
            }
            if(currentObj != null) {
                // Detaching first keeps one handler per object as UpdateChoice runs repeatedly.
                currentObj.Changed -= new ObjectChangeEventHandler(object_ContentChanged);
            }
            if(CurrentObject is XPBaseObject) {
                ClassMemberEditorSettingsAttribute settings = CurrentObject.GetType().GetProperty(PropertyName).GetCustomAttributes(typeof(ClassMemberEditorSettingsAttribute), true).FirstOrDefault() as ClassMemberEditorSettingsAttribute;
                // Without the attribute the editor stays unsubscribed and the picker keeps its
                // previous class type.
                if(settings == null) return; 
                currentObj = CurrentObject as XPBaseObject;
                currentObj.Changed += new ObjectChangeEventHandler(object_ContentChanged);
                // The named property must hold a Type, or this cast throws.
                Type objType = (Type)currentObj.GetType().GetProperty(settings.TypePropertyName).GetValue(currentObj);
                // A null type leaves the picker's previous class type in place.
                if(objType != null) {
                    control.Properties.ClassType = objType;
                    control.ResetClassType();
                }
            }
        }

        protected override void OnCurrentObjectChanged() {
            base.OnCurrentObjectChanged();
            UpdateChoice();
        }

        void object_ContentChanged(object sender, ObjectChangeEventArgs e) {
            UpdateChoice();
        }        

        protected override void Dispose(bool disposing) {
            if(currentObj != null) {
                currentObj.Changed -= new ObjectChangeEventHandler(object_ContentChanged);
            }
            base.Dispose(disposing);
        }

    }
}
