/*
 * Adds a bar check item control for actions that can be checked. The control exposes the item's
 * Checked state and its own Execute event. Clicks are hooked in OnEndInit and reach Execute
 * subscribers only through RaiseExecute.
 */
using System;
using DevExpress.ExpressApp.Win.Templates.Bars.ActionControls;
using DevExpress.XtraBars;
namespace FENNELIX.Base.Win.ActionControls
{
	public class BarCheckItemCheckableSimpleActionControl : BarItemActionControl<BarCheckItem>
	{
		public BarCheckItemCheckableSimpleActionControl()
		{
		}
		public BarCheckItemCheckableSimpleActionControl(String actionId, BarCheckItem item) : base(actionId, item)
		{
		}
		/// <summary>
		/// Backing delegate for the Execute event's add and remove accessors.
		/// </summary>
		private EventHandler<EventArgs> execute;
		private void BarItem_ItemClick(object sender, ItemClickEventArgs args)
		{
			RaiseExecute();
		}
		protected override void OnEndInit()
		{
			base.OnEndInit();
			// The click handler is attached once initialization finishes, so every later click on
			// the bar item goes through RaiseExecute.
			BarItem.ItemClick += new ItemClickEventHandler(BarItem_ItemClick);
		}

		public bool Checked
		{
			get
			{
				return BarItem.Checked;
			}
			set
			{
				BarItem.Checked = value;
			}
		}

		public event EventHandler<EventArgs> Execute
		{
			add
			{
				execute += value;
			}
			remove
			{
				execute -= value;
			}
		}
		/// <summary>
		/// Subscribers run only when IsConfirmed returns true and at least one handler is attached.
		/// Otherwise the click is dropped.
		/// </summary>
		protected void RaiseExecute()
		{
			if (IsConfirmed() && execute != null)
			{
				execute(this, EventArgs.Empty);
			}
		}
	}
}
