/*
 * Hosts one global-search result list view inside a titled panel and sizes itself to the grid's
 * contents. SetFrame takes a frame whose view is a ListView, makes it read-only, copies its
 * caption and image into the header and docks the frame's template into the inner panel. When the
 * grid's data source changes, the height is recalculated from the row heights. Removing the
 * control from its parent disposes the list view and its object space.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FENNELIX.Utils.GlobalSearch;
using ListView = DevExpress.ExpressApp.ListView;

namespace FENNELIX.Base.Win.GlobalSearch {
    public partial class ResultListViewHost : XtraUserControl {
        Frame _Frame;
        ListView _ListView;
		
        public ResultListViewHost() {
            InitializeComponent();
            this.Dock = DockStyle.Top;
            this.Top = 100000;
            this.ParentChanged += ResultListViewHost_ParentChanged;
        }
        private void ResultListViewHost_ParentChanged(object sender, EventArgs e) {
            // Runs only on removal, and only once SetFrame has supplied a list view.
            if(this.Parent == null && _ListView != null) {
                _ListView.BreakLinksToControls();
                _ListView.ObjectSpace.Dispose();
                _ListView.Dispose();
            }
        }

        public void SetFrame(Frame frame) {
            _Frame = frame;
            _ListView = _Frame.View as ListView;
            _ListView.Model.IsFooterVisible = false;
            _ListView.ControlsCreated += resultView_ControlsCreated;
            // The "GlobalSearch" key adds one entry to each permission list, blocking edit, new
            // and delete for the results.
            _ListView.AllowEdit["GlobalSearch"] = false;
            _ListView.AllowNew["GlobalSearch"] = false;
            _ListView.AllowDelete["GlobalSearch"] = false;
            lblTitle.Text = _ListView.Model.Caption;
            pictureBox1.Image = ImageLoader.Instance.GetImageInfo(_ListView.Model.ImageName).Image;
            (_Frame.Template as Control).Dock = DockStyle.Fill;
            (_Frame.Template as Control).Parent = hostPanel;
        }
        /// <summary>
        /// Hides the template's actions toolbar and, for grid editors only, hooks data source
        /// changes; other list editors keep the designer height.
        /// </summary>
        private void resultView_ControlsCreated(object sender, EventArgs e) {
            (_Frame.Template as ISupportActionsToolbarVisibility).SetVisible(false);

            if(_ListView.Editor is GridListEditor) {
                GridListEditor editor = _ListView.Editor as GridListEditor;
                editor.GridView.DataSourceChanged += GridView_DataSourceChanged;
            }
        }
        private void GridView_DataSourceChanged(object sender, EventArgs e) {
            int gridHeight = GetGridMinHeight((_ListView.Editor as GridListEditor).Grid);
            // Height minus the anchored panel's height is the fixed space around it: 266 - 209 =
            // 57, plus a grid of 120 and a 10 pixel margin, gives 187, and the panel shrinks with
            // the control to 130.
            Height = Height - hostPanel.Height + gridHeight + 10;
        }
        private GridViewInfo GetViewInfo(XafGridView view) {
            return (GridViewInfo)view.GetViewInfo();
        }
        private int GetRowHeight(XafGridView view, int rowHandle) {
            GridViewInfo viewInfo = GetViewInfo(view);
            using(Graphics graphics = view.GridControl.CreateGraphics()) {
                return viewInfo.CalcRowHeight(graphics, rowHandle, 0, 0);
            }
        }
        private int GetRowsHeight(XafGridView view) {
            int result = 0;
            for(int i = 0; i < view.RowCount; i++) {
                int rowHandle = view.GetRowHandle(i);
                result += GetRowHeight(view, rowHandle);
            }
            return result;
        }
        private int GetEmptyHeight(XafGridView view) {
            GridViewInfo viewInfo = GetViewInfo(view);
            // Header row plus 30 extra pixels, so an empty result still leaves room for its column
            // headers.
            return viewInfo.ColumnRowHeight + 30;
        }
        private int GetGridMinHeight(DevExpress.XtraGrid.GridControl grid) {
            int result = GetRowsHeight(grid.MainView as XafGridView);
            result += GetEmptyHeight(grid.MainView as XafGridView);
            // Clamped to 50–300 pixels: rows totalling 400 are capped at 300, and a tiny grid
            // still gets 50.
            result = Math.Max(result, 50);
            return Math.Min(result, 300);
        }
    }
}
