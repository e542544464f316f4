// Stand-in for DevExpress XtraEditors (outside code, not available here): the editors' settings
// objects ("repository items") and the small types of XtraEditors.Controls and ViewInfo.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls {
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
	public enum PictureSizeMode { Clip, Stretch, Zoom, StretchHorizontal, StretchVertical, Squeeze }
	public enum ShowDropDown { SingleClick, DoubleClick, Never }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
	public enum HotTrackSelectMode { SelectItemOnHotTrack, SelectItemOnHotTrackEx, SelectItemOnClick }
	public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Undo, Redo, Delete, Search, Clear, Combo, DropDown, Ellipsis, SpinUp, SpinDown }

	public class EditorButton {
		bool visible = true;
		internal Action Changed;
		public EditorButton() : this(ButtonPredefines.Ellipsis) { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		public ButtonPredefines Kind { get; set; }
		public string Caption { get; set; }
		public object Tag { get; set; }
		public string ToolTip { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get => visible; set { visible = value; Changed?.Invoke(); } }
		internal string Glyph => !string.IsNullOrEmpty(Caption) ? Caption
			: Kind == ButtonPredefines.Close || Kind == ButtonPredefines.Delete || Kind == ButtonPredefines.Clear ? "×"
			: Kind == ButtonPredefines.Combo || Kind == ButtonPredefines.DropDown || Kind == ButtonPredefines.Down ? "▼"
			: Kind == ButtonPredefines.Plus ? "+" : Kind == ButtonPredefines.Minus ? "-" : "…";
	}

	public class EditorButtonCollection : Collection<EditorButton> {
		internal event Action Changed;
		void Hook(EditorButton b) { if (b != null) b.Changed = () => Changed?.Invoke(); }
		protected override void InsertItem(int index, EditorButton item) { Hook(item); base.InsertItem(index, item); Changed?.Invoke(); }
		protected override void SetItem(int index, EditorButton item) { Hook(item); base.SetItem(index, item); Changed?.Invoke(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
		public void AddRange(EditorButton[] buttons) { foreach (var b in buttons) Add(b); }
	}

	public class ButtonPressedEventArgs : EventArgs {
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }
		public EditorButton Button { get; }
	}
	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ItemCheckEventArgs : EventArgs {
		public ItemCheckEventArgs(int index, CheckState state) { Index = index; State = state; }
		public int Index { get; }
		public CheckState State { get; }
	}
	public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

	public class ListBoxItem {
		public ListBoxItem(object value) { Value = value; }
		public object Value { get; set; }
		public override string ToString() => Value?.ToString() ?? "";
	}
	public class CheckedListBoxItem : ListBoxItem {
		string description;
		internal Control Owner;
		public CheckedListBoxItem(object value) : base(value) { }
		public string Description { get => description; set { description = value; Owner?.Invalidate(); } }
		public override string ToString() => description ?? base.ToString();
	}

	public class ComboBoxItemCollection : Collection<object> {
		internal event Action Changed;
		protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Changed?.Invoke(); }
		protected override void SetItem(int index, object item) { base.SetItem(index, item); Changed?.Invoke(); }
		protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
		protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
		public void AddRange(object[] items) { foreach (var i in items) Add(i); }
	}
}

namespace DevExpress.XtraEditors.Mask {
	public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }
	public class MaskProperties {
		public string EditMask { get; set; }
		public MaskType MaskType { get; set; }
		public bool UseMaskAsDisplayFormat { get; set; }
	}
}

namespace DevExpress.XtraEditors.Repository {
	using DevExpress.XtraEditors.Mask;

