/*
 * Sets up the Windows Forms side of the FENNELIX base module and keeps open object spaces in step
 * with each other. Setup registers navigation command handlers, adds the Windows options to the
 * model and applies the model font once application setup is done. Each new object space is
 * tracked; Committing saves a snapshot of its modified objects, and Committed uses that snapshot
 * on the UI thread to reload matching objects in every other tracked space. Disposal removes a
 * space and its snapshot.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata.Helpers;
using FENNELIX.Base.NavCommands;
using FENNELIX.Base.Win.Actions;
using FENNELIX.Base.Win.CustomView;

namespace FENNELIX.Base.Win {
	[ToolboxItemFilter("Xaf.Platform.Win")]
	[ToolboxItem(true)]
	[ToolboxTabName("XAF PowerPack")]
	[Browsable(true)]
	[EditorBrowsable(EditorBrowsableState.Always)]
	[Description("Provides FENNELIX basic functionality for the Windows Forms platform.")]
	public sealed class FENNELIXMainWindowsFormsModule : ModuleBase {
		private IContainer components; // required by Visual Studio design-time surface.
		/// <summary>
		/// Every object space created by the application that is still open; the commit handler
		/// goes through it.
		/// </summary>
		private List<IObjectSpace> objectSpaces = new List<IObjectSpace>();
		/// <summary>
		/// Modified objects saved at Committing for each object space, because the space's own list
		/// is cleared by the commit; Committed reads the entry and removes it.
		/// </summary>
		private ConcurrentDictionary<IObjectSpace, List<Object>> modifiedObjects = new ConcurrentDictionary<IObjectSpace, List<Object>>();
		
		public FENNELIXMainWindowsFormsModule() {
			InitializeComponent();
			// Sets the process-wide bar action item factory as soon as the module is built.
			BarActionItemsFactoryProvider.Instance = new FENNELIXBarActionItemsFactoryProvider();
		}
		public override void Setup(ApplicationModulesManager moduleManager) {
			base.Setup(moduleManager);
			NavCommandsController.RegisterNavCommandHandler(new CustomViewNavHandlerWin());
			NavCommandsController.RegisterNavCommandHandler(new CustomControlHandler());
		}
		public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders) {
			base.ExtendModelInterfaces(extenders);
			// Adds the extender only once, even if this runs again for the same extenders set.
			if(!extenders.GetInterfaceExtenders(typeof(IModelOptions)).Contains(typeof(IXPPModelOptionsWin))) {
				extenders.Add<IModelOptions, IXPPModelOptionsWin>();
			}
		}
		public override void Setup(XafApplication application) {
			base.Setup(application);
			application.SetupComplete += application_SetupComplete;
			Application.ObjectSpaceCreated += Application_ObjectSpaceCreated;
		}
		/// <summary>
		/// Runs after setup so the model is loaded. A font size with no name keeps the current
		/// family; for example, size 10 with an empty FontName gives the default family at 10
		/// points.
		/// </summary>
		void application_SetupComplete(object sender, EventArgs e) {
			IXPPModelOptionsWin options = (IXPPModelOptionsWin)Application.Model.Options;
			if(options.FontSize != null) {
				if(!string.IsNullOrEmpty(options.FontName)) {
					AppearanceObject.DefaultFont = new Font(options.FontName, options.FontSize.Value);
				} else {
					AppearanceObject.DefaultFont = new Font(AppearanceObject.DefaultFont.FontFamily, options.FontSize.Value);
				}
			}
		}
		private void Application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e) {
			// Turns on per-property change tracking in the XPO session.
			if(e.ObjectSpace is XPObjectSpace) {
				((XPObjectSpace)e.ObjectSpace).Session.TrackPropertiesModifications = true;
			}
			objectSpaces.Add(e.ObjectSpace);
			e.ObjectSpace.Disposed += ObjectSpace_Disposed;
			e.ObjectSpace.Committing += ObjectSpace_Committing;
			e.ObjectSpace.Committed += ObjectSpace_Committed;
		}
		/// <summary>
		/// Replaces any earlier snapshot for this space, so a second commit uses only its own
		/// changes.
		/// </summary>
		private void ObjectSpace_Committing(object sender, CancelEventArgs e) {
			modifiedObjects[((IObjectSpace)sender)] = ((IObjectSpace)sender).ModifiedObjects.Cast<Object>().ToList();
		}
		private void ObjectSpace_Committed(object sender, EventArgs e) {
			// Work is sent to the main window's UI thread and the method runs again there; with no
			// main window it runs on the calling thread, and with no template nothing is reloaded.
			if(Application.MainWindow != null) {
				Control control = (Control)Application.MainWindow.Template;
				if(control != null) {
					if(control.InvokeRequired) {
						control.BeginInvoke((MethodInvoker)delegate {
							ObjectSpace_Committed(sender, e);
						});
						return;
					}
				} else {
					return;
				}
			}
			IObjectSpace objectSpace = (IObjectSpace)sender;
			if(objectSpace.IsDisposed) return;
			List<Object> objects = modifiedObjects[objectSpace];
			foreach(IObjectSpace objectSpaceInCollection in objectSpaces.ToList()) {
				// Skips the committing space and, for a nested space, its parent, which receives
				// the changes from the nested commit itself.
				if(objectSpaceInCollection != sender && !(sender is INestedObjectSpace && ((INestedObjectSpace)sender).ParentObjectSpace == objectSpaceInCollection)) {
					// XPO link objects for many-to-many relations are not reloaded.
					foreach(Object objectItem in objects.Where(i => i.GetType() != typeof(IntermediateObject))) {
						if(objectSpaceInCollection is XPObjectSpace) {
							try {
								Session session = ((XPObjectSpace)objectSpaceInCollection).Session;
								// Looks only in objects this session has already loaded, so the
								// refresh never fetches objects it did not hold.
								var copyObject = session.GetLoadedObjectByKey(objectItem.GetType(), session.GetKeyValue(objectItem));
								if(copyObject != null) {
									((XPObjectSpace)objectSpaceInCollection).Session.Reload(copyObject);
								}
							}
							catch(Exception) {
							}
						} else {
							Object copyObject = objectSpaceInCollection.GetObject(objectItem);
							if(copyObject != null) {
								objectSpaceInCollection.ReloadObject(copyObject);
							}
						}
					}
				}
			}
			// Clears the snapshot, then removes its entry, so the next Committing starts fresh.
			objects.Clear();
			List<Object> resultObjectList;
			modifiedObjects.TryRemove(((IObjectSpace)sender), out resultObjectList);
		}
		private void ObjectSpace_Disposed(object sender, EventArgs e) {
			objectSpaces.Remove((IObjectSpace)sender);
			List<Object> resultObjectList;
			modifiedObjects.TryRemove(((IObjectSpace)sender), out resultObjectList);
		}
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.RequiredModuleTypes.Add(typeof(ConditionalAppearanceModule));
		}
	}
}
