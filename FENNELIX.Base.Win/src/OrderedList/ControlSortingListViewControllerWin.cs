/*
 * Applies the model's AllowSorting and AllowGrouping settings to a list view's grid, but only when
 * the ordered-list controller in the same frame is inactive, so it does not undo that controller's
 * fixed ordering. The grid exists only after the view creates its controls, so the work runs in
 * the ControlsCreated handler attached on activation.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using FENNELIX.Base.OrderedList;
namespace FENNELIX.Base.Win.OrderedList {
	public class ControlSortingListViewControllerWin : ViewController {
		private GridView view;
		private GridControl wingrid;
		private System.ComponentModel.IContainer components; // required by Visual Studio design-time surface.

		public ControlSortingListViewControllerWin() {
			TargetViewType = ViewType.ListView;
		}
		protected override void OnActivated() {
			base.OnActivated();
			View.ControlsCreated += View_ControlsCreated;
		}
		protected override void OnDeactivated() {
			base.OnDeactivated();
			if(View != null) {
				View.ControlsCreated -= View_ControlsCreated;
			}
		}

		private void View_ControlsCreated(object sender, EventArgs e) {
			// When manual ordering is active, the ordered-list controller owns sorting and
			// grouping, so this controller leaves the grid unchanged.
			if(!Frame.GetController<OrderedListViewController>().Active) {
				GridListEditor listEditor = ((ListView)View).Editor as GridListEditor;
				if(listEditor != null) {
					wingrid = ((WinColumnsListEditor)listEditor).Grid;
				}
				else {
					wingrid = View.Control as GridControl;
				}
				if(wingrid != null) {
					view = wingrid.MainView as GridView;
					view.OptionsCustomization.AllowSort = (View.Model as IXPPModelListView).AllowSorting;
					view.OptionsCustomization.AllowGroup = (View.Model as IXPPModelListView).AllowGrouping;
					// With grouping off, the group panel is hidden as well, because dropping
					// columns there would do nothing.
					if(!view.OptionsCustomization.AllowGroup) {
						view.OptionsView.ShowGroupPanel = false;
					}
				}
			}
		}
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

	}
}
