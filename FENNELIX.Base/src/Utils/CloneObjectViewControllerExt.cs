/*
 * Replaces the default clone behaviour. The source object is loaded into a newly created target
 * object space, and FENNELIXCloner builds there the copy of the requested target type. Both the
 * space and the clone are handed back through the event arguments.
 */
using DevExpress.ExpressApp.CloneObject;
using DevExpress.Persistent.Base;
using FENNELIX.Utils.Misc;

namespace FENNELIX.Base.Utils {
    public class CloneObjectViewControllerExt : CloneObjectViewController {
        public CloneObjectViewControllerExt() : base() { }

        protected override void OnCustomCloneObject(CustomCloneObjectEventArgs args) {
            FENNELIXCloner cloner = new FENNELIXCloner();
            var targetObjectSpace = args.CreateDefaultTargetObjectSpace();
            args.TargetObjectSpace = targetObjectSpace;
            args.ClonedObject = cloner.CloneTo((DevExpress.Xpo.IXPSimpleObject)targetObjectSpace.GetObject(args.SourceObject), args.TargetType);
        }
    }
}
