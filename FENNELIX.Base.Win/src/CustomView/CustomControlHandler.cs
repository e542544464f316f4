/*
 * Handles the "ShowCustomControl" navigation command. It resolves a type by name across the loaded
 * assemblies, creates it as a Form and hosts it as a document in a MainFormTemplateBase's
 * DocumentManager. The static helpers find such a document by the form ID stored in its Tag, then
 * return its form or activate it. ExecuteCommand passes no form ID, so forms it opens carry no Tag
 * for those lookups.
 */
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Win.Templates.Bars;
using DevExpress.XtraBars.Docking2010.Views;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FENNELIX.Base.NavCommands;
using FENNELIX.Utils.Templates;

namespace FENNELIX.Base.Win.CustomView
{
	public class CustomControlHandler : INavCommandHandler
	{
		#region static helper methods

		public static void ShowCustomForm(Form frm, DevExpress.ExpressApp.XafApplication application, DevExpress.ExpressApp.Templates.IWindowTemplate winTemplate = null, string formID = null)
		{
			// Uses the given template, or else the application's main window template. Either one
			// is cast with `as`.
			MainFormTemplateBase template = (winTemplate == null) ? application.MainWindow.Template as MainFormTemplateBase : winTemplate as MainFormTemplateBase;
			DevExpress.XtraBars.Docking2010.DocumentManager dm = template.DocumentManager;

			if (frm is IXAFCustomForm)
			{
				((IXAFCustomForm)frm).Application = application;
			}
			var doc = dm.View.AddDocument(frm);
			// The document image comes from the form's own icon instead of the default form-icon
			// handling.
			doc.Properties.UseFormIconAsDocumentImage = DevExpress.Utils.DefaultBoolean.False;
			doc.Image = frm.Icon.ToBitmap();
			doc.ImageIndex = 0;

			// The Tag is set only when a form ID is supplied, and lookups compare the Tag against
			// that ID.
			if (formID != null)
			{
				doc.Tag = formID;
			}
			frm.Show();
		}

		/// <summary>
		/// Docked documents are searched before floating ones, and null is returned when neither
		/// has a match. Without a template it falls back to FENNELIXMainBaseModule.XafApplication's
		/// main window.
		/// </summary>
		private static BaseDocument FindBaseDocumentWithCustomForm(string formID, DevExpress.ExpressApp.Templates.IWindowTemplate winTemplate = null)
		{
			MainFormTemplateBase template = (winTemplate == null) ? FENNELIXMainBaseModule.XafApplication.MainWindow.Template as MainFormTemplateBase : winTemplate as MainFormTemplateBase;
			DevExpress.XtraBars.Docking2010.DocumentManager dm = template.DocumentManager;

			var doc = dm.View.Documents.FirstOrDefault(i => ((string)i.Tag) == formID);

			if (doc != null)
			{
				return doc;
			}

			return dm.View.FloatDocuments.FirstOrDefault(i => ((string)i.Tag) == formID);
		}

		public static Form FindCustomForm(string formID, DevExpress.ExpressApp.Templates.IWindowTemplate winTemplate = null)
		{
			var doc = FindBaseDocumentWithCustomForm(formID, winTemplate);

			if (doc != null)
			{
				return doc.Control as Form;
			}
			return null;
		}
		public static bool TryActivateCustomForm(string formID, DevExpress.ExpressApp.Templates.IWindowTemplate winTemplate = null)
		{
			var doc = FindBaseDocumentWithCustomForm(formID, winTemplate);

			if (doc != null)
			{
				// Activation goes through the document's own manager view.
				doc.Manager.View.ActivateDocument(doc.Control);
				return true;
			}
			return false;
		}
		#endregion

		#region INavCommandHandler Members

		public void ExecuteCommand(string cmdArgs, SimpleActionExecuteEventArgs e, ref bool cancelDefault)
		{
			// The match on the full type name ignores case. For example, "my.app.reportform"
			// matches My.App.ReportForm. Each call enumerates every type of every loaded assembly.
			IEnumerable<Type> matchingTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).Where(a => a.FullName.ToLower() == (cmdArgs.ToLower()));

			// The first match is created with its parameterless constructor and cast to Form.
			var frm = (Form)Activator.CreateInstance(matchingTypes.FirstOrDefault());
			ShowCustomForm(frm, e.Action.Application, e.Action.Controller.Frame.Template as DevExpress.ExpressApp.Templates.IWindowTemplate);
			
			// Setting cancelDefault tells the caller this handler has dealt with the command.
			cancelDefault = true;
		}

		public string Command
		{
			get { return "ShowCustomControl"; }
		}

		#endregion
	}

}
