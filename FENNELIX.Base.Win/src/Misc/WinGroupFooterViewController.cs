/*
 * Shows group footers in grid list views whose model has IsGroupFooterVisible set and keeps their
 * summaries in the model. When controls are created, each model column with a summary type other
 * than None adds a group summary whose field name is the column's Id. When the view model is
 * saved, the grid's current summary types are written back to the matching columns, found through
 * that Id.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace FENNELIX.Base.Win.Misc {
	public class WinGroupFooterViewController: ViewController<ListView> {
		private void View_InfoSynchronized(object sender, EventArgs e) {
			IModelListViewExtender modelView = View.Model as IModelListViewExtender;
			if(modelView != null) {
				if(modelView.IsGroupFooterVisible) {
					GridListEditor editor = View.Editor as GridListEditor;
					if(editor != null) {
						GridView gridView = editor.GridView;
						for(Int32 i = 0; i < gridView.GroupSummary.Count; i++) {
							// The summary field name is the model column Id set in
							// OnViewControlsCreated, so the lookup finds the same column;
							// summaries without a matching column are skipped.
							IModelColumnExtender modelColumn = View.Model.Columns[gridView.GroupSummary[i].FieldName] as IModelColumnExtender;
							if(modelColumn != null) {
								modelColumn.GroupFooterSummaryType = gridView.GroupSummary[i].SummaryType;
							}
						}
					}
				}
			}
		}
		protected override void OnViewControlsCreated() {
			base.OnViewControlsCreated();
			IModelListViewExtender modelView = View.Model as IModelListViewExtender;
			if(modelView != null && modelView.IsGroupFooterVisible) {
				GridListEditor editor = View.Editor as GridListEditor;
				if(editor != null) {
					GridView gridView = editor.GridView;
					gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
					foreach(IModelColumn modelColumn in View.Model.Columns) {
						IModelColumnExtender modelColumnExtender = modelColumn as IModelColumnExtender;
						if(modelColumnExtender != null && modelColumnExtender.GroupFooterSummaryType != DevExpress.Data.SummaryItemType.None) {
							// The grid column is found by binding name, while the summary is keyed
							// by the model Id.
							GridColumn column = gridView.Columns[modelColumn.ModelMember.MemberInfo.BindingName];
							gridView.GroupSummary.Add(modelColumnExtender.GroupFooterSummaryType, modelColumn.Id, column);
						}
					}
				}
			}
		}
		protected override void OnActivated() {
			base.OnActivated();
			// Write-back happens on ModelSaved, so summary changes made in the grid persist with
			// the model.
			View.ModelSaved += View_InfoSynchronized;
		}
		protected override void OnDeactivated() {
			View.ModelSaved -= View_InfoSynchronized;
			base.OnDeactivated();
		}
	}
}
