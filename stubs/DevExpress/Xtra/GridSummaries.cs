// Stand-in for DevExpress XtraGrid (outside code, not available here): column sort order and group
// footer summaries (kept on the view; the grid shows no groups).
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns {
	public partial class GridColumn {
		public ColumnSortOrder SortOrder { get; set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid {
	using DevExpress.XtraGrid.Columns;
	public partial class GridGroupSummaryItem {
		public SummaryItemType SummaryType { get; set; }
	}
	public partial class GridGroupSummaryItemCollection {
		public GridGroupSummaryItem Add(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter) {
			var item = new GridGroupSummaryItem { SummaryType = summaryType, FieldName = fieldName, ShowInGroupColumnFooter = showInGroupColumnFooter };
			Add(item);
			return item;
		}
	}
}