	/// <summary>Settings of an editor; PropertiesChanged tells the editor to apply them.</summary>
	public class RepositoryItem : Component, ISupportInitialize {
		bool readOnly; BorderStyles border = BorderStyles.Default;
		public RepositoryItem() {
			Appearance.Changed += (s, e) => OnPropertiesChanged();
			AppearanceFocused.Changed += (s, e) => OnPropertiesChanged();
		}
		internal BaseEdit OwnerEdit;
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
		public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
		public BorderStyles BorderStyle { get => border; set { border = value; OnPropertiesChanged(); } }
		public bool AutoHeight { get; set; } = true;
		public bool AllowFocused { get; set; } = true;
		public event EventHandler PropertiesChanged;
		public event EventHandler EditValueChanged;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseMove;
		/// <summary>
		/// BeginInit does nothing in this stub, so every setter called between BeginInit and
		/// EndInit still raises PropertiesChanged at once, and EndInit raises it once more; in
		/// DevExpress the item counts as loading until EndInit, and its change notifications wait
		/// until then.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { OnPropertiesChanged(); }
		protected internal void OnPropertiesChanged() {
			PropertiesChanged?.Invoke(this, EventArgs.Empty);
			OwnerEdit?.OnPropertiesChanged();
		}
		internal void RaiseEditValueChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);
		internal void RaiseMouseDown(object sender, MouseEventArgs e) => MouseDown?.Invoke(sender, e);
		internal void RaiseMouseMove(object sender, MouseEventArgs e) => MouseMove?.Invoke(sender, e);
	}

	public class RepositoryItemTextEdit : RepositoryItem {
		public MaskProperties Mask { get; } = new MaskProperties();
	}
	public class RepositoryItemMemoEdit : RepositoryItemTextEdit { }

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit {
		TextEditStyles style;
		public RepositoryItemButtonEdit() { Buttons.Changed += OnPropertiesChanged; }
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get => style; set { style = value; OnPropertiesChanged(); } }
	}

	public class RepositoryItemPopupBase : RepositoryItemButtonEdit {
		public RepositoryItemPopupBase() { Buttons.Add(new EditorButton(ButtonPredefines.Combo)); }
		public ShowDropDown ShowDropDown { get; set; }
	}
	public class RepositoryItemDateEdit : RepositoryItemPopupBase { }
	public class RepositoryItemComboBox : RepositoryItemPopupBase {
		public RepositoryItemComboBox() { Items.Changed += OnPropertiesChanged; }
		public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
	}

	public enum TimeEditStyle { SpinButtons, TouchUI }
	public class RepositoryItemTimeEdit : RepositoryItemTextEdit {
		public TimeEditStyle TimeEditStyle { get; set; }
	}

	public class RepositoryItemSpinEdit : RepositoryItemTextEdit {
		public decimal MinValue { get; set; }
		public decimal MaxValue { get; set; }
		public decimal Increment { get; set; } = 1;
		public bool IsFloatValue { get; set; } = true;
	}

	public class RepositoryItemCheckEdit : RepositoryItem {
		string caption; HorzAlignment glyph;
		public string Caption { get => caption; set { caption = value; OnPropertiesChanged(); } }
		public HorzAlignment GlyphAlignment { get => glyph; set { glyph = value; OnPropertiesChanged(); } }
	}

	public class PictureEditCaption {
		string text;
		internal Action Changed;
		public PictureEditCaption() { Appearance.Changed += (s, e) => Changed?.Invoke(); }
		public string Text { get => text; set { text = value; Changed?.Invoke(); } }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}
	public class RepositoryItemPictureEdit : RepositoryItem {
		PictureSizeMode sizeMode;
		public RepositoryItemPictureEdit() { Caption.Changed = OnPropertiesChanged; }
		public PictureSizeMode SizeMode { get => sizeMode; set { sizeMode = value; OnPropertiesChanged(); } }
		public PictureEditCaption Caption { get; } = new PictureEditCaption();
	}

	public class TrackBarLabel {
		public TrackBarLabel(string label, int value) { Label = label; Value = value; }
		public string Label { get; set; }
		public int Value { get; set; }
	}
	public class RepositoryItemTrackBar : RepositoryItem {
		int min, max = 10;
		public int Minimum { get => min; set { min = value; OnPropertiesChanged(); } }
		public int Maximum { get => max; set { max = value; OnPropertiesChanged(); } }
		public int TickFrequency { get; set; } = 1;
		public int LargeChange { get; set; } = 5;
		public int SmallChange { get; set; } = 1;
		public bool ShowValueToolTip { get; set; }
		public bool ShowLabels { get; set; }
		public bool ShowLabelsForHiddenTicks { get; set; }
		public List<TrackBarLabel> Labels { get; } = new List<TrackBarLabel>();
	}
}

namespace DevExpress.XtraEditors.ViewInfo {
	public enum EditHitTest { None, Button, MarkHotZone, Track, Label }
	public class EditHitInfo {
		public EditHitTest HitTest { get; set; }
	}
	public class BaseEditViewInfo {
		public BaseEditViewInfo(BaseEdit edit) { Edit = edit; }
		public BaseEdit Edit { get; }
		public EditHitInfo HotInfo { get; } = new EditHitInfo();
		public EditHitInfo PressedInfo { get; } = new EditHitInfo();
		public Point ControlToClient(Point p) => p;
	}
	/// <summary>The track bar's geometry: where the track runs and which value a point means.</summary>
	public class TrackBarViewInfo : BaseEditViewInfo {
		public TrackBarViewInfo(TrackBarControl edit) : base(edit) { }
		TrackBarControl Bar => (TrackBarControl)Edit;
		public int ValueFromPoint(Point p) {
			var r = Bar.TrackRect;
			var pr = Bar.Properties;
			double f = r.Width <= 0 ? 0 : (p.X - r.Left) / (double)r.Width;
			return (int)Math.Round(pr.Minimum + Math.Max(0, Math.Min(1, f)) * (pr.Maximum - pr.Minimum));
		}
	}
}
