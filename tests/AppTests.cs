/*
 * Each test builds the application on an empty SQLite file inside its own temporary folder, runs
 * Setup and then UpdateDatabase, opens views in windows, and asserts on controllers, actions,
 * validation rules and stored objects. The constructor points SharedUtil's folder settings into
 * that folder, and Dispose resets AutoMapper and deletes the folder. Later tests rely on the data
 * the updaters store, which the first test checks: one commission "Auf123" with one protocol, and
 * seven Standort rows. Tests that need a running message loop hook Application.Idle and unhook
 * themselves before acting.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using DevExpress.XtraEditors;
using FENNELIX.Settings;
using IxreTro.Module;
using IxreTro.Module.DTO;
using IxreTro.Module.Settings;
using IxreTro.Module.Win.Controllers;
using IxreTro.Win;
using PririRa.BO;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>The application class started on a temporary database (under Xvfb): updaters, main window, controllers, rules.</summary>
    public class AppTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder; the "N"
        /// format writes the Guid as 32 hex digits without hyphens.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ixretro-app-" + Guid.NewGuid().ToString("N"));

        public AppTests()
        {
            // This runs only when the host started no entry assembly; it then runs the test
            // assembly's entry point in the current domain.
            if (Assembly.GetEntryAssembly() == null) AppDomain.CurrentDomain.ExecuteAssembly(GetType().Assembly.Location);
            // The SharedUtil settings are static and process-wide, so each test sets them again to
            // point at its own folder. The client name also appears in the report module name
            // checked in the first test.
            SharedUtil.ClientName = "FENROMEX";
            SharedUtil.LocalAppDataClient = dir;
            SharedUtil.DefaultExtPicFolder = Path.Combine(dir, "ExtPic");
            // The four subfolders are created before they are assigned, so the application finds
            // them already in place.
            foreach (var f in new[] { "Images", "ReportRepx", "Assets", "Temp" }) Directory.CreateDirectory(Path.Combine(dir, f));
            SharedUtil.ImagesFolder = Path.Combine(dir, "Images");
            SharedUtil.ReportRepxFolder = Path.Combine(dir, "ReportRepx");
            SharedUtil.AssetsFolder = Path.Combine(dir, "Assets");
            SharedUtil.TempFolder = Path.Combine(dir, "Temp");
            ImageIO.StoredPictureHeight = 300;
        }
        public void Dispose()
        {
            AutoMapper.Mapper.Reset();
            // An IOException, such as one from a file still held open, leaves the folder behind
            // instead of failing a test that has already passed.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        IxreTroWindowsFormsApplication Create()
        {
            AutoMapper.Mapper.Reset(); // the module's Setup initializes it, once per application
            // The database file lives in the test's folder, so every application starts from an
            // empty database, and a second Create in the same test reuses the same file.
            return new IxreTroWindowsFormsApplication { ConnectionString = "Data Source=" + Path.Combine(dir, "db.sqlite") };
        }
        IxreTroWindowsFormsApplication Started()
        {
            var app = Create();
            // Setup has to run first; UpdateDatabase then creates the schema and runs the updaters
            // that store the starting data.
            app.Setup();
            app.UpdateDatabase();
            return app;
        }
        /// <summary>The view in a window of its own, with every controller, as the program shows it.</summary>
        internal static Window Show(XafApplication app, View view)
        {
            // The controllers passed in include every Controller subtype, which is why the tests
            // can look up any controller on the window.
            var window = app.CreateWindow(TemplateContext.View, app.CreateControllers(typeof(Controller)), false);
            window.SetView(view);
            // SetView comes before CreateControls so that the controllers see the view first; the
            // tests then read property editors' Control, which exists only after this call.
            view.CreateControls();
            return window;
        }

        [Fact]
        public void StartUpdatesTheDatabaseAndShowsTheCommissions()
        {
            // The settings XML is written next to the executable, which every test shares, so the
            // finally block deletes it even if Start fails; otherwise later tests would start with
            // these values.
            var xml = Path.Combine(SharedUtil.GetExecutableDirectory(), SharedUtil.CustomSettingsFileName);
            using (var w = new StreamWriter(xml))
                new XmlSerializer(typeof(CustomSettingsDTO)).Serialize(w, new CustomSettingsDTO { IsTitelblattActive = true, WatermarkTitelblattAlignment = System.Drawing.ContentAlignment.TopLeft });
            var app = Create();
            int rows = -1;
            string[] navigation = null;
            EventHandler idle = null;
            // The handler fires once the main window's message loop is idle. It unsubscribes first
            // so it runs only once, reads the navigation and the row count, and closes the main
            // window so that app.Start returns.
            idle = (s, e) =>
            {
                System.Windows.Forms.Application.Idle -= idle;
                var form = (DevExpress.ExpressApp.Win.Templates.MainFormTemplateBase)app.MainWindow.Template;
                navigation = form.Navigation.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                rows = ((ListView)app.MainWindow.View).CollectionSource.GetCount();
                app.MainWindow.Close();
            };
            System.Windows.Forms.Application.Idle += idle;
            try { app.Start(); } finally { File.Delete(xml); }

            // Exactly one commission is listed in the main list view right after the first start.
            Assert.Equal(1, rows);
            // Except keeps only the names missing from the navigation, so an empty result means
            // all six are shown; extra items are allowed.
            Assert.Empty(new[] { "Commission", "Protocol", "Standort", "Textbaustein", "CustomSettings", "PickList" }.Except(navigation));
            var os = app.CreateObjectSpace();
            var settings = os.GetObjects<CustomSettings>().Single();
            Assert.True(settings.IsTitelblattActive);
            // The XML set only IsTitelblattActive, and IsTOCActive is false after the import.
            Assert.False(settings.IsTOCActive);
            Assert.Equal(System.Drawing.ContentAlignment.TopLeft, settings.WatermarkTitelblattAlignment);
            // The name is "IxreTroReports" followed by the client name set in the constructor, and
            // the comma after it separates it from the rest of that entry.
            Assert.Contains("IxreTroReportsFENROMEX,", settings.ReportModuleVersions);
            // The setting was stored with the picture folder the constructor assigned.
            Assert.Equal(SharedUtil.DefaultExtPicFolder, os.FindObject<StringSetting>(CriteriaOperator.Parse("FullName = ?", SettingsHandler.ExternalPictureDirectory)).Value);
            // Sorting makes the comparison independent of storage order; with the default comparer
            // "Küblis" falls between "Flims" and "Meilen".
            Assert.Equal(new[] { "Chur", "Flims", "Küblis", "Meilen", "Musterdorf", "Thusis", "Zofingen" }, os.GetObjects<Standort>().Select(s => s.Ort).OrderBy(o => o));
            Assert.Equal("Berichtbez", os.GetObjects<Commission>().Single(c => c.Auftragsnummer == "Auf123").Protocols.Single().Bezeichnung);
        }

        [Fact]
        public void ControllersActivateForTheirViews()
        {
            var app = Started();
            var os = app.CreateObjectSpace();
            var commission = os.GetObjects<Commission>().Single();
            var window = Show(app, app.CreateDetailView(os, commission));
            Assert.True(window.GetController<CommissionViewController>().IsActivated);
            // ProtocolController stays off on a commission's detail view, yet the nested Protocols
            // list frame carries the picture actions checked next.
            Assert.False(window.GetController<ProtocolController>().IsActivated);
            Assert.True(window.Actions.Single(a => a.Caption == "Alle Berichte ausgeben").Active);
            var lists = ((DetailView)window.View).GetItems<ListPropertyEditor>();
            var protocols = lists.Single(l => l.PropertyName == "Protocols").Frame;
            Assert.True(protocols.Actions.Single(a => a.Caption == "Aufnahmen / Kamera").Active);
            Assert.True(protocols.Actions.Single(a => a.Caption == "Zusatzfotos").Active);
            Assert.True(lists.Single(l => l.PropertyName == "TextbausteinLinks").Frame.GetController<TextbausteinLinkListController>().IsActivated);
            Assert.False(protocols.GetController<TextbausteinLinkListController>().IsActivated);
            // A new commission has no protocols, so the picture action is there but disabled.
            var none = ((DetailView)Show(app, app.CreateDetailView(os, os.CreateObject<Commission>())).View).GetItems<ListPropertyEditor>().Single(l => l.PropertyName == "Protocols").Frame;
            Assert.False(none.Actions.Single(a => a.Caption == "Aufnahmen / Kamera").Enabled, "no protocol to take pictures for");

            var protocol = Show(app, app.CreateDetailView(os, commission.Protocols.Single()));
            Assert.True(protocol.GetController<ProtocolController>().IsActivated);
            // These captions are compared exactly as the protocol window's controller names them,
            // without spaces around the slash, unlike the nested list's action.
            Assert.Equal(new[] { "Aufnahmen/Kamera", "Zusatzfoto aufnehmen", "Zusatzfotos importieren" },
                protocol.GetController<ProtocolController>().Actions.Where(a => a.Active).Select(a => a.Caption).OrderBy(c => c));
            var settings = Show(app, app.CreateListView(os, typeof(CustomSettings), true));
            Assert.False(settings.GetController<CustomSettingsController>().IsActivated);
            // The same window switches from the list view to a detail view, and the controller
            // turns on only then, so it reacts to the view change and not just to the first view.
            settings.SetView(app.CreateDetailView(os, os.GetObjects<CustomSettings>().Single()));
            Assert.True(settings.GetController<CustomSettingsController>().IsActivated);
        }

        [Fact]
        public void OverrideListOffersTheSettingsOwnType()
        {
            var app = Started();
            var os = app.CreateObjectSpace();
            var setting = os.FindObject<StringSetting>(CriteriaOperator.Parse("FullName = ?", SettingsHandler.ExternalPictureDirectory));
            var overrides = ((DetailView)Show(app, app.CreateDetailView(os, setting)).View).GetItems<ListPropertyEditor>().Single(l => l.PropertyName == "OverrideSettings").Frame;
            Assert.Equal(new[] { typeof(StringSetting) }, overrides.GetController<NewObjectViewController>().NewObjectAction.Items.Select(i => i.Data));
            var limit = overrides.GetController<FENNELIX.Base.LimitNewObjectChoiceViewController>();
            // Turning the limit controller off and on again must not widen or lose the offered
            // types.
            limit.Active["Test"] = false; // the list's controllers switched off and on again
            limit.Active["Test"] = true;
            var count = os.GetObjects<StringSetting>().Count;
            // With no item chosen, the action still creates a StringSetting in the same object
            // space, so the count grows by exactly one.
            overrides.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null);
            Assert.Equal(count + 1, os.GetObjects<StringSetting>().Count);
        }

        [Fact]
        public void CustomSettingsWindowShowsImportedValues()
        {
            var app = Started();
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, os.GetObjects<CustomSettings>().Single()));
            // The DTO leaves IsTOCActive at its default of false, while the stored settings start
            // with it on, so the check box must clear after the import.
            using (var w = new StreamWriter(Path.Combine(dir, SharedUtil.CustomSettingsFileName)))
                new XmlSerializer(typeof(CustomSettingsDTO)).Serialize(w, new CustomSettingsDTO { WatermarkTitelblattAlignment = System.Drawing.ContentAlignment.TopLeft });
            var toc = (CheckEdit)((DetailView)window.View).GetItems<PropertyEditor>().Single(p => p.Id == "IsTOCActive").Control;
            Assert.True(toc.Checked);
            EventHandler idle = null;
            // While no modal form is open the handler returns and stays subscribed; the first idle
            // inside the dialog's modal loop finds the dialog, unhooks the handler and clicks its
            // accept button, so DoExecute can return.
            idle = (s, e) =>
            {
                var dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                System.Windows.Forms.Application.Idle -= idle;
                dialog.AcceptButton.PerformClick();
            };
            System.Windows.Forms.Application.Idle += idle;
            window.Actions.OfType<SimpleAction>().Single(a => a.Id == "ImportSettings").DoExecute();
            Assert.False(toc.Checked);
        }

        [Fact]
        public void CommissionListReportsEveryProtocolOfTheFocusedCommission()
        {
            var app = Started();
            var os = app.CreateObjectSpace();
            // The clone gives the one commission a second protocol, so the report action must
            // write two files.
            var second = (Protocol)new DevExpress.Persistent.Base.Cloner().CloneTo(os.GetObjects<Protocol>().Single(), typeof(Protocol));
            second.Bezeichnung = "Zweitbericht";
            os.CommitChanges();
            app.ShowMainWindow();
            var list = (ListView)app.MainWindow.View;
            // The action reads the focused row, so the single commission is focused before it
            // runs.
            list.Editor.FocusedObject = list.CollectionSource.List.Cast<Commission>().Single();
            var cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir; // the commission view writes to C:\Temp\IxreTro (a folder so named here)
            try { ((SimpleAction)app.MainWindow.Actions.Single(a => a.Caption == "Alle Berichte ausgeben")).DoExecute(); }
            finally { Environment.CurrentDirectory = cwd; app.MainWindow.Close(); }
            foreach (var name in new[] { "Berichtbez", "Zweitbericht" })
                Assert.True(File.Exists(Path.Combine(dir, @"C:\Temp\IxreTro", name + ".pdf")), name);

            // This call has no assertion, so the test passes only if it throws nothing.
            var unfocused = Show(app, app.CreateListView(app.CreateObjectSpace(), typeof(Commission), true)); // no commission focused: no detail below the list
            ((SimpleAction)unfocused.Actions.Single(a => a.Caption == "Alle Berichte ausgeben")).DoExecute();
        }

        [Fact]
        public void RulesRefuseSavesAndDeletes()
        {
            var app = Started();
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, os.CreateObject<Protocol>()));
            var save = window.GetController<ModificationsController>().SaveAction;
            // One ValidationException carries every broken rule, so both messages appear in it
            // together.
            var refused = Assert.Throws<ValidationException>(() => save.DoExecute());
            Assert.Contains("Bitte wählen Sie einen Standort", refused.Message);
            Assert.Contains("Bitte wählen Sie ein Aufnahmedatum", refused.Message);

            var editors = ((DetailView)window.View).GetItems<PropertyEditor>();
            Assert.True(editors.Single(p => p.Id == "AufnahmedatumVon").AllowEdit);
            ((CheckEdit)editors.Single(p => p.Id == "IsAufnahmezeitEnabled").Control).Checked = false;
            Assert.False(editors.Single(p => p.Id == "AufnahmedatumVon").AllowEdit);
            Assert.True(((BaseEdit)editors.Single(p => p.Id == "AufnahmedatumBis").Control).ReadOnly);

            var protocol = (Protocol)window.View.CurrentObject;
            protocol.Buerostandort = os.GetObjects<Standort>().First();
            protocol.Aufnahmedatum = DateTime.Today;
            save.DoExecute();
            // A fresh object space reads what was stored, which shows that the cleared flag was
            // saved and not just kept in memory.
            Assert.False(app.CreateObjectSpace().GetObjectByKey<Protocol>(protocol.Oid).IsAufnahmezeitEnabled);

            var second = Show(app, app.CreateDetailView(os, os.CreateObject<CustomSettings>()));
            Assert.Equal("Another CustomSettings already exists.", Assert.Throws<ValidationException>(() => second.GetController<ModificationsController>().SaveAction.DoExecute()).Message);
            // Rollback throws away the refused second CustomSettings; without it, Single below
            // would find two objects and throw.
            os.Rollback();
            var first = Show(app, app.CreateDetailView(os, os.GetObjects<CustomSettings>().Single()));
            Assert.Equal("Cannot delete CustomSettings.", Assert.Throws<ValidationException>(() => first.GetController<DeleteObjectsViewController>().DeleteAction.DoExecute()).Message);
            // The refused delete leaves the one stored CustomSettings in place.
            Assert.Single(app.CreateObjectSpace().GetObjects<CustomSettings>());
        }
        [Fact]
        public void TextbausteinWindowsOpenForNewAndExisting()
        {
            var app = Started();
            // With this strategy, showing a view raises ViewShown, whose handler keeps the frame
            // and creates its controls so the test can edit the new object.
            app.ShowViewStrategy = new ShowViewStrategyBase(app);
            var os = app.CreateObjectSpace();
            os.CreateObject<Textbaustein>().Titel = "A";
            os.CommitChanges();
            var list = Show(app, app.CreateListView(os, typeof(Textbaustein), true));
            Frame shown = null;
            app.ViewShown += (s, e) => { shown = e.TargetFrame; shown.View.CreateControls(); };
            var newAction = list.GetController<NewObjectViewController>().NewObjectAction;
            // The item whose Data is the Textbaustein type is the one chosen, in case the action
            // offers more than one type.
            newAction.DoExecute(newAction.Items.Single(i => (Type)i.Data == typeof(Textbaustein)));
            ((Textbaustein)shown.View.CurrentObject).Titel = "B";
            shown.GetController<ModificationsController>().SaveAction.DoExecute();
            list.View.CurrentObject = os.GetObjects<Textbaustein>().Single(t => t.Titel == "A");
            list.GetController<ListViewProcessCurrentObjectController>().ProcessCurrentObjectAction.DoExecute();
            // After processing the current object, the frame last shown is A's detail view and no
            // longer B's.
            Assert.Equal("A", ((Textbaustein)shown.View.CurrentObject).Titel);
            Assert.Equal(new[] { "A", "B" }, app.CreateObjectSpace().GetObjects<Textbaustein>().Select(t => t.Titel).OrderBy(t => t));
        }
        [Fact]
        public void TextbausteineArePickedInAPopupLinkedAfterTheLastAndMoved()
        {
            var app = Started();
            app.ShowViewStrategy = new ShowViewStrategyBase(app);
            var os = app.CreateObjectSpace();
            foreach (var t in new[] { "A", "B", "C" }) os.CreateObject<Textbaustein>().Titel = t;
            os.CommitChanges();
            var commission = os.GetObjects<Commission>().Single();
            var links = ((DetailView)Show(app, app.CreateDetailView(os, commission)).View).GetItems<ListPropertyEditor>().Single(l => l.PropertyName == "TextbausteinLinks").Frame;
            Frame popup = null;
            app.ViewShown += (s, e) => popup = e.TargetFrame;
            foreach (var title in new[] { "A", "B", "C" })
            {
                ((PopupWindowShowAction)links.Actions.Single(a => a.Caption == "Textbausteine")).ShowPopupWindow();
                var all = (ListView)popup.View;
                // All three Textbausteine are listed each time, including the ones already linked.
                Assert.Equal(3, all.CollectionSource.GetCount());
                all.Editor.FocusedObject = all.CollectionSource.List.Cast<Textbaustein>().Single(t => t.Titel == title);
                popup.GetController<DialogController>().AcceptAction.DoExecute();
            }
            var read = app.CreateObjectSpace().GetObjectByKey<Commission>(commission.Oid).TextbausteinLinks;
            // Each accepted pick is linked after the last one, with indexes in steps of 10.
            Assert.Equal(new[] { "A:10", "B:20", "C:30" }, read.OrderBy(l => l.Index).Select(l => l.Textbaustein.Titel + ":" + l.Index));

            var ordered = links.GetController<FENNELIX.Base.OrderedList.OrderedListViewController>();
            links.View.CurrentObject = commission.TextbausteinLinks.Single(l => l.Textbaustein.Titel == "C");
            // Moving C up swaps its index with B's, giving A:10, C:20, B:30.
            ordered.MoveUpAction.DoExecute();
            // From here on every move is cancelled, so the MoveDown that follows must leave that
            // order unchanged, as the fresh read shows.
            ordered.BeforeMove += (object s, object o, ref bool cancel) => cancel = true;
            ordered.MoveDownAction.DoExecute();
            read = app.CreateObjectSpace().GetObjectByKey<Commission>(commission.Oid).TextbausteinLinks;
            Assert.Equal(new[] { "A:10", "C:20", "B:30" }, read.OrderBy(l => l.Index).Select(l => l.Textbaustein.Titel + ":" + l.Index));
        }
    }
}
