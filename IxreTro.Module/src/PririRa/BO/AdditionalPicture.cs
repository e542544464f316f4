/*
 * Persists a named extra picture that belongs to one Protocol; the named association
 * "Protocol-AdditionalPictures" pairs this reference with the matching collection on Protocol.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace PririRa.BO
{
    public class AdditionalPicture : PictureBase
    {
        public AdditionalPicture(Session session) : base(session) { }

        string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        Protocol _Protocol;
        [Association("Protocol-AdditionalPictures")]
        public Protocol Protocol
        {
            get { return _Protocol; }
            set { SetPropertyValue("Protocol", ref _Protocol, value); }
        }
    }
}
