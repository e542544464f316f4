/*
 * XAF collection source backed by a supplied IList, which CreateCollection returns as it is. The
 * criteria and top-returned-object overrides are empty, so neither filters nor limits the list.
 * Setting List only replaces the field.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using System;

namespace FENNELIX.Utils.Misc {
    public class ListCollectionSource : CollectionSource {
        private IList list;

        public ListCollectionSource(IObjectSpace objectSpace, Type objectType, IList objectList) : base(objectSpace, objectType) {
            list = objectList;
        }

        public IList List {
            get { return list; }
            set { list = value; }
        }

        protected override object CreateCollection() {
            return list;
        }

        protected override void ApplyCriteriaCore(CriteriaOperator criteria) {
        }

        protected override void ApplyTopReturnedObjects() {
        }
    }
}
