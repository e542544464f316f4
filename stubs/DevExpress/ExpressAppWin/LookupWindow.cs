// Stand-in for DevExpress XAF WinForms (outside code, not available here): the form of a lookup window, with a search box.
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Templates;

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>A popup window choosing among a list: while search is enabled, the list shows the objects containing the searched text.</summary>
    public class LookupFormTemplate : ViewFormTemplate, ILookupPopupFrameTemplate, IFrameTemplateHost
    {
        readonly TextBox searchBox = new TextBox { Dock = DockStyle.Top, Visible = false };
        Frame frame;
        public LookupFormTemplate()
        {
            Controls.Add(searchBox);
            searchBox.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Search(searchBox.Text); };
        }
        public bool IsSearchEnabled { get { return searchBox.Visible; } set { searchBox.Visible = value; } }
        public new void SetFrame(Frame frame) { this.frame = frame; base.SetFrame(frame); }

        /// <summary>Shows the list's objects whose searched members contain the text (none for an empty text).</summary>
        public void Search(string text)
        {
            var list = frame?.View as ListView;
            if (list == null) return;
            var builder = new SearchCriteriaBuilder(list.ObjectTypeInfo) { SearchText = text };
            builder.FillSearchProperties();
            list.CollectionSource.Criteria["FullTextSearchCriteria"] = builder.BuildCriteria() ?? CollectionSourceBase.EmptyCollectionCriteria;
        }
    }
}
