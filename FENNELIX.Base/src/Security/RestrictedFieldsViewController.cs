/*
 * Enforces property-level role restrictions through conditional appearance.
 * RoleRestrictionAttribute on a property names the roles allowed to use it and what other roles
 * see. When the controller activates for a non-admin user with roles, it hooks the
 * AppearanceController's rule collection. For each detail view item or list view column it reads
 * the member's attributes, and for every attribute whose allowed roles share none of the user's
 * roles it adds a RestrictedAppearanceRule that disables, hides or blanks that item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Actions;
using DevExpress.Utils;
using DevExpress.ExpressApp.DC;

namespace FENNELIX.Base.Security {
    /// <summary>
    /// Settable implementation of the appearance rule properties, so rules can be built in code per
    /// item; the generator assigns either Enabled or Visibility and leaves the other nullable
    /// settings null.
    /// </summary>
    public class RestrictedAppearanceRule : IAppearanceRuleProperties {
        #region Implementation of IAppearance

        public string AppearanceItemType { get; set; }
        public string Context { get; set; }
        public string Criteria { get; set; }
        public Type DeclaringType { get; set; }
        public string Method { get; set; }
        public string TargetItems { get; set; }
        public Color? BackColor { get; set; }
        public bool? Enabled { get; set; }
        public Color? FontColor { get; set; }
        public FontStyle? FontStyle { get; set; }
        public int Priority { get; set; }
        public ViewItemVisibility? Visibility { get; set; }
        #endregion
    }
    public class RestrictedFieldsViewController : ViewController {

        /// <summary>
        /// Set on each activation; OnDeactivated uses it to detach the rule handler.
        /// </summary>
        AppearanceController appearanceController;
        private IContainer components;

        public RestrictedFieldsViewController() {
            InitializeComponent();
            RegisterActions(components);
        }

        [Obsolete("Use SecuritySystemExtensions.IsCurrentUserAdmin() instead")]
        public static bool IsCurrentUserAdmin() {
            return SecuritySystemExtensions.IsCurrentUserAdmin();
        }

        void RestrictedFieldsViewController_Activated(object sender, EventArgs e) {
            // Without an AppearanceController the restriction cannot be applied, so the controller
            // switches itself off through its Active list.
            appearanceController = Frame.GetController<AppearanceController>();
            if (appearanceController == null) {
                Active["AppearanceController"] = false;
                return;
            }

            // Admins and users whose type does not expose roles get no handler, so none of their
            // items are restricted; the role cast in GenerateRestrictingAppearanceRule depends on
            // this check.
            if (SecuritySystem.CurrentUser is ISecurityUserWithRoles && View is ObjectView && !(IsCurrentUserAdmin())) {
                appearanceController.CollectAppearanceRules += appearanceController_CollectAppearanceRules;
            }
        }

        protected override void OnViewControlsCreated() {
        }

        protected override void OnDeactivated() {
            if (appearanceController != null)
                appearanceController.CollectAppearanceRules -= appearanceController_CollectAppearanceRules;
            base.OnDeactivated();
        }

        void appearanceController_CollectAppearanceRules(object sender, CollectAppearanceRulesEventArgs e) {
            if (this.View is DetailView) {
                DetailView detailView = (DetailView)View;
                // e.Name is the id of the item being styled; only property editors carry a member
                // to check, so other detail items are skipped.
                if (detailView.Model.Items[e.Name] is IModelPropertyEditor item) {
                    GenerateRestrictingAppearanceRule(item.PropertyName, item.ModelMember.MemberInfo, View as CompositeView, e.AppearanceRules);
                }
            } else if (View is ListView) {
                ListView listView = (ListView)View;
                // Columns are looked up by the same name; a name that is not a column returns null
                // and is skipped.
                IModelColumn column = listView.Model.Columns[e.Name];
                if (column != null) {
                    GenerateRestrictingAppearanceRule(column.PropertyName, column.ModelMember.MemberInfo, View as CompositeView, e.AppearanceRules);
                }
            }
        }

        private static void GenerateRestrictingAppearanceRule(string propertyPathName, IMemberInfo memberInfo, CompositeView view, List<IAppearanceRuleProperties> appearanceRules) {



            // For a member declared on a subclass of the view's type, a path prefixed with a type
            // in angle brackets is cut down to the text after the first '>'. Example:
            // "<Manager>Salary" has '>' at index 8, so Substring(9, 15 - 8 - 1) gives "Salary".
            if (memberInfo.Owner.Type.IsSubclassOf(view.ObjectTypeInfo.Type)) // IS CHILD PROPERTY
            {
                if (propertyPathName.Contains("<")) {
                    int pos = propertyPathName.IndexOf(">");
                    propertyPathName = propertyPathName.Substring(pos + 1, (propertyPathName.Length - pos) - 1);
                }               
            }


            // Each attribute is handled on its own, so a property with several attributes can
            // receive several rules.
            IEnumerable<RoleRestrictionAttribute> attrs = memberInfo.FindAttributes<RoleRestrictionAttribute>();
            foreach (RoleRestrictionAttribute restr in attrs) {

                // A rule is added only when none of the user's role names appears in AllowedRoles;
                // the comparison is exact and case-sensitive.
                if ((!((ISecurityUserWithRoles)SecuritySystem.CurrentUser).Roles.
                    Any(r => restr.AllowedRoles.Contains(r.Name)))) {
                    // ReadOnly keeps the item in place but disables it through Enabled = false.
                    if (restr.RestrictionForOtherRoles == OtherRolesAccessType.ReadOnly) {
                        appearanceRules.Add(new RestrictedAppearanceRule {
                            DeclaringType = view.ObjectTypeInfo.Type,
                            Enabled = false,
                            AppearanceItemType = "ViewItem",
                            TargetItems = propertyPathName,
                            Criteria = "",
                            Context = "Any"
                        });
                    } else {
                        // Every value other than ReadOnly leads here: ShowEmptySpace keeps a blank
                        // gap in the layout, and any other value hides the item.
                        appearanceRules.Add(new RestrictedAppearanceRule {
                            DeclaringType = view.ObjectTypeInfo.Type,
                            Visibility = restr.RestrictionForOtherRoles == OtherRolesAccessType.ShowEmptySpace ? ViewItemVisibility.ShowEmptySpace : ViewItemVisibility.Hide,
                            AppearanceItemType = "ViewItem",
                            TargetItems = propertyPathName,
                            Criteria = "",
                            Context = "Any"
                        });
                    }
                }
            }
        }
        #region Controller methods
        void RestrictedFieldsViewController_ViewControlsCreated(object sender, EventArgs e) {
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.ViewControlsCreated += new EventHandler(RestrictedFieldsViewController_ViewControlsCreated);
            this.Activated += new EventHandler(RestrictedFieldsViewController_Activated);
        }

    }
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
    public class RoleRestrictionAttribute : Attribute {
        public RoleRestrictionAttribute(string allowedRoles, OtherRolesAccessType restrictionForOtherRoles) {
            // Splits on commas and semicolons and drops empty entries without trimming:
            // "Admin;Sales," gives Admin and Sales, while "Admin, Sales" gives Admin and " Sales"
            // with a leading space.
            AllowedRoles = allowedRoles.Split(new string[] { ",", ";" }, StringSplitOptions.RemoveEmptyEntries);
            RestrictionForOtherRoles = restrictionForOtherRoles;
        }
        public string[] AllowedRoles { get; set; }
        public OtherRolesAccessType RestrictionForOtherRoles { get; set; }
    }
}
