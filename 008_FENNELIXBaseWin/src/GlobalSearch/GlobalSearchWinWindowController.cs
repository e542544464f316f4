using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FENNELIX.Base.GlobalSearch;

namespace FENNELIX.Base.Win.GlobalSearch {
    /// <summary>
    /// Supplies the search window the base controller leaves out: the text, the searched classes and,
    /// per class with hits, a ResultListViewHost whose rows open on double click.
    /// </summary>
    public class GlobalSearchWinWindowController : GlobalSearchWindowController {
        public Form SearchForm { get; private set; }
        public TextBox SearchText { get; private set; }
        public Panel Results { get; private set; }
        public Button SearchButton { get; private set; }

        protected override void DisplaySearchWindow() {
            if (SearchForm != null && !SearchForm.IsDisposed) { SearchForm.Activate(); return; }
            SearchText = new TextBox { Dock = DockStyle.Fill };
            SearchButton = new Button { Text = "Search", Dock = DockStyle.Right };
            Results = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            var top = new Panel { Dock = DockStyle.Top, Height = 26 };
            top.Controls.AddRange(new Control[] { SearchText, SearchButton });
            var options = new DataGridView { Dock = DockStyle.Top, Height = 90, DataSource = GlobalSearchController.Instance.SearchOptions.ToList(), RowHeadersVisible = false };
            SearchForm = new Form { Text = "Global Search", Size = new Size(700, 500), AcceptButton = SearchButton };
            SearchForm.Controls.AddRange(new Control[] { Results, options, top });
            SearchButton.Click += (s, e) => Search();
            SearchForm.Show(Frame.Template as IWin32Window);
        }

        void Search() {
            foreach (Control c in Results.Controls.Cast<Control>().ToList()) { Results.Controls.Remove(c); c.Dispose(); }
            if (!GlobalSearchController.Instance.SearchOptions.Any(o => o.Search)) return;
            SearchButton.Enabled = false;
            GlobalSearchController.Instance.SearchAsync(SearchText.Text, frame => {
                var host = new ResultListViewHost();
                Results.Controls.Add(host);
                host.SetFrame(frame);
            }, () => SearchButton.Enabled = true);
        }
    }
}
