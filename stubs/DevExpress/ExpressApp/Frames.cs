// Stand-in for DevExpress XAF (outside code, not available here): frames (a view with its controllers),
// windows, the application's part in making models, views, frames and controllers, and the strategy that
// shows a view an action asks for. The WinForms layer (ExpressAppWin) gives windows their forms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Xpo;

namespace DevExpress.ExpressApp
{
    public enum TemplateContext { Undefined, ApplicationWindow, View, PopupWindow, LookupWindow, NestedFrame, LookupControl }
    public enum TargetWindow { Default, Current, NewWindow, NewModalWindow }

    /// <summary>A view together with the controllers working on it.</summary>
    public class Frame : IDisposable
    {
        public Frame(XafApplication application, TemplateContext context, IEnumerable<Controller> controllers)
        {
            Application = application;
            Context = context;
            Controllers = (controllers ?? new Controller[0]).ToList();
            foreach (var c in Controllers) c.SetFrame(this);
        }
        public Frame(XafApplication application, IEnumerable<Controller> controllers) : this(application, TemplateContext.View, controllers) { }

        public XafApplication Application { get; private set; }
        public TemplateContext Context { get; private set; }
        public View View { get; private set; }
        public IFrameTemplate Template { get; private set; }
        public List<Controller> Controllers { get; private set; }
        public IEnumerable<Actions.ActionBase> Actions { get { return Controllers.SelectMany(c => c.Actions); } }
        public event EventHandler TemplateChanged;
        public event EventHandler ViewChanged;
        public event EventHandler Disposed;

        public T GetController<T>() where T : Controller { return Controllers.OfType<T>().FirstOrDefault(); }
        /// <summary>Sets the same Active flag on every controller.</summary>
        public void SetControllersActive(string key, bool value) { foreach (var c in Controllers) c.Active[key] = value; }

        /// <summary>Shows the view: the old view saves its model (it closes), its controllers deactivate, those fitting the new one activate.</summary>
        public void SetView(View view)
        {
            if (View != null && View != view) View.SaveModel();
            foreach (var c in Controllers) c.Suspend();
            foreach (var c in Controllers.Where(c => c.IsActivated && c is ViewController)) c.Deactivate();
            if (View != null) { View.ControlsCreated -= View_ControlsCreated; View.SelectionChanged -= View_SelectionChanged; }
            View = view;
            if (view != null)
            {
                view.ControlsCreated += View_ControlsCreated;
                view.SelectionChanged += View_SelectionChanged;
                foreach (var c in Controllers.OfType<ViewController>()) c.OnViewChanging(view);
            }
            foreach (var c in Controllers) c.Resume();
            foreach (var c in Controllers) c.UpdateActionStates();
            if (view?.Control != null) View_ControlsCreated(view, EventArgs.Empty);
            ViewChanged?.Invoke(this, EventArgs.Empty);
        }
        void View_ControlsCreated(object sender, EventArgs e)
        {
            foreach (var c in Controllers.OfType<ViewController>().Where(c => c.IsActivated).ToList()) c.RaiseViewControlsCreated();
        }
        void View_SelectionChanged(object sender, EventArgs e) { foreach (var c in Controllers) c.UpdateActionStates(); }

