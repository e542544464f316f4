/*
 * Contract for an XAF frame template holding info panels: it adds one for a Guid and priority,
 * removes one, and lists them.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Templates;

namespace FENNELIX.Utils.InfoPanels
{
    public interface IInfoPanelTemplate : IFrameTemplate
    {
        InfoPanelBase AddPanel(Guid id, int priority);
        void RemovePanel(InfoPanelBase panel);

        IList<InfoPanelBase> InfoPanels { get; }
    }

  
}
