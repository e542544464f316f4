/*
 * Binds a CheckableSimpleAction to a BarCheckItemCheckableSimpleActionControl and keeps their
 * checked states linked in both directions. A click on the control toggles the action. A
 * CheckedStateChanged event from the action copies the action's value back onto the control.
 * Dispose removes both subscriptions before base cleanup.
 */
using System;
using DevExpress.ExpressApp.Templates.ActionControls.Binding;

using FENNELIX.Base.Actions;

namespace FENNELIX.Base.Win.ActionControls
{
	public class CheckableSimpleActionBinding : ActionBinding
	{
		public CheckableSimpleActionBinding(CheckableSimpleAction action, BarCheckItemCheckableSimpleActionControl actionControl) : base(action, actionControl)
		{
			ActionControl.Execute += new EventHandler<EventArgs>(ActionControl_Execute);

			Action.CheckedStateChanged += new EventHandler(Action_CheckedStateChanged);
			// Initial copy, so the control shows the action's state before any change event
			// arrives.
			ActionControl.Checked = Action.Checked;
		}

		public override void Dispose()
		{
			// Removal works because a new delegate to the same instance method compares equal to
			// the one that was added.
			ActionControl.Execute -= new EventHandler<EventArgs>(ActionControl_Execute);
			Action.CheckedStateChanged -= new EventHandler(Action_CheckedStateChanged);
			base.Dispose();
		}
		void Action_CheckedStateChanged(object sender, EventArgs e)
		{
			ActionControl.Checked = Action.Checked;
		}
		void ActionControl_Execute(object sender, EventArgs e)
		{
			// Toggles the action's own value rather than the bar item's. For example, false
			// becomes true.
			Action.Checked = !Action.Checked;
		}
		public new CheckableSimpleAction Action
		{
			get
			{
				return (CheckableSimpleAction)base.Action;
			}
		}
		public new BarCheckItemCheckableSimpleActionControl ActionControl
		{
			get
			{
				return (BarCheckItemCheckableSimpleActionControl)base.ActionControl;
			}
		}
	}
}
