/*
 * Declares a DevExpress XAF module that adds no members beyond ModuleBase.
 */
namespace IxreTro.Reports.HG
{
    public class IxreTroReportsHG : DevExpress.ExpressApp.ModuleBase
    {
        /// <summary>
        /// The constructor does nothing itself, so only ModuleBase's construction applies.
        /// </summary>
        public IxreTroReportsHG()
        {
        }
    }
}
