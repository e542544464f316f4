/*
 * Persists an expert record: a name, two further text lines and two images, a photo and a
 * signature. Both images go through ImageValueConverter, which turns the System.Drawing.Image into
 * a storable value when saving and back into an image when loading.
 */
using DevExpress.Xpo;
using System.Drawing;
using DevExpress.Xpo.Metadata;

namespace PririRa.BO
{
    public class Experte : XPObject
    {
        public Experte(Session session) : base(session) { }

        string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        string _Zeile2;
        public string Zeile2
        {
            get { return _Zeile2; }
            set { SetPropertyValue("Zeile2", ref _Zeile2, value); }
        }

        string _Zeile3;
        public string Zeile3
        {
            get { return _Zeile3; }
            set { SetPropertyValue("Zeile3", ref _Zeile3, value); }
        }



        Image _Foto;
        /// <summary>
        /// The converter attribute is what lets XPO persist an Image-typed property at all.
        /// </summary>
        [ValueConverter(typeof(ImageValueConverter))]
        public Image Foto
        {
            get { return _Foto; }
            set { SetPropertyValue("Foto", ref _Foto, value); }
        }


        Image _Unterschrift;
        [ValueConverter(typeof(ImageValueConverter))]
        public Image Unterschrift
        {
            get { return _Unterschrift; }
            set { SetPropertyValue("Unterschrift", ref _Unterschrift, value); }
        }



    }


}
