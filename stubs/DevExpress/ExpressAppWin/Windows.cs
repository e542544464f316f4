// Stand-in for DevExpress XAF for WinForms (outside code, not available here): the plain WinForms shape of
// frames (a toolbar of the frame's active actions over its view: a list's grid, over its focused object's
// detail view in master-detail mode, or a detail view's editors one under the other), the windows views open in (popups with their OK/Cancel buttons), and the value
// editors of a detail view's members.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>A frame's toolbar (its active actions), its view, and (popups) a row of the popup actions (OK, Cancel).</summary>
    public class FramePanel : Panel
    {
        readonly ToolStrip toolbar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        readonly Panel content = new Panel { Dock = DockStyle.Fill };
        readonly FlowLayoutPanel popupButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36, Visible = false };
        readonly BarManager barManager = new BarManager();
        Frame frame;

        public FramePanel()
        {
            Dock = DockStyle.Fill;
            Controls.Add(content);
            Controls.Add(popupButtons);
            Controls.Add(toolbar);
        }
        public ToolStrip Toolbar { get { return toolbar; } }
        /// <summary>A key that is the Shortcut (e.g. "CtrlShiftS") of an active simple action of the frame or of the main window runs the action.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var action = frame?.Actions.Concat(frame.Application?.MainWindow?.Actions ?? Enumerable.Empty<ActionBase>()).OfType<SimpleAction>().FirstOrDefault(a => a.Active && a.Enabled && !string.IsNullOrEmpty(a.Shortcut)
                && (Keys)Enum.Parse(typeof(Keys), a.Shortcut.Replace("Ctrl", "Control,").Replace("Shift", "Shift,").Replace("Alt", "Alt,")) == keyData);
            if (action == null) return base.ProcessCmdKey(ref msg, keyData);
            Run(action, action.DoExecute);
            return true;
        }

        public void SetFrame(Frame frame)
        {
            if (this.frame != null) this.frame.ViewChanged -= Frame_ViewChanged;
            this.frame = frame;
            barManager.Form = this;
            frame.ViewChanged += Frame_ViewChanged;
            Frame_ViewChanged(frame, EventArgs.Empty);
        }

        void Frame_ViewChanged(object sender, EventArgs e)
        {
            foreach (var item in toolbar.Items.Cast<ToolStripItem>().ToList()) item.Dispose();
            popupButtons.Controls.Clear();
            content.Controls.Clear();
            var view = frame.View;
            if (view == null) return;
            // The ShowNavigationItem action gets no control in this stub, while XAF shows it as
            // the main window's navigation bar; popup actions go to the bottom button row instead
            // of the toolbar.
            foreach (var action in frame.Actions.Where(a => a.Id != "ShowNavigationItem"))
                if (action.Category == PredefinedCategory.PopupActions.ToString()) AddPopupButton(action);
                else toolbar.Items.Add(CreateToolbarItem(action));
            popupButtons.Visible = popupButtons.Controls.Count > 0;
            view.CreateControls();
            var detail = view as DetailView;
            var control = detail != null ? LayOut(detail) : view.Control as Control;
            if (control == null) return;
            control.Dock = DockStyle.Fill;
            var list = view as ListView;
            if (list?.Model?.MasterDetailMode == Persistent.Base.MasterDetailMode.ListViewAndDetailView) control = WithEditView(list, control);
            content.Controls.Add(control);
        }

        /// <summary>The list over the detail view of its current object (its EditView, following the focus).</summary>
        static Control WithEditView(ListView list, Control control)
        {
            var split = new SplitContainerControl { Dock = DockStyle.Fill, Horizontal = false, SplitterPosition = 220 };
            split.Panel1.Controls.Add(control);
            EventHandler show = (s, e) =>
            {
                foreach (var c in split.Panel2.Controls.Cast<Control>().ToList()) c.Dispose();
                if (list.EditView == null) return;
                list.EditView.CreateControls();
                var detail = LayOut(list.EditView);
                detail.Dock = DockStyle.Fill;
                split.Panel2.Controls.Add(detail);
            };
            list.EditViewChanged += show;
            show(list, EventArgs.Empty);
            return split;
        }

        /// <summary>Runs an action; a refusal (a broken rule, any error) is shown as a message.</summary>
        public static void Run(ActionBase action, Action run)
        {
            try { run(); }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                MessageBox.Show(ex.Message, action.Caption ?? action.Id, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        ToolStripItem CreateToolbarItem(ActionBase action)
        {
            ToolStripItem item;
            var choice = action as SingleChoiceAction;
            var parametrized = action as ParametrizedAction;
            if (parametrized != null)
            {
                var box = new ToolStripTextBox { ToolTipText = action.Caption };
                box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Run(action, () => parametrized.DoExecute(box.Text)); };
                item = box;
            }
            else if (choice != null && choice.Items.Count > 1)
            {
                var drop = new ToolStripDropDownButton(action.Caption ?? action.Id);
                drop.DropDownOpening += (s, e) =>
                {
                    drop.DropDownItems.Clear();
                    foreach (var i in choice.Items.ToList()) drop.DropDownItems.Add(i.Caption, null, (o, a) => Run(action, () => choice.DoExecute(i)));
                };
                drop.DropDownItems.Add("");
                item = drop;
            }
            else
            {
                var bar = BarActionItemsFactoryProvider.Instance.CreateBarActionItemsFactory(barManager).CreateItem(action);
                item = new ToolStripButton(action.Caption ?? action.Id) { ToolTipText = action.ToolTip };
                item.Click += (s, e) => Run(action, () => bar.Control.PerformClick());
                var check = bar.Control as BarCheckItem;
                if (check != null) { var button = (ToolStripButton)item; button.Checked = check.Checked; check.CheckedChanged += (s, e) => button.Checked = check.Checked; }
            }
            item.Name = action.Id;
            EventHandler update = (s, e) => { item.Visible = action.Active; item.Enabled = action.Enabled; };
            action.Changed += update;
            item.Disposed += (s, e) => action.Changed -= update;
            update(action, EventArgs.Empty);
            return item;
        }

        /// <summary>
        /// Only simple actions that are active when the view changes get a button, and the button
        /// does not follow later changes to the action's Active or Enabled state, whereas XAF's
        /// popup action buttons do.
        /// </summary>
        void AddPopupButton(ActionBase action)
        {
            var simple = action as SimpleAction;
            if (simple == null || !action.Active) return;
            var button = new Button { Text = action.Caption, Name = action.Id, AutoSize = true };
            button.Click += (s, e) => Run(action, simple.DoExecute);
            popupButtons.Controls.Add(button);
        }

        /// <summary>The detail view's items one under the other: a caption and its editor; then the nested lists across the width.</summary>
        static Control LayOut(DetailView view)
        {
            // Items are stacked in one fixed-width column, and nested lists are placed after all
            // other items; XAF instead arranges detail view items in a LayoutControl that follows
            // the view model's Layout node.
            int y = 8, width = 860;
            var panel = new Panel { AutoScroll = true, Width = width };
            foreach (var item in view.Items.OrderBy(i => i is ListPropertyEditor))
            {
                var control = item.Control as Control;
                if (control == null) continue;
                var label = new Label { Text = item.Caption ?? item.Id, AutoSize = false, Width = 200, Height = 20, Location = new Point(8, y + 3) };
                panel.Controls.Add(label);
                if (item is ListPropertyEditor)
                {
                    label.Font = new Font(label.Font, FontStyle.Bold);
                    y += 24;
                    control.SetBounds(8, y, width - 30, 200);
                }
                else control.SetBounds(215, y, width - 245, Math.Max(control.Height, 20));
                control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                panel.Controls.Add(control);
                y += control.Height + 6;
            }
            return panel;
        }
    }

    /// <summary>The form of a window showing a view (a detail view, or a popup with OK and Cancel).</summary>
    public class ViewFormTemplate : XtraForm, IWindowTemplate, IFrameTemplateHost
    {
        public ViewFormTemplate() { Size = new Size(900, 700); Controls.Add(FramePanel); StartPosition = FormStartPosition.CenterParent; }
        public FramePanel FramePanel { get; } = new FramePanel();
        public string Caption { get { return Text; } set { Text = value; } }
        public void SetFrame(Frame frame) { FramePanel.SetFrame(frame); }
    }

    /// <summary>Shows a new window's form: modal ones as dialogs. When it closes, the list it was opened from is read again.</summary>
    public class WinShowViewStrategy : ShowViewStrategyBase
    {
        Frame source;
        public WinShowViewStrategy(XafApplication application) : base(application) { }
        public override void ShowView(ShowViewParameters parameters, ShowViewSource source)
        {
            this.source = source?.SourceFrame;
            base.ShowView(parameters, source);
        }
        protected override void ShowWindow(Window window)
        {
            var from = source;
            var form = window.Context == TemplateContext.LookupWindow ? new LookupFormTemplate() : new ViewFormTemplate();
            window.SetTemplate(form);
            form.FormClosed += (s, e) =>
            {
                window.Close();
                if (from?.View is ListView && !from.View.IsDisposed) from.View.Refresh();
            };
            if (window.IsModal) form.ShowDialog(Application.MainWindow?.Template as Form);
            else form.Show(Application.MainWindow?.Template as Form);
        }
    }
}

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>A property editor whose control value is converted to the member's type when written.</summary>
    public abstract class ConvertingPropertyEditor : DXPropertyEditor
    {
        protected ConvertingPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override void WriteValueCore()
        {
            var value = Control.EditValue;
            var type = Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType;
            if (value is string && ((string)value).Length == 0 && type != typeof(string)) value = null;
            PropertyValue = value == null || type.IsInstanceOfType(value) ? value : type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
        }
    }

    /// <summary>Text in a TextEdit (a MemoEdit for long texts).</summary>
    public class StringPropertyEditor : ConvertingPropertyEditor
    {
        public StringPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            var size = MemberInfo.FindAttribute<DevExpress.Xpo.SizeAttribute>();
            return size != null && (size.Size > 255 || size.Size == DevExpress.Xpo.SizeAttribute.Unlimited) ? new MemoEdit { Height = 60 } : new TextEdit();
        }
    }

    /// <summary>A number in a SpinEdit.</summary>
    public class NumericPropertyEditor : ConvertingPropertyEditor
    {
        public NumericPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            var t = Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType;
            var spin = new SpinEdit();
            spin.Properties.IsFloatValue = t == typeof(double) || t == typeof(float) || t == typeof(decimal);
            return spin;
        }
    }

    public class BooleanPropertyEditor : ConvertingPropertyEditor
    {
        public BooleanPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() { return new CheckEdit(); }
    }

    /// <summary>One of the enumeration's values in a drop-down list.</summary>
    public class EnumPropertyEditor : ConvertingPropertyEditor
    {
        public EnumPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            var combo = new ComboBoxEdit();
            combo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            // The items are the raw enumeration values, shown by their ToString names, while XAF's
            // enum editor shows each value's display caption and image.
            foreach (var v in Enum.GetValues(Nullable.GetUnderlyingType(MemberInfo.MemberType) ?? MemberInfo.MemberType)) combo.Properties.Items.Add(v);
            return combo;
        }
    }

    /// <summary>An image in a PictureEdit; a double click loads one from a file.</summary>
    public class ImagePropertyEditor : ConvertingPropertyEditor
    {
        public ImagePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore()
        {
            var edit = new PictureEdit { Height = 160 };
            edit.Properties.SizeMode = PictureSizeMode.Zoom;
            edit.DoubleClick += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { Filter = "Images|*.jpg;*.jpeg;*.png;*.bmp;*.gif|All files|*.*" })
                    if (AllowEdit && dialog.ShowDialog() == DialogResult.OK) edit.EditValue = new Bitmap(Image.FromFile(dialog.FileName));
            };
            return edit;
        }
    }
}
