using DevExpress.ExpressApp;

namespace FENNELIX.Utils.Templates
{
    /// <summary>
    /// Interface implementiert durch Windows Forms, die aus XAF-Datails aufgerufen werden können. Äquivalent zu
    /// DetailViewItem in XAF
    /// </summary>
    public interface IXAFCustomForm
    {
        /// <summary>
        /// interface zu Interaktionen mit dem XafApplication-Objekt
        /// </summary>
        XafApplication Application { get; set; }
    }

}
