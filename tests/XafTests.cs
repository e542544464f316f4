/*
 * Runs the FENNELIX base modules against XAF application, model, controller and object-space code.
 * Start builds an application with both modules, calls Setup and then UpdateDatabase, and must run
 * before the model or frames are used. NewObjectSpace opens a separate object space on the same
 * file, so reads made through it come from what was committed. The current-user test sets the
 * static SecuritySystem.CurrentUser and resets it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Xpo;
using FENNELIX.Base;
using FENNELIX.Base.Helpers;
using FENNELIX.Base.OrderedList;
using FENNELIX.Base.Utils;
using FENNELIX.Base.Win;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The FENNELIX base modules on the XAF stand-in, over a temporary SQLite file.</summary>
    public class XafTests : IDisposable
    {
        readonly string file = Path.Combine(Path.GetTempPath(), "xaf-" + Guid.NewGuid().ToString("N") + ".sqlite");
        public void Dispose() { File.Delete(file); }

        IObjectSpace NewObjectSpace() { return new XPObjectSpaceProvider("Data Source=" + file).CreateObjectSpace(); }

        class App : XafApplication { }
        XafApplication Start()
        {
            var app = new App { ConnectionString = "Data Source=" + file };
            app.Modules.Add(new FENNELIXMainBaseModule());
            app.Modules.Add(new FENNELIXMainWindowsFormsModule());
            // Setup runs before UpdateDatabase so the modules' types are registered when the
            // schema is created.
            app.Setup();
            app.UpdateDatabase();
            return app;
        }

        [Fact]
        public void PickListFindsOrCreatesItems()
        {
            var os = NewObjectSpace();
            var session = ((XPObjectSpace)os).Session;
            var red = PickList.FindOrCreateItem(session, "Colors", "Red");
            PickList.FindOrCreateItem(session, "Colors", "Blue");
            // Lookup ignores case: "red" returns the existing Red object instead of adding a third
            // item.
            Assert.Same(red, PickList.FindOrCreateItem(session, "Colors", "red"));
            os.CommitChanges();

            var read = ((XPObjectSpace)NewObjectSpace()).Session;
            var colors = read.FindObject<PickList>(CriteriaOperator.Parse("Name = 'Colors'"));
            // Created items are numbered in steps of ten in creation order, so Red gets 10 and
            // Blue gets 20.
            Assert.Equal(new[] { "Red:10", "Blue:20" }, colors.Items.OrderBy(i => i.Index).Select(i => i.Name + ":" + i.Index));
            // "B%" is treated as a pattern and matches Blue.
            Assert.Equal("Blue", PickList.FindClosestItem(read, "Colors", "B%").Name);
            // Free text matches an item whose name it contains, ignoring case, so "Dark red car"
            // finds Red.
            Assert.Equal("Red", PickList.FindClosestItem(read, "Colors", "Dark red car").Name);
            Assert.Null(PickList.FindClosestItem(read, "Colors", "Green"));
            // A list name that does not exist yields null, the same as an item that does not
            // match.
            Assert.Null(PickList.FindClosestItem(read, "Sizes", "Red"));
        }

        [Fact]
        public void LoggedInUserNameInACriterion()
        {
            new FENNELIXMainBaseModule().Dispose();
            var os = NewObjectSpace();
            os.CreateObject<PickList>().Name = "anna";
            os.CreateObject<PickList>().Name = "bob";
            SecuritySystem.CurrentUser = "bob";
            // The criterion function resolves to the current user's name, so only "bob" matches.
            try { Assert.Equal("bob", os.FindObject<PickList>(CriteriaOperator.Parse("Name = LoggedInUserName()")).Name); }
            finally { SecuritySystem.CurrentUser = null; }
        }

        [Fact]
        public void ListViewsOfferTheIntegerMembersForManualReordering()
        {
            var list = (IXPPModelListView)Start().Model.BOModel[typeof(PickListItem).FullName].DefaultListView;
            // Only the integer members are offered, Index before Value.
            Assert.Equal(new[] { "Index", "Value" }, list.ManualReorderProperties.Select(m => m.Name));
        }

        [Fact]
        public void OrderedListControllerMovesANestedListItem()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var a = PickList.FindOrCreateItem(((XPObjectSpace)os).Session, "L", "a");
            PickList.FindOrCreateItem(((XPObjectSpace)os).Session, "L", "b");
            os.CommitChanges();
            // A nested collection source over the Items member of a's pick list, as a detail view
            // would show it.
            var source = new PropertyCollectionSource(os, typeof(PickList), a.PickList, XafTypesInfo.Instance.FindTypeInfo(typeof(PickList)).FindMember("Items"));
            var frame = app.CreateFrame(TemplateContext.NestedFrame);
            frame.SetView(app.CreateListView("PickList_Items_ListView", source, false));
            frame.View.CurrentObject = a;

            var ordered = frame.GetController<OrderedListViewController>();
            Assert.True(ordered.IsActivated);
            // On this nested list the ordered-list controller is active while the default-object
            // controller is not.
            Assert.False(frame.GetController<IsDefaultObjectViewController>().IsActivated);
            Assert.True(ordered.MoveDownAction.Active && ordered.MoveDownAction.Enabled);
            ordered.MoveDownAction.DoExecute();
            // a starts with index 10 and b with 20; moving a down puts it after b.
            Assert.Equal(new[] { "b", "a" }, a.PickList.Items.OrderBy(i => i.Index).Select(i => i.Name));
            // The move leaves no pending changes in the object space.
            Assert.False(os.IsModified);
        }
    }
}
