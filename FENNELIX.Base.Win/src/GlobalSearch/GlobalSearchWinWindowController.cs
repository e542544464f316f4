/*
 * Opens a non-modal Windows Forms search window and runs the global search from it.
 * DisplaySearchWindow builds the form once and reuses it until it is disposed. Search clears the
 * old results, then calls GlobalSearchController.Instance.SearchAsync, which hands back one frame
 * per result list and signals when it has finished. The search button is off from the start of a
 * search until that finish callback turns it back on.
 */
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
        Form searchForm;
        TextBox searchText;
        Panel results;
        Button searchButton;

        protected override void DisplaySearchWindow() {
            // Opening the window again only brings the existing form forward, so the fields keep
            // pointing at that form's controls.
            if (searchForm != null && !searchForm.IsDisposed) { searchForm.Activate(); return; }
            searchText = new TextBox { Dock = DockStyle.Fill };
            searchButton = new Button { Text = "Search", Dock = DockStyle.Right };
            results = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            var top = new Panel { Dock = DockStyle.Top, Height = 26 };
            top.Controls.AddRange(new Control[] { searchText, searchButton });
            var options = new DataGridView { Dock = DockStyle.Top, Height = 90, DataSource = GlobalSearchController.Instance.SearchOptions.ToList(), RowHeadersVisible = false };
            // AcceptButton lets Enter in the text box start a search.
            searchForm = new Form { Text = "Global Search", Size = new Size(700, 500), AcceptButton = searchButton };
            // Docking runs from the last control in the collection to the first: top takes the
            // upper edge, options sits below it and results fills the rest, so changing this order
            // changes the layout.
            searchForm.Controls.AddRange(new Control[] { results, options, top });
            searchButton.Click += (s, e) => Search();
            searchForm.Show(Frame.Template as IWin32Window);
        }

        void Search() {
            // The ToList copy lets controls be removed while looping, and each old result host is
            // disposed.
            foreach (Control c in results.Controls.Cast<Control>().ToList()) { results.Controls.Remove(c); c.Dispose(); }
            // With no class ticked nothing runs, and the button stays enabled.
            if (!GlobalSearchController.Instance.SearchOptions.Any(o => o.Search)) return;
            searchButton.Enabled = false;
            GlobalSearchController.Instance.SearchAsync(searchText.Text, frame => {
                var host = new ResultListViewHost();
                results.Controls.Add(host);
                host.SetFrame(frame);
            }, () => searchButton.Enabled = true);
        }
    }
}
