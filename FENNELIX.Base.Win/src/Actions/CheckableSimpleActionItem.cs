using DevExpress.XtraBars;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Templates.ActionContainers.Items;
using FENNELIX.Base.Win.ActionControls;
using FENNELIX.Base.Actions;
namespace FENNELIX.Base.Win.Actions
{
	/// <summary>
	/// Bar item of a CheckableSimpleAction: a BarCheckItem whose control is a
	/// BarCheckItemCheckableSimpleActionControl, kept in step with the action by a
	/// CheckableSimpleActionBinding.
	/// </summary>
	public class CheckableSimpleActionItem : BarActionBaseItem
	{
		private CheckableSimpleActionBinding binding;
		public CheckableSimpleActionItem(ActionBase action, BarManager manager) : base(action, manager)
		{
			BarCheckItem item = new BarCheckItem(manager);
			item.Caption = action.Caption;
			item.Hint = action.ToolTip;
			BarCheckItemCheckableSimpleActionControl actionControl = new BarCheckItemCheckableSimpleActionControl(action.Id, item);
			actionControl.EndInit();
			binding = new CheckableSimpleActionBinding((CheckableSimpleAction)action, actionControl);
			Control = item;
		}
		public override void Dispose()
		{
			binding.Dispose();
			base.Dispose();
		}
	}
}
