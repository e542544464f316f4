/*
 * Extension methods that derive report values from protocols and pictures: whether any
 * condition-protocol flag is set, whether an external image file exists, a display name for a
 * picture's object, and a creator line built from the office address. PrepareForReport renumbers
 * each picture's detail pictures and stores the result of HasExternalImage on every external
 * picture and detail picture. A report that reads Index or ExistsExternalImage therefore depends
 * on it having run first.
 */
using System;
using System.Linq;

using IxreTro.Module;
using IxreTro.Module.Settings;
using PririRa.BO;


namespace PririRa.BO
{
    public static class BOHelpers
    {
        /// <summary>
        /// True when at least one of the seven Zustandsprotokolle flags is set.
        /// </summary>
        public static bool AnyZustandsprotokolle(this Protocol prot)
        {
            return prot.IsZustandsprotokolleAussenanlagen ||
                prot.IsZustandsprotokolleEntwaesserungsanlagen ||
                prot.IsZustandsprotokolleFassaden ||
                prot.IsZustandsprotokolleGleisanlagen ||
                prot.IsZustandsprotokolleInnenraeume ||
                prot.IsZustandsprotokolleKunstbauten ||
                prot.IsZustandsprotokolleStrassen;


        }

        /// <summary>
        /// Tells whether a picture exists in the external picture directory.
        /// </summary>
        /// <param name="pb"></param>
        /// <returns></returns>
        public static bool HasExternalImage(this PictureBase pb)
        {
            // The directory comes from the app settings of this object's data layer, with
            // SharedUtil.DefaultExtPicFolder passed as the default value.
            var settings = FENNELIX.Settings.AppSettingsManager.GetInstance(pb.Session.DataLayer);
            var extDir = settings.GetValue<string>(SettingsHandler.ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder);
            // The && short-circuits, so the file lookup only runs for pictures flagged External.
            return pb.External && ImageIO.ExistsExtPicture(pb.ExternalPictureNumber, extDir);
        }

        public static string ObjektDisplayName(this Picture p)
        {
            // Objekt holds either a literal name or one of two keys that point at free-text fields
            // on the protocol; "AnderesObjekt2" returns Protocol.AnderesObjekt2, while any other
            // text is returned unchanged.
            switch (p.Objekt)
            {
                case "AnderesObjekt":
                    return p.Protocol.AnderesObjekt;
                case "AnderesObjekt2":
                    return p.Protocol.AnderesObjekt2;                   
            }
            return p.Objekt;
            
        }

        public static String ErstellerString(this Protocol prot)
        {
            // Splits the office address into non-empty lines and drops every line containing
            // "Postfach"; with no Buerostandort the address is empty, so there are no lines.
            var addrLines = (prot.Buerostandort == null ? string.Empty : prot.Buerostandort.Adresse).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).Where(s => !s.Contains("Postfach"));
            // Keeps all but the last remaining line, e.g. "Str. 1\n8000 Zürich\nSchweiz" gives
            // "Str. 1, 8000 Zürich"; with zero lines Count()-1 is -1, Take yields nothing and the
            // address part is empty.
            var addr = string.Join(", ", addrLines.Take(addrLines.Count() - 1)); // remove country
            return "Ersteller/Ausführendes Unternehmen: FENROMEX AG, " + addr;
        }

        public static void PrepareForReport(this Protocol prot)
        {
            foreach (var p in prot.Pictures)
            {
                // Snapshots the Oids in current Index order, so the loop can rewrite Index without
                // changing the order it walks; OrderBy is stable, so equal indexes keep collection
                // order.
                var orderedDetailOids = p.DetailPictures.OrderBy(dp => dp.Index).Select(dp => dp.Oid).ToArray();
                int index = 1;
                foreach (var dpOid in orderedDetailOids)
                {
                    var dp = p.DetailPictures.First(d => d.Oid == dpOid);
                    // Renumbers consecutively from 1, e.g. indexes 3, 7, 10 become 1, 2, 3.
                    dp.Index = index++;
                    if (dp.External)
                    {
                        dp.ExistsExternalImage = dp.HasExternalImage();
                    }
                }
                if (p.External)
                {
                    p.ExistsExternalImage = p.HasExternalImage();
                }
            }
        }

    }
}
