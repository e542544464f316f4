/*
 * Measures elapsed wall-clock time on detail views of IDuration objects and adds it to their
 * Duration. The Start and Stop actions drive Start, Pause and Stop, which share the started time,
 * the accumulated span and the paused flag, and toggle which action is enabled. Changing the
 * current object resets to the stopped state and discards any running measurement. A commit while
 * measuring stops the clock first and saves the object, so the measured time is written with it.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using FENNELIX.Utils.Misc;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;

namespace belreLix.Base
{
    // For more typical usage scenarios, be sure to check out http://docs.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppViewControllertopic.aspx.
    public class TimeMeasureViewController : DevExpress.ExpressApp.ViewController
    {
        #region Fields

        /// <summary>
        /// started marks the last Start, totalSpan sums the completed running periods, and paused
        /// is true whenever no clock is running.
        /// </summary>
        DateTime started;
        TimeSpan totalSpan = TimeSpan.FromHours(0);
        /// <summary>
        /// Starting paused means a commit before any Start leaves Duration untouched.
        /// </summary>
        bool paused = true;

        private IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction startTimeAction;
        private DevExpress.ExpressApp.Actions.SimpleAction stopTimeAction;

        #endregion

        // A constructor
        public TimeMeasureViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            // Limiting the controller to IDuration objects is what allows the casts in Stop.
            TargetObjectType = typeof(IDuration);
        }

        #region SimpleAction methods

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            startTimeAction.Enabled.SetItemValue("TimeMeasuringState", true);
            stopTimeAction.Enabled.SetItemValue("TimeMeasuringState", false);
            View.CurrentObjectChanged += View_CurrentObjectChanged;
            // Calling the handler once with null sets the initial stopped state for the object
            // shown on activation.
            View_CurrentObjectChanged(this, null);

            ObjectSpace.Committing += ObjectSpace_Committing;
        }

        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            // default state: time measuring if stopped
            startTimeAction.Enabled.SetItemValue("TimeMeasuringState", true);
            stopTimeAction.Enabled.SetItemValue("TimeMeasuringState", false);
            // Only the flag is reset here. totalSpan keeps its old value, but Start clears it
            // before the next measurement.
            paused = true;
        }

        void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            if (paused)
                return; // no measurement was done, no save required
            // Stop folds the running time into Duration before Save, so the change is part of the
            // data being committed.
            Stop();
            (View.CurrentObject as BaseObject).Save();
        }

        private void startTimeAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            Start();
        }

        public void Start()
        {
            started = DateTime.Now;
            totalSpan = TimeSpan.FromHours(0);
            // Start always begins a new measurement, discarding anything accumulated before.
            paused = false;
            startTimeAction.Enabled.SetItemValue("TimeMeasuringState", false);
            stopTimeAction.Enabled.SetItemValue("TimeMeasuringState", true);
        }

        public void Pause()
        {
            paused = true;
            // For example, starting at 10:00:00 and pausing at 10:00:30 adds 30 seconds to
            // totalSpan. started is left unchanged.
            totalSpan = totalSpan + (DateTime.Now - started);
            startTimeAction.Enabled.SetItemValue("TimeMeasuringState", true);
            stopTimeAction.Enabled.SetItemValue("TimeMeasuringState", true);
        }

        public void Stop()
        {
            // Stop pauses only if a clock is running, then adds totalSpan to Duration and rounds
            // the result to whole seconds. For example, 89.6 seconds becomes 90, and Math.Round's
            // default rounds exact halves to the even number.
            if (!paused)
                Pause();
            (View.CurrentObject as IDuration).Duration += totalSpan;
            (View.CurrentObject as IDuration).Duration = TimeSpan.FromSeconds(Math.Round((View.CurrentObject as IDuration).Duration.TotalSeconds));
            // After a stop only Start is enabled, matching the default state set when the current
            // object changes.
            startTimeAction.Enabled.SetItemValue("TimeMeasuringState", true);
            stopTimeAction.Enabled.SetItemValue("TimeMeasuringState", false);
        }

        private void stopTimeAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            Stop();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the two actions created in it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.startTimeAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.stopTimeAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // startTimeAction
            // 
            this.startTimeAction.Caption = "Start";
            this.startTimeAction.Category = "RecordEdit";
            this.startTimeAction.ConfirmationMessage = null;
            this.startTimeAction.Id = "StartTime";
            this.startTimeAction.ImageName = "Play";
            this.startTimeAction.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.startTimeAction.ToolTip = "Starts measuring time";
            this.startTimeAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.startTimeAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.startTimeAction_Execute);
            // 
            // stopTimeAction
            // 
            this.stopTimeAction.Caption = "Stop";
            this.stopTimeAction.Category = "RecordEdit";
            this.stopTimeAction.ConfirmationMessage = null;
            this.stopTimeAction.Id = "StopTime";
            this.stopTimeAction.ImageName = "Stop";
            this.stopTimeAction.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.stopTimeAction.ToolTip = "Stop time measuring";
            this.stopTimeAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.stopTimeAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.stopTimeAction_Execute);
            // 
            // TimeMeasureViewController
            // 
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);

        }

        #endregion

        #endregion
    }
}
