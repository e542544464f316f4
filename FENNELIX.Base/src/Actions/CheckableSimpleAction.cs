using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;

namespace FENNELIX.Base.Actions
{
    public class CheckableSimpleAction : SimpleAction
    {
        bool _Checked = false;

        /// <summary>
        /// Event fired when either user or application code changes the action <see cref="Checked"/> state
        /// </summary>
        public event EventHandler CheckedStateChanged;

        private void OnCheckedStateChanged()
        {
            if (CheckedStateChanged != null)
            {
                CheckedStateChanged(this, EventArgs.Empty);
            }
        }

        public CheckableSimpleAction(IContainer container)
            : base(container)
        {
        }

        public CheckableSimpleAction(Controller owner, string id, PredefinedCategory category)
            : base(owner, id, category)
        {
        }

        /// <summary>
        /// Gets/sets whether an action has been checked. When the state changes and the action is enabled and active,
        /// the action is executed.
        /// </summary>
        public bool Checked
        {
            get { return _Checked; }
            set {
                if (_Checked != value)
                {
                    _Checked = value;
                    OnCheckedStateChanged();
                    if (Enabled.ResultValue && Active.ResultValue)
                    {
                        DoExecute();
                    }
                }
            }
        }
    }
}
