// Stand-in for DevExpress XtraEditors (outside code, not available here): the value editors. Most
// host a WinForms control (TextBox, ComboBox, CheckBox, ...); PictureEdit and TrackBarControl draw themselves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;

namespace DevExpress.XtraEditors {
	/// <summary>Base of the editors: an EditValue, settings in Properties, an optional hosted control.</summary>
	public class BaseEdit : ControlBase {
		readonly RepositoryItem properties;
		object editValue;
		bool showing;
		protected Control Inner;
		Color? colorBeforeFocus;

		public BaseEdit() {
			properties = CreateRepositoryItem();
			properties.OwnerEdit = this;
		}
		protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();
		protected override Size DefaultSize => new Size(100, 20);
		public RepositoryItem Properties => properties;
		public UserLookAndFeel LookAndFeel => properties.LookAndFeel;
		public bool ReadOnly { get => properties.ReadOnly; set => properties.ReadOnly = value; }
		public BorderStyles BorderStyle { get => properties.BorderStyle; set => properties.BorderStyle = value; }

		public event EventHandler EditValueChanged;
		public virtual object EditValue {
			get => editValue;
			set { if (Equals(editValue, value)) return; editValue = value; OnEditValueChanged(); }
		}
		/// <summary>Stores a value coming from the hosted control and raises EditValueChanged.</summary>
		protected void SetValueFromInner(object value) {
			if (showing || Equals(editValue, value)) return;
			editValue = value;
			RaiseEditValueChanged();
		}
		protected virtual void OnEditValueChanged() {
			showing = true;
			try { ShowValue(editValue); } finally { showing = false; }
			RaiseEditValueChanged();
		}
		void RaiseEditValueChanged() {
			EditValueChanged?.Invoke(this, EventArgs.Empty);
			properties.RaiseEditValueChanged(this);
			Invalidate();
		}
		/// <summary>Puts a value set in code into the hosted control.</summary>
		protected virtual void ShowValue(object value) { }

		protected void Host(Control inner) {
			Inner = inner;
			inner.Dock = DockStyle.Fill;
			Controls.Add(inner);
			inner.MouseDown += (s, e) => OnMouseDown(e);
			inner.MouseMove += (s, e) => OnMouseMove(e);
			inner.MouseUp += (s, e) => OnMouseUp(e);
			inner.Click += (s, e) => OnClick(e);
			inner.KeyDown += (s, e) => OnKeyDown(e);
		}

		protected internal virtual void OnPropertiesChanged() {
			properties.Appearance.ApplyTo(this);
			if (Inner != null) {
				if (properties.Appearance.Font != null) Inner.Font = properties.Appearance.Font;
				if (!properties.Appearance.ForeColor.IsEmpty) Inner.ForeColor = properties.Appearance.ForeColor;
				if (properties.Appearance.BackColor.A == 255) Inner.BackColor = properties.Appearance.BackColor;
			}
			Invalidate();
		}

