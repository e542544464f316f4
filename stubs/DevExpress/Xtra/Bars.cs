// Stand-in for DevExpress XtraBars (incl. Ribbon and Docking2010) and XtraRichEdit (outside code, not
// available here): bar items, the ribbon form, a document manager showing forms as tabs, a rich text box.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars {
	public class BarManager : Component {
		public BarManager() { }
		public BarManager(IContainer container) { container?.Add(this); }
		public Control Form { get; set; }
		public List<BarItem> Items { get; } = new List<BarItem>();
	}

	public class ItemClickEventArgs : EventArgs {
		public ItemClickEventArgs(BarItem item) { Item = item; }
		public BarItem Item { get; }
	}
	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	/// <summary>A command of a bar; PerformClick raises ItemClick as a click on its button would.</summary>
	public class BarItem : Component {
		public BarItem() { }
		public BarItem(BarManager manager) { Manager = manager; manager?.Items.Add(this); }
		public BarManager Manager { get; set; }
		public string Caption { get; set; }
		public string Hint { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public object Tag { get; set; }
		public Image Glyph { get; set; }
		public event ItemClickEventHandler ItemClick;
		public virtual void PerformClick() { if (Enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this)); }
	}
	public class BarButtonItem : BarItem {
		public BarButtonItem() { }
		public BarButtonItem(BarManager manager, string caption) : base(manager) { Caption = caption; }
	}
	public class BarCheckItem : BarItem {
		bool isChecked;
		public BarCheckItem() { }
		public BarCheckItem(BarManager manager) : base(manager) { }
		public bool Checked { get => isChecked; set { if (isChecked == value) return; isChecked = value; CheckedChanged?.Invoke(this, new ItemClickEventArgs(this)); } }
		public event ItemClickEventHandler CheckedChanged;
		public override void PerformClick() { if (Enabled) Checked = !Checked; base.PerformClick(); }
	}
}

namespace DevExpress.XtraBars.Ribbon {
	public class RibbonForm : XtraEditors.XtraForm { }
}

namespace DevExpress.XtraBars.Docking2010 {
	using DevExpress.XtraBars.Docking2010.Views;
	/// <summary>Shows documents (forms or controls) as tabs of a TabControl inside ContainerControl.</summary>
	public class DocumentManager : Component {
		public DocumentManager() { View = new BaseView(this); }
		public DocumentManager(IContainer container) : this() { container?.Add(this); }
		public Control ContainerControl { get; set; }
		public BaseView View { get; }
	}
}

namespace DevExpress.XtraBars.Docking2010.Views {
	public class DocumentProperties {
		public DefaultBoolean UseFormIconAsDocumentImage { get; set; }
	}
	public class BaseDocument {
		internal BaseDocument(DocumentManager manager, Control control) { Manager = manager; Control = control; }
		public DocumentManager Manager { get; }
		public Control Control { get; }
		public string Caption { get => Control.Text; set => Control.Text = value; }
		public Image Image { get; set; }
		public int ImageIndex { get; set; } = -1;
		public object Tag { get; set; }
		public DocumentProperties Properties { get; } = new DocumentProperties();
		internal TabPage Page;
	}

	public class BaseView {
		readonly DocumentManager manager;
		TabControl tabs;
		readonly List<BaseDocument> documents = new List<BaseDocument>();
		internal BaseView(DocumentManager manager) { this.manager = manager; }
		public DocumentManager Manager => manager;
		public IList<BaseDocument> Documents => documents.AsReadOnly();
		/// <summary>
		/// This list stays empty because nothing in this stub floats a document; in the library it
		/// holds the documents moved out of the view into floating windows.
		/// </summary>
		public IList<BaseDocument> FloatDocuments { get; } = new List<BaseDocument>();

		public BaseDocument AddDocument(Control control) {
			var doc = new BaseDocument(manager, control);
			documents.Add(doc);
			if (control is Form f) {
				f.TopLevel = false;
				f.FormBorderStyle = FormBorderStyle.None;
				f.FormClosed += (s, e) => RemoveDocument(doc);
			}
			control.Dock = DockStyle.Fill;
			var host = manager.ContainerControl;
			// Without a ContainerControl the document is only listed and never shown, while the
			// library's manager can host documents as MDI children of its MdiParent form.
			if (host != null) {
				if (tabs == null) host.Controls.Add(tabs = new TabControl { Dock = DockStyle.Fill });
				doc.Page = new TabPage(control.Text);
				control.TextChanged += (s, e) => doc.Page.Text = control.Text;
				doc.Page.Controls.Add(control);
				tabs.TabPages.Add(doc.Page);
				tabs.SelectedTab = doc.Page;
			}
			return doc;
		}
		public void ActivateDocument(Control control) {
			var doc = documents.FirstOrDefault(d => d.Control == control);
			if (doc?.Page != null) tabs.SelectedTab = doc.Page;
			control.Focus();
		}
		void RemoveDocument(BaseDocument doc) {
			documents.Remove(doc);
			if (doc.Page != null) { tabs.TabPages.Remove(doc.Page); doc.Page.Dispose(); }
		}
	}
}

namespace DevExpress.XtraRichEdit {
	public class RichEditView {
		readonly Control owner;
		internal RichEditView(Control owner) { this.owner = owner; }
		public Color BackColor { get => owner.BackColor; set => owner.BackColor = value; }
	}
	public class RichEditControl : RichTextBox {
		public RichEditControl() { ActiveView = new RichEditView(this); }
		public RichEditView ActiveView { get; }
	}
}
