/*
 * Carries information about changed persistent objects and connected clients. ChangedObjectInfo
 * identifies an object by the full name of its runtime type and a Guid, and
 * ObjectsChangedEventArgs passes an array of these to handlers. ChangedObjectDetails collects the
 * per-property changes of one object. ClientInfo pairs a client id and user name with its
 * callback.
 */
using System;
using DevExpress.Xpo;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;

namespace FENNELIX.Utils.AppServer {
    public class ChangedObjectInfo {
        public ChangedObjectInfo() { }

        public ChangedObjectInfo(object obj, Guid oid) {
            Oid = oid;
            // Only the runtime type is read from obj, which must not be null; the object itself is
            // not kept.
            ClassName = obj.GetType().FullName;
        }

        public string ClassName { get; set; }
        public Guid Oid { get; set; }
    }

    public class ChangedObjectDetails {
        public ChangedObjectDetails(IXPObject theObject) {
            Object = theObject;
            ChangedProperties = new List<ChangedPropertyInfo>();
        }

        public IXPObject Object { get; set; }
        public IEnumerable<ChangedPropertyInfo> ChangedProperties { get; set; }

        /// <summary>
        /// Repeated calls for one property keep the first old value and the latest new value: "a"
        /// to "b" and then "b" to "c" records OldValue "a" and NewValue "c". Adding relies on
        /// ChangedProperties still being an IList.
        /// </summary>
        public void SetChangedProperty(string propertyName, object oldVal, object newVal) {
            var ch = ChangedProperties.FirstOrDefault(i => i.PropertyName == propertyName);
            if (ch == null) {
                ch = new ChangedPropertyInfo() { PropertyName = propertyName, OldValue = oldVal };
                ((IList<ChangedPropertyInfo>)ChangedProperties).Add(ch);
            }

            ch.NewValue = newVal;
        }
    }

    public class ChangedPropertyInfo {
        public string PropertyName { get; set; }
        public object OldValue { get; set; }
        public object NewValue { get; set; }
    }

    public class ClientInfo {
        public string ClientId { get; set; }

        public string UserName { get; set; }

        public IClientCallback Callback { get; set; }
    }

    public class ObjectsChangedEventArgs : EventArgs {
        public ChangedObjectInfo[] ChangedObjectInfos { get; set; }
    }
}
