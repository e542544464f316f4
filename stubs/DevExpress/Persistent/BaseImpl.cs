// Stand-in for DevExpress.Persistent.BaseImpl (outside code, not available here): the base business
// class with a Guid key and the library classes the project names.
using System;
using DevExpress.Xpo;

namespace DevExpress.Persistent.BaseImpl
{
    public enum OidInitializationMode { OnSaving, AfterConstruction }

    /// <summary>A persistent object with a Guid key (given after construction or when first saved).</summary>
    [NonPersistent]
    public class BaseObject : XPBaseObject
    {
        public static OidInitializationMode OidInitializationMode { get; set; }

        public BaseObject() { }
        public BaseObject(Session session) : base(session) { }

        [Key(false)]
        public Guid Oid { get; set; }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            if (OidInitializationMode == OidInitializationMode.AfterConstruction && Oid == Guid.Empty) Oid = Guid.NewGuid();
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            if (Oid == Guid.Empty) Oid = Guid.NewGuid();
        }
    }

    /// <summary>A category in a tree of categories.</summary>
    public class HCategory : BaseObject
    {
        public HCategory(Session session) : base(session) { }

        string name;
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }

        HCategory parent;
        [Association("HCategoryParent-Child")]
        public HCategory Parent { get { return parent; } set { SetPropertyValue("Parent", ref parent, value); } }

        [Association("HCategoryParent-Child"), Aggregated]
        public XPCollection<HCategory> Children { get { return GetCollection<HCategory>("Children"); } }

        public override string ToString() { return Name; }
    }

    /// <summary>A stored report layout: its display name and the layout bytes.</summary>
    public class ReportDataV2 : BaseObject
    {
        public ReportDataV2(Session session) : base(session) { }

        string displayName;
        public string DisplayName { get { return displayName; } set { SetPropertyValue("DisplayName", ref displayName, value); } }

        byte[] content;
        [Size(SizeAttribute.Unlimited)]
        public byte[] Content { get { return content; } set { SetPropertyValue("Content", ref content, value); } }
    }
}