        public void CreateTemplate() { SetTemplate(Application.CreateTemplate(Context)); }
        public void SetTemplate(IFrameTemplate template)
        {
            Template = template;
            (template as IFrameTemplateHost)?.SetFrame(this);
            if (template != null) TemplateChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
            SetView(null);
            foreach (var c in Controllers) { c.Deactivate(); c.Dispose(); }
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A template that shows its frame (toolbar, view) and follows its changes.</summary>
    internal interface IFrameTemplateHost { void SetFrame(Frame frame); }

    /// <summary>A frame shown as a window of its own (the main window or a popup).</summary>
    public class Window : Frame
    {
        bool closing;
        public Window(XafApplication application, TemplateContext context, IEnumerable<Controller> controllers, bool isMain, bool isModal)
            : base(application, context, controllers) { IsMain = isMain; IsModal = isModal; foreach (var c in Controllers) c.UpdateActivation(); }
        public bool IsMain { get; private set; }
        public bool IsModal { get; private set; }
        public event EventHandler Closed;
        /// <summary>Closes the window: its template (if it is a form), the view and a root view's object space.</summary>
        public void Close()
        {
            if (closing) return;
            closing = true;
            (Template as System.Windows.Forms.Form)?.Close();
            var view = View;
            Closed?.Invoke(this, EventArgs.Empty);
            Dispose();
            view?.Close();
            if (view != null && view.IsRoot && !IsMain) view.ObjectSpace?.Dispose();
        }
    }

    /// <summary>A frame inside a view item (e.g. a detail view's nested list view).</summary>
    public class NestedFrame : Frame
    {
        public NestedFrame(XafApplication application, TemplateContext context, ViewItem viewItem, IEnumerable<Controller> controllers)
            : base(application, context, controllers) { ViewItem = viewItem; }
        public ViewItem ViewItem { get; private set; }
    }

    /// <summary>What to show after an action ran: the view, in which window, with which extra controllers.</summary>
    public class ShowViewParameters
    {
        public ShowViewParameters() { }
        public ShowViewParameters(View view) { CreatedView = view; }
        public View CreatedView { get; set; }
        public TargetWindow TargetWindow { get; set; }
        public TemplateContext Context { get; set; }
        public List<Controller> Controllers { get; } = new List<Controller>();
        public bool CreateAllControllers { get; set; } = true;
    }
    public class ShowViewSource
    {
        public ShowViewSource(Frame sourceFrame, Actions.ActionBase sourceAction) { SourceFrame = sourceFrame; SourceAction = sourceAction; }
        public Frame SourceFrame { get; private set; }
        public Actions.ActionBase SourceAction { get; private set; }
    }

    /// <summary>
    /// Shows a view: into the source window (TargetWindow.Current) or into a new window with the given and
    /// (CreateAllControllers) all other controllers; ShowWindow (the platform's part) puts it on screen.
    /// </summary>
    public class ShowViewStrategyBase
    {
        public ShowViewStrategyBase(XafApplication application) { Application = application; }
        public XafApplication Application { get; private set; }
        public virtual void ShowView(ShowViewParameters parameters, ShowViewSource source)
        {
            var frame = source?.SourceFrame;
            bool here = frame is Window && parameters.TargetWindow == TargetWindow.Current;
            if (!here)
            {
                var controllers = parameters.CreateAllControllers ? Application.CreateControllers(typeof(Controller)) : new List<Controller>();
                frame = Application.CreateWindow(parameters.Context == TemplateContext.Undefined ? TemplateContext.View : parameters.Context,
                    parameters.Controllers.Concat(controllers), false, parameters.TargetWindow == TargetWindow.NewModalWindow);
            }
            var old = frame.View;
            frame.SetView(parameters.CreatedView);
            if (old != null && old != parameters.CreatedView)
            {
                old.Close();
                if (old.IsRoot && old.ObjectSpace != parameters.CreatedView.ObjectSpace) old.ObjectSpace?.Dispose();
            }
            Application.OnViewShown(frame);
            if (!here) ShowWindow((Window)frame);
        }
        protected virtual void ShowWindow(Window window) { }
    }

    public class ViewCreatedEventArgs : EventArgs
    {
        public ViewCreatedEventArgs(View view) { View = view; }
        public View View { get; private set; }
    }
    public class ViewShownEventArgs : EventArgs
    {
        public ViewShownEventArgs(Frame targetFrame) { TargetFrame = targetFrame; }
        public Frame TargetFrame { get; private set; }
    }

    /// <summary>The modules an application collected.</summary>
    public class ApplicationModulesManager
    {
        public ApplicationModulesManager(IList<ModuleBase> modules) { Modules = modules; }
        public IList<ModuleBase> Modules { get; private set; }
    }

    public partial class ModuleBase
    {
        public virtual void Setup(ApplicationModulesManager moduleManager) { }
    }

    public partial class XafApplication
    {
        ShowViewStrategyBase showViewStrategy;
        public IModelApplication Model { get; private set; }
        public Window MainWindow { get; protected set; }
        public ShowViewStrategyBase ShowViewStrategy { get { return showViewStrategy ?? (showViewStrategy = new ShowViewStrategyBase(this)); } set { showViewStrategy = value; } }
        public event EventHandler<ViewCreatedEventArgs> ViewCreated;
        public event EventHandler<ViewShownEventArgs> ViewShown;

        /// <summary>The modules' assemblies, this one first (its system controllers come before the modules').</summary>
        public IEnumerable<Assembly> ModuleAssemblies { get { return new[] { typeof(XafApplication).Assembly }.Concat(Modules.Select(m => m.GetType().Assembly)).Distinct(); } }

        /// <summary>Called by Setup after the modules extended the model interfaces.</summary>
        void SetupViews()
        {
            var manager = new ApplicationModulesManager(Modules);
            foreach (var m in Modules) m.Setup(manager);
            Model = ModelNode.CreateApplication(Modules.SelectMany(m => m.GetExportedTypes()).Distinct(), ModelInterfaceExtenders, ModuleAssemblies, DevExpress.ExpressApp.Model.Core.ModelNodesGeneratorUpdaters.Collect(Modules));
            Utils.CaptionHelper.ApplicationModel = Model;
        }

        /// <summary>
        /// One instance of every concrete controller class of the modules' assemblies deriving from baseType
        /// (a class another found class derives from is left out: the derived one takes its place; dialog
        /// controllers are added by whoever shows a dialog).
        /// </summary>
        public List<Controller> CreateControllers(Type baseType)
        {
            List<Type> found;
            if (!controllerTypes.TryGetValue(baseType, out found))
            {
                var types = ModuleAssemblies.SelectMany(a => a.GetTypes())
                    .Where(t => baseType.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null
                        && !typeof(SystemModule.DialogController).IsAssignableFrom(t)).ToList();
                controllerTypes[baseType] = found = types.Where(t => !types.Any(o => o != t && o.IsSubclassOf(t))).ToList();
            }
            return found.Select(t => { var c = (Controller)Activator.CreateInstance(t); c.Application = this; return c; }).ToList();
        }
        readonly Dictionary<Type, List<Type>> controllerTypes = new Dictionary<Type, List<Type>>();

        public virtual IFrameTemplate CreateTemplate(TemplateContext context) { return null; }
        public Frame CreateFrame(TemplateContext context) { return new Frame(this, context, CreateControllers(typeof(Controller))); }
        public NestedFrame CreateNestedFrame(ViewItem viewItem, TemplateContext context) { return new NestedFrame(this, context, viewItem, CreateControllers(typeof(ViewController))); }
        public Window CreateWindow(TemplateContext context, IEnumerable<Controller> controllers, bool isMain, bool isModal = false) { return new Window(this, context, controllers, isMain, isModal); }
        internal void OnViewShown(Frame frame) { ViewShown?.Invoke(this, new ViewShownEventArgs(frame)); }

        public string FindListViewId(Type type) { return Model.BOModel[type.FullName]?.DefaultListView?.Id; }
        public string FindDetailViewId(Type type) { return Model.BOModel[type.FullName]?.DefaultDetailView?.Id; }
        public CollectionSourceBase CreateCollectionSource(IObjectSpace objectSpace, Type type, string listViewId) { return new CollectionSource(objectSpace, type); }

        public ListView CreateListView(string listViewId, CollectionSourceBase collectionSource, bool isRoot)
        {
            var model = (IModelListView)Model.Views[listViewId];
            var editor = CreateListEditor(model, collectionSource);
            (editor as IComplexListEditor)?.Setup(collectionSource, this);
            var view = new ListView(model, collectionSource, editor, isRoot);
            if (model.MasterDetailMode == Persistent.Base.MasterDetailMode.ListViewAndDetailView) view.CreateEditView = o => CreateDetailView(view.ObjectSpace, o, false);
            return OnViewCreated(view);
        }
        public ListView CreateListView(IObjectSpace objectSpace, Type type, bool isRoot)
        {
            var id = FindListViewId(type);
            return CreateListView(id, CreateCollectionSource(objectSpace, type, id), isRoot);
        }
        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot = true) { return CreateDetailView(objectSpace, FindDetailViewId(obj.GetType()), isRoot, obj); }
        public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot, object obj)
        {
            var model = (IModelDetailView)Model.Views[detailViewId];
            var view = new DetailView(model, objectSpace, obj, isRoot);
            foreach (var item in model.Items)
            {
                var viewItem = CreateViewItem(item, view.ObjectTypeInfo.Type);
                if (viewItem == null) continue;
                viewItem.View = view;
                viewItem.Application = this;
                view.Items.Add(viewItem);
            }
            return OnViewCreated(view);
        }
        T OnViewCreated<T>(T view) where T : View
        {
            ViewCreated?.Invoke(this, new ViewCreatedEventArgs(view));
            return view;
        }

        /// <summary>The list editor of a list view (the platform's part; none here).</summary>
        protected virtual ListEditor CreateListEditor(IModelListView model, CollectionSourceBase collectionSource) { return null; }
        /// <summary>The view item of a detail view's item: a list property editor for collections; other editors are the platform's part.</summary>
        protected virtual ViewItem CreateViewItem(IModelViewItem model, Type objectType)
        {
            var member = model as IModelMemberViewItem;
            var m = member?.ModelMember;
            if (m != null && m.Type.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(m.Type)) return new ListPropertyEditor(objectType, member);
            return null;
        }
    }
}

namespace DevExpress.ExpressApp.Templates
{
    public interface IWindowTemplate : IFrameTemplate { string Caption { get; set; } }
    public interface IContextMenuTemplate { }
    public interface ISupportActionsToolbarVisibility { void SetVisible(bool isVisible); }
}

namespace DevExpress.ExpressApp.Editors
{
    /// <summary>The template of a lookup popup (a list to pick from, with a search box).</summary>
    public interface ILookupPopupFrameTemplate : Templates.IFrameTemplate { bool IsSearchEnabled { get; set; } }
}
