/*
 * Base for panels that belong to the IInfoPanelTemplate given at construction. HasData and
 * VisibleOnScreen raise HasDataChanged and VisibilityChanged only when the value actually changes,
 * so setting the same value twice raises one event. Show and Hide do nothing unless overridden.
 * Remove asks the template to drop this panel.
 */
using System;
using System.Drawing;

namespace FENNELIX.Utils.InfoPanels {
    public abstract class InfoPanelBase {
        IInfoPanelTemplate _Template;

        public InfoPanelBase(IInfoPanelTemplate template) {
            _Template = template;
        }

        public IInfoPanelTemplate Template {
            get { return _Template; }
        }

        public virtual Guid Id { get; set; }

        public virtual string Caption { get; set; }

        public virtual int Priority { get; set; }

        private bool _HasData;
        public event EventHandler<EventArgs> HasDataChanged;
        /// <summary>
        /// An override that doesn't call this setter also skips HasDataChanged, because its trigger
        /// is private.
        /// </summary>
        public virtual bool HasData {
            get { return _HasData; }
            set {
                if (value != _HasData) {
                    _HasData = value;

                    TriggerHasDataChangedEvent();
                }
            }
        }
        void TriggerHasDataChangedEvent() {
            if (HasDataChanged != null) {
                HasDataChanged(this, EventArgs.Empty);
            }
        }

        public virtual Image Icon { get; set; }

        public abstract object Container { get; }

        private bool _VisibleOnScreen;

        public event EventHandler<EventArgs> VisibilityChanged;
        public virtual bool VisibleOnScreen {
            get { return _VisibleOnScreen; }
            set {
                if (value != _VisibleOnScreen) {
                    _VisibleOnScreen = value;

                    TriggerVisibilityChangedEvent();
                }
            }
        }
        /// <summary>
        /// Because it is protected, subclasses can raise VisibilityChanged themselves, for example
        /// from an override of VisibleOnScreen.
        /// </summary>
        protected void TriggerVisibilityChangedEvent() {
            if (VisibilityChanged != null) {
                VisibilityChanged(this, EventArgs.Empty);
            }
        }

        public virtual void Show() {

        }

        public virtual void Hide() {

        }

        public virtual void Remove() {
            Template.RemovePanel(this);
        }
    }
}