		public virtual BaseEditViewInfo GetViewInfo() => new BaseEditViewInfo(this);
		public void SendKey(KeyEventArgs e) => OnKeyDown(e);

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Inner?.Focus(); }
		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			var f = properties.AppearanceFocused;
			if (!f.Options.UseBackColor || f.BackColor.IsEmpty) return;
			var target = Inner ?? this;
			colorBeforeFocus = target.BackColor;
			target.BackColor = f.BackColor;
		}
		protected override void OnLeave(EventArgs e) {
			base.OnLeave(e);
			if (colorBeforeFocus != null) (Inner ?? this).BackColor = colorBeforeFocus.Value;
			colorBeforeFocus = null;
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			var a = DXMouseEventArgs.GetMouseArgs(e);
			properties.RaiseMouseDown(this, a);
			if (!a.Handled) base.OnMouseDown(a);
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			var a = DXMouseEventArgs.GetMouseArgs(e);
			properties.RaiseMouseMove(this, a);
			if (!a.Handled) base.OnMouseMove(a);
		}
	}

	public class TextEdit : BaseEdit {
		protected readonly TextBox Box = new TextBox();
		public TextEdit() {
			Host(Box);
			Box.TextChanged += (s, e) => OnBoxTextChanged();
			Height = Box.PreferredHeight;
		}
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
		public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
		public override string Text { get => Box.Text; set => Box.Text = value; }
		protected override void ShowValue(object value) => Box.Text = Convert.ToString(value);
		/// <summary>Typed text becomes the value (a date edit's value is a date).</summary>
		protected virtual void OnBoxTextChanged() => SetValueFromInner(Box.Text);
		protected internal override void OnPropertiesChanged() {
			base.OnPropertiesChanged();
			Box.ReadOnly = Properties.ReadOnly || (Properties as RepositoryItemButtonEdit)?.TextEditStyle > TextEditStyles.Standard;
		}
	}

	public class MemoEdit : TextEdit {
		public MemoEdit() { Box.Multiline = true; Box.AcceptsReturn = true; Box.ScrollBars = ScrollBars.Vertical; }
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
		public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;
	}

	/// <summary>A text box with the buttons of Properties.Buttons on its right.</summary>
	public class ButtonEdit : TextEdit {
		readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Padding = Padding.Empty };
		public ButtonEdit() { Controls.Add(buttonPanel); buttonPanel.SendToBack(); ShowButtons(); }
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemButtonEdit();
		public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
		public event ButtonPressedEventHandler ButtonClick;
		protected virtual void OnButtonClick(ButtonPressedEventArgs e) => ButtonClick?.Invoke(this, e);
		public void PerformClick(EditorButton button) => OnButtonClick(new ButtonPressedEventArgs(button));
		protected internal override void OnPropertiesChanged() { base.OnPropertiesChanged(); ShowButtons(); }
		void ShowButtons() {
			if (buttonPanel == null) return;
			buttonPanel.Controls.Clear();
			foreach (var b in Properties.Buttons.Where(b => b.Visible)) {
				var btn = new Button { Text = b.Glyph, Width = 22, Height = Math.Max(Box.Height, 20), Margin = Padding.Empty, Enabled = b.Enabled, Tag = b };
				btn.Click += (s, e) => OnButtonClick(new ButtonPressedEventArgs(b));
				buttonPanel.Controls.Add(btn);
			}
		}
	}

	/// <summary>A button edit whose drop-down button opens PopupForm below it.</summary>
	public class PopupBaseEdit : ButtonEdit {
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupBase();
		public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;
		protected Form PopupForm { get; private set; }
		/// <summary>The control shown in the popup; none by default.</summary>
		protected virtual Control CreatePopupControl() => null;
		protected virtual Form CreatePopupForm() {
			var content = CreatePopupControl();
			if (content == null) return null;
			PopupForm = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, ClientSize = content.Size };
			content.Dock = DockStyle.Fill;
			PopupForm.Controls.Add(content);
			PopupForm.Deactivate += (s, e) => ClosePopup();
			return PopupForm;
		}
		protected virtual void DestroyPopupForm() { PopupForm?.Dispose(); PopupForm = null; }
		public virtual void ShowPopup() {
			if (ReadOnly || (PopupForm == null && CreatePopupForm() == null)) return;
			PopupForm.Location = PointToScreen(new Point(0, Height));
			PopupForm.Show(FindForm());
		}
		public virtual void ClosePopup() => PopupForm?.Hide();
		protected override void OnButtonClick(ButtonPressedEventArgs e) {
			base.OnButtonClick(e);
			if (e.Button.Kind == ButtonPredefines.Combo || e.Button.Kind == ButtonPredefines.DropDown) ShowPopup();
		}
	}

	public class DateEdit : PopupBaseEdit {
		public DateEdit() { Box.Leave += (s, e) => { if (DateTime.TryParse(Box.Text, out var d)) EditValue = d; }; }
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
		public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
		public DateTime DateTime { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
		protected override void ShowValue(object value) => Box.Text = value is DateTime d ? d.ToShortDateString() : "";
		protected override void OnBoxTextChanged() { if (DateTime.TryParse(Box.Text, out var d)) SetValueFromInner(d); }
		protected override Control CreatePopupControl() {
			var cal = new MonthCalendar { MaxSelectionCount = 1 };
			if (EditValue is DateTime d) cal.SetDate(d);
			cal.DateSelected += (s, e) => { EditValue = e.Start.Date; ClosePopup(); };
			return cal;
		}
	}

	public class TimeEdit : BaseEdit {
		readonly DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true };
		public TimeEdit() {
			Host(picker);
			picker.ValueChanged += (s, e) => SetValueFromInner(picker.Value);
			Height = picker.PreferredHeight;
		}
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTimeEdit();
		public new RepositoryItemTimeEdit Properties => (RepositoryItemTimeEdit)base.Properties;
		public DateTime Time { get => EditValue is DateTime d ? d : DateTime.MinValue; set => EditValue = value; }
		protected override void ShowValue(object value) { if (value is DateTime d) picker.Value = d; }
		protected internal override void OnPropertiesChanged() { base.OnPropertiesChanged(); picker.Enabled = !Properties.ReadOnly; }
	}

	/// <summary>A combo box listing Properties.Items; EditValue is the chosen item (or the typed text).</summary>
	public class ComboBoxEdit : BaseEdit {
		protected readonly ComboBox Combo = new ComboBox();
		public ComboBoxEdit() {
			Host(Combo);
			Combo.SelectedIndexChanged += (s, e) => SetValueFromInner(Combo.SelectedItem ?? Combo.Text);
			Combo.TextChanged += (s, e) => { if (Combo.SelectedIndex < 0) SetValueFromInner(Combo.Text); };
			Height = Combo.PreferredHeight;
		}
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();
		public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
		public int SelectedIndex { get => Combo.SelectedIndex; set => Combo.SelectedIndex = value; }
		public object SelectedItem { get => Combo.SelectedItem; set => Combo.SelectedItem = value; }
		public override string Text { get => Combo.Text; set => Combo.Text = value; }
		protected override void ShowValue(object value) {
			if (value != null && Combo.Items.Contains(value)) Combo.SelectedItem = value;
			else { Combo.SelectedIndex = -1; Combo.Text = Convert.ToString(value); }
		}
		protected internal override void OnPropertiesChanged() {
			base.OnPropertiesChanged();
			if (!Combo.Items.Cast<object>().SequenceEqual(Properties.Items)) {
				Combo.Items.Clear();
				Combo.Items.AddRange(Properties.Items.ToArray());
			}
			Combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			Combo.Enabled = !Properties.ReadOnly;
		}
	}

	public class CheckEdit : BaseEdit {
		readonly CheckBox box = new CheckBox();
		public CheckEdit() {
			Host(box);
			box.CheckedChanged += (s, e) => { SetValueFromInner(box.Checked); CheckedChanged?.Invoke(this, EventArgs.Empty); };
			base.EditValue = false;
		}
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemCheckEdit();
		public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
		public event EventHandler CheckedChanged;
		public bool Checked { get => box.Checked; set => box.Checked = value; }
		public CheckState CheckState { get => box.CheckState; set => box.CheckState = value; }
		public override string Text { get => Properties.Caption ?? ""; set => Properties.Caption = value; }
		protected override void ShowValue(object value) => box.Checked = value is bool b && b;
		protected internal override void OnPropertiesChanged() {
			base.OnPropertiesChanged();
			box.Text = Properties.Caption ?? "";
			box.CheckAlign = Properties.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
			box.AutoCheck = !Properties.ReadOnly;
		}
	}

	public class SpinEdit : BaseEdit {
		readonly NumericUpDown spin = new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue };
		public SpinEdit() {
			Host(spin);
			spin.ValueChanged += (s, e) => SetValueFromInner(spin.Value);
			base.EditValue = 0m;
			Height = spin.PreferredHeight;
		}
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
		public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
		public decimal Value { get => spin.Value; set => EditValue = value; }
		protected override void ShowValue(object value) => spin.Value = value == null ? 0 : Convert.ToDecimal(value);
		protected internal override void OnPropertiesChanged() {
			base.OnPropertiesChanged();
			bool limited = Properties.MinValue != 0 || Properties.MaxValue != 0;
			spin.Minimum = limited ? Properties.MinValue : decimal.MinValue;
			spin.Maximum = limited ? Properties.MaxValue : decimal.MaxValue;
			spin.Increment = Properties.Increment;
			spin.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
			spin.ReadOnly = Properties.ReadOnly;
		}
	}

	/// <summary>Shows its image (zoomed, stretched or clipped) with an optional caption across the bottom.</summary>
	public class PictureEdit : BaseEdit {
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPictureEdit();
		public new RepositoryItemPictureEdit Properties => (RepositoryItemPictureEdit)base.Properties;
		public Image Image { get => EditValue as Image; set => EditValue = value; }
		public override object EditValue {
			get => base.EditValue;
			set => base.EditValue = value is byte[] bytes && bytes.Length > 0 ? Image.FromStream(new MemoryStream(bytes)) : value;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			var g = e.Graphics;
			var r = ClientRectangle;
			var back = Properties.Appearance.Options.UseBackColor ? Properties.Appearance.BackColor : BackColor;
			if (back.A > 0) using (var b = new SolidBrush(back)) g.FillRectangle(b, r);
			var img = Image;
			if (img != null) g.DrawImage(img, ImageRect(r, img.Size));
			var caption = Properties.Caption;
			if (!string.IsNullOrEmpty(caption.Text)) {
				var a = caption.Appearance;
				var font = a.GetFont(Font);
				using (var format = a.TextOptions.GetStringFormat()) {
					var h = (int)Math.Min(r.Height, g.MeasureString(caption.Text, font, r.Width - 4, format).Height + 4);
					var cr = new Rectangle(r.X, r.Bottom - h, r.Width, h);
					if (!a.BackColor.IsEmpty) using (var b = new SolidBrush(a.BackColor)) g.FillRectangle(b, cr);
					using (var fb = new SolidBrush(a.ForeColor.IsEmpty ? Color.White : a.ForeColor))
						g.DrawString(caption.Text, font, fb, new RectangleF(cr.X + 2, cr.Y + 2, cr.Width - 4, cr.Height - 4), format);
				}
			}
			if (Properties.BorderStyle != BorderStyles.NoBorder) {
				var c = Properties.Appearance.BorderColor.IsEmpty ? SystemColors.ControlDark : Properties.Appearance.BorderColor;
				using (var pen = new Pen(c)) g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
			}
		}

		Rectangle ImageRect(Rectangle r, Size s) {
			switch (Properties.SizeMode) {
				case PictureSizeMode.Stretch: return r;
				case PictureSizeMode.Zoom:
				case PictureSizeMode.Squeeze:
					double f = Math.Min(r.Width / (double)s.Width, r.Height / (double)s.Height);
					if (Properties.SizeMode == PictureSizeMode.Squeeze) f = Math.Min(f, 1);
					var z = new Size((int)(s.Width * f), (int)(s.Height * f));
					return new Rectangle(r.X + (r.Width - z.Width) / 2, r.Y + (r.Height - z.Height) / 2, z.Width, z.Height);
				default: return new Rectangle(r.X + (r.Width - s.Width) / 2, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height);
			}
		}
	}

	/// <summary>A self-drawn track bar: a track, ticks, labels and a thumb to drag or click.</summary>
	public class TrackBarControl : BaseEdit {
		const int Thumb = 10;
		bool hot, pressed;
		public TrackBarControl() { base.EditValue = 0; Height = 45; }
		protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTrackBar();
		public new RepositoryItemTrackBar Properties => (RepositoryItemTrackBar)base.Properties;
		public int Value { get => EditValue == null ? 0 : Convert.ToInt32(EditValue); set => EditValue = Math.Max(Properties.Minimum, Math.Min(Properties.Maximum, value)); }
		internal Rectangle TrackRect => new Rectangle(Thumb, 10, Math.Max(0, Width - 2 * Thumb), 4);
		int XOf(int v) => TrackRect.Left + (Properties.Maximum == Properties.Minimum ? 0 : (v - Properties.Minimum) * TrackRect.Width / (Properties.Maximum - Properties.Minimum));
		Rectangle ThumbRect => new Rectangle(XOf(Value) - Thumb / 2, 4, Thumb, 16);

		public override BaseEditViewInfo GetViewInfo() {
			var vi = new TrackBarViewInfo(this);
			vi.HotInfo.HitTest = hot ? EditHitTest.MarkHotZone : EditHitTest.Track;
			vi.PressedInfo.HitTest = pressed ? EditHitTest.MarkHotZone : EditHitTest.None;
			return vi;
		}
		protected override void OnMouseDown(MouseEventArgs e) {
			pressed = ThumbRect.Contains(e.Location);
			var a = DXMouseEventArgs.GetMouseArgs(e);
			base.OnMouseDown(a);
			if (!a.Handled && e.Button == MouseButtons.Left && !ReadOnly)
				Value = ((TrackBarViewInfo)GetViewInfo()).ValueFromPoint(e.Location);
		}
		protected override void OnMouseMove(MouseEventArgs e) {
			hot = ThumbRect.Contains(e.Location);
			var a = DXMouseEventArgs.GetMouseArgs(e);
			base.OnMouseMove(a);
			if (!a.Handled && pressed && e.Button == MouseButtons.Left && !ReadOnly)
				Value = ((TrackBarViewInfo)GetViewInfo()).ValueFromPoint(e.Location);
		}
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); pressed = false; }
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			var g = e.Graphics;
			var p = Properties;
			g.FillRectangle(SystemBrushes.ControlDark, TrackRect);
			if (p.TickFrequency > 0 && p.Maximum > p.Minimum)
				for (int v = p.Minimum; v <= p.Maximum; v += p.TickFrequency) g.DrawLine(SystemPens.ControlDark, XOf(v), 22, XOf(v), 26);
			if (p.ShowLabels)
				foreach (var l in p.Labels) {
					var s = TextRenderer.MeasureText(l.Label, Font);
					TextRenderer.DrawText(g, l.Label, Font, new Point(XOf(l.Value) - s.Width / 2, 27), ForeColor);
				}
			g.FillRectangle(Enabled ? SystemBrushes.Highlight : SystemBrushes.ControlDark, ThumbRect);
		}
	}

	/// <summary>A checked list whose items carry a Value and a Description; ItemCheck reports the new state.</summary>
	public class CheckedListBoxControl : CheckedListBox {
		public CheckedListBoxControl() {
			Items = new ItemCollection(this);
			// The event is forwarded from the WinForms ItemCheck, which fires before the item's
			// check state changes, so GetItemChecked still returns the old state inside a handler.
			// In DevExpress, ItemCheck fires after the change, and ItemChecking fires before it.
			base.ItemCheck += (s, e) => ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(e.Index, e.NewValue));
		}
		public new ItemCollection Items { get; }
		public bool HotTrackItems { get; set; }
		public HotTrackSelectMode HotTrackSelectMode { get; set; }
		public new event Controls.ItemCheckEventHandler ItemCheck;
		public void UnSelectAll() => ClearSelected();
		/// <summary>The values of the selected items.</summary>
		public new IList SelectedItems => base.SelectedItems.Cast<CheckedListBoxItem>().Select(i => i.Value).ToList();

		public class ItemCollection : IEnumerable {
			readonly CheckedListBoxControl owner;
			internal ItemCollection(CheckedListBoxControl owner) { this.owner = owner; }
			CheckedListBox.ObjectCollection Base => ((CheckedListBox)owner).Items;
			public int Count => Base.Count;
			public CheckedListBoxItem this[int index] => (CheckedListBoxItem)Base[index];
			public int Add(object value, bool isChecked) => Base.Add(new CheckedListBoxItem(value) { Owner = owner }, isChecked);
			public int Add(object value) => Add(value, false);
			public void Clear() => Base.Clear();
			public IEnumerator GetEnumerator() => Base.GetEnumerator();
		}
	}
}
