/*
 * Plain data carrier for custom settings: SharedUtil writes it to an XML file with XmlSerializer
 * and reads it back, and AutoMapper copies its values from and onto the stored CustomSettings
 * object.
 */
using System;
using System.Drawing;

namespace IxreTro.Module.DTO
{
    public class CustomSettingsDTO
    {
        public Boolean IsTitelblattActive { get; set; }
        public Boolean IsImpressumActive { get; set; }
        public Boolean IsTOCActive { get; set; }
        public Boolean IsInformationsseiteActive { get; set; }
        public Boolean IsZustandsprotokollActive { get; set; }
        public Boolean IsSchlussbemerkungActive { get; set; }
        public Boolean IsZusatzbilderReportActive { get; set; }
        public Boolean IsWatermarkTitelblattActive { get; set; }
        /// <summary>
        /// XmlSerializer writes this enum as its member name, not as a number.
        /// </summary>
        public ContentAlignment WatermarkTitelblattAlignment { get; set; }
        public Boolean IsWatermarkImpressumActive { get; set; }
        public String ReportModuleVersions { get; set; }
    }
}
