/*
 * The provider gives bar templates a FENNELIXBarActionItemsFactory for each BarManager. That
 * factory builds a CheckableSimpleActionItem for CheckableSimpleAction instances and leaves every
 * other action to the base factory.
 */
using DevExpress.XtraBars;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Win.Templates.ActionContainers.Items;
using DevExpress.ExpressApp.Actions;
using FENNELIX.Base.Win.ActionControls;
using FENNELIX.Base.Actions;
namespace FENNELIX.Base.Win.Actions
{
	/// <summary>
	/// Provider that makes bar templates build their items with FENNELIXBarActionItemsFactory.
	/// </summary>
	public class FENNELIXBarActionItemsFactoryProvider : IBarActionItemsFactoryProvider
	{
		public FENNELIXBarActionItemsFactoryProvider()
		{
		}
		public BarActionItemsFactory CreateBarActionItemsFactory(BarManager barManager)
		{
			return new FENNELIXBarActionItemsFactory(barManager);
		}
	}
	public class FENNELIXBarActionItemsFactory : BarActionItemsFactory
	{
		public FENNELIXBarActionItemsFactory(BarManager manager) : base(manager)
		{
		}
		protected override BarActionBaseItem CreateActionItem(ActionBase action)
		{
			// The `is` test also matches subclasses of CheckableSimpleAction.
			if (action is CheckableSimpleAction)
			{
				return new CheckableSimpleActionItem(action, Manager);
			}

			return base.CreateActionItem(action);
		}
	}
}
