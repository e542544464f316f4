/*
 * Provides an XAF View whose control is any Control type created by reflection, plus the
 * "ShowCustomView" navigation handler that builds such a view. Model loading, saving and
 * refreshing do nothing. CreateControlsCore returns the single control instance made in the
 * constructor.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using FENNELIX.Utils.Views;
using System.Linq;
using System.Reflection;
using System.Drawing;
using FENNELIX.Base.NavCommands;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Templates;

namespace FENNELIX.Base.Win.CustomView
{
	public class CustomViewWin : DevExpress.ExpressApp.View, ICustomControlView
	{
		private Control ctrl = null;
		DevExpress.ExpressApp.XafApplication application;

		public CustomViewWin(DevExpress.ExpressApp.XafApplication application, Type ctrlType, string Caption, string ID) : base (true)
		{
			this.application = application;

			// A null type is rejected here. This includes the case where the navigation handler
			// finds no matching type.
			if (ctrlType == null)
			{
				throw new Exception("control type is null or invalid");
			}
			// The control is created once, through its parameterless constructor.
			ctrl = (Control)Activator.CreateInstance(ctrlType);

			this.Id = ID;
			this.Caption = Caption;
			this.CurrentObject = null;
		}

		protected override object CreateControlsCore()
		{
			// A Form is made non-top-level and borderless so it can sit inside the view as a child
			// control.
			if(ctrl.GetType().IsSubclassOf(typeof(Form)))
			{
				((Form)ctrl).TopLevel = false;
				((Form)ctrl).FormBorderStyle = FormBorderStyle.None;
			}
			ctrl.Visible = true;
			
			return ctrl;
		}
		protected override void LoadModelCore()
		{
		}
		protected override void RefreshCore()
		{
		}
		protected override void SaveModelCore()
		{
		}
		public Image Icon
		{
			get
			{
				// Always returns the small "BO_Person" image, whatever control the view holds.
				return DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetSmallImageInfo("BO_Person").Image;
			}
		}
	}
	public class CustomViewNavHandlerWin : INavCommandHandler
	{
		#region INavCommandHandler Members

		public void ExecuteCommand(string cmdArgs, SimpleActionExecuteEventArgs e, ref bool cancelDefault)
		{
			// The type lookup ignores case, as in CustomControlHandler. When nothing matches, null
			// reaches the CustomViewWin constructor, which then throws.
			IEnumerable<Type> matchingTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).Where(a => a.FullName.ToLower() == cmdArgs.ToLower());
			// The caption and ID are fixed strings rather than values taken from the command.
			DevExpress.ExpressApp.View view = new CustomViewWin(e.Action.Application, matchingTypes.FirstOrDefault(), "Caption", "dummy");
			e.ShowViewParameters.TargetWindow = TargetWindow.Default;
			e.ShowViewParameters.CreatedView = view;
			// The view is returned through ShowViewParameters, and the default handling is
			// suppressed.
			cancelDefault = true;
		}

		public string Command
		{
			get { return "ShowCustomView"; }
		}

		#endregion
	}

}
