/*
 * Cloner that can copy into an object that already exists and lets objects implementing
 * ICloneSupport take part in cloning. CloneToExisting stores the target in targetObject. The next
 * CreateObject call returns that target instead of a new object and clears the field, so later
 * calls create objects normally. Around each InternalCloneTo, the source is told when cloning
 * starts and ends, and the result is told when it is finished.
 */
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;

namespace FENNELIX.Utils.Misc
{
    public class FENNELIXCloner : Cloner
    {
        private IXPSimpleObject targetObject = null;

        public override IXPSimpleObject CreateObject(Session session, Type type) {
            IXPSimpleObject result;

            if (targetObject == null)
                result = base.CreateObject(session, type);
            else {
                result = targetObject;
                targetObject = null;
            }

            if (result is ICloneSupport)
                ((ICloneSupport)result).BeginUseAsCloneDestination();

            return result;
        }

        public void CloneToExisting(IXPSimpleObject source, IXPSimpleObject target) {
            targetObject = target;
            CloneTo(source, target.GetType());
        }

        protected override IXPSimpleObject InternalCloneTo(IXPSimpleObject sourceObject, Type targetType) {
            if (sourceObject is ICloneSupport)
                ((ICloneSupport)sourceObject).BeginUseAsCloneSource();

            IXPSimpleObject result = base.InternalCloneTo(sourceObject, targetType);

            if (result is ICloneSupport)
                ((ICloneSupport)result).EndUseAsCloneDestination(sourceObject);

            if (sourceObject is ICloneSupport)
                ((ICloneSupport)sourceObject).EndUseAsCloneSource(result);

            return result;
        }
    }
}
