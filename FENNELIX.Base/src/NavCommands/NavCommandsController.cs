/*
 * Routes navigation item clicks to command handlers kept in one static list that every instance of
 * this controller shares. Handlers are added and removed through the static methods and stay in
 * the list until removed. Each window's controller subscribes to CustomShowNavigationItem of the
 * frame's ShowNavigationItemController when it activates. When the selected item's model
 * implements IXPPModelNavigationItem and has a non-empty NavCommand, the matching handler runs
 * with the item's NavCommandArgs and decides whether the standard navigation still happens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;

namespace FENNELIX.Base.NavCommands
{
    public class NavCommandsController : WindowController
    {
        /// <summary>
        /// Shared by every window; lookup takes the first match, so registration order decides
        /// which handler wins when two commands are equal ignoring case.
        /// </summary>
        private static List<INavCommandHandler> commandHandlers = new List<INavCommandHandler>();
        private IContainer components;

        public static void RegisterNavCommandHandler(INavCommandHandler handler)
        {
            // The same handler registered twice is stored once.
            if (commandHandlers.IndexOf(handler) < 0)
            {
                commandHandlers.Add(handler);
            }
        }

        public static void UnRegisterNavCommandHandler(INavCommandHandler handler)
        {
            commandHandlers.Remove(handler);
        }

        public NavCommandsController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Fires for every navigation click in this frame; items without a command pass through
            // untouched.
            NavigationController.CustomShowNavigationItem += NavigationController_CustomShowNavigationItem;
        }

        private void NavigationController_CustomShowNavigationItem(object sender, CustomShowNavigationItemEventArgs e)
        {
            var model = e.ActionArguments.SelectedChoiceActionItem.Model;
            if (model != null && model is IXPPModelNavigationItem)
            {
                string cmd = (model as IXPPModelNavigationItem).NavCommand;
                if (!string.IsNullOrEmpty(cmd))
                {
                    // Both sides are lowered before comparing, so "OpenReport" matches a handler
                    // whose Command is "openreport".
                    INavCommandHandler handler = commandHandlers.FirstOrDefault(h => h.Command.ToLower() == cmd.ToLower());
                    if (handler == null)
                    {
                        // An item with a command but no matching handler throws instead of falling
                        // back to the standard navigation.
                        throw new NotSupportedException(string.Format("Nav command handler for command '{0} not registered'", cmd));
                    }

                    // Starts true, so a handler that leaves it unchanged suppresses the standard
                    // navigation; setting it false lets the default view open.
                    bool handled = true;
                    handler.ExecuteCommand((model as IXPPModelNavigationItem).NavCommandArgs, e.ActionArguments, ref handled);
                    e.Handled = handled;
                }
            }
        }

        protected ShowNavigationItemController NavigationController
        {
            // Looked up from the current frame on each access.
            get { return Frame.GetController<ShowNavigationItemController>(); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
