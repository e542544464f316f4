using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace ralnotra.Utils.ESR
{
    /// <summary>
    /// Represents a standard DTA V11 file (swiss bank B2B file format)
    /// </summary>
    public class V11File
    {
        private string _Content;
        private V11Payment[] _Payments;

        public string Content { get { return _Content; } }  
        public V11Payment[] Payments { get { return _Payments; } }

        /// <summary>
        /// Read the contents of a file
        /// </summary>
        /// <param name="filePath">The path to the file to read</param>
        public void LoadFromFile(string filePath)
        {
            LoadFromString(File.ReadAllText(filePath));
        }

        /// <summary>
        /// Read the contents of a string, line-by-line
        /// </summary>
        /// <param name="fileContent">The content of the ESR file to process</param>
        public void LoadFromString(string fileContent)
        {
            _Content = fileContent;
            List<V11Payment> paymentList = new List<V11Payment>();

            string[] lines = fileContent.Split(new string[] { Environment.NewLine, "\r", "\n" }, StringSplitOptions.None);
            foreach (string line in lines)
            {
                if (!line.StartsWith("99") && line.Length>77)//not an ESR (V11) footer line and line length minimum
                {
                    V11Payment payment = new V11Payment();
                    payment.ESRMemberNumber = line.Substring(3, 9);
                    payment.RefNo = line.Substring(12, 27);
                    payment.Amount = double.Parse(line.Substring(39, 8), CultureInfo.InvariantCulture) + double.Parse("0." + line.Substring(47, 2), CultureInfo.InvariantCulture); 
                    payment.Date = DateTime.ParseExact(line.Substring(71, 6), "yyMMdd", CultureInfo.InvariantCulture);
                    paymentList.Add(payment);
                }
            }
            _Payments = paymentList.ToArray();
        }
    }

    public class V11Payment
    {
        public string RefNo { get; set; }
        public double Amount { get; set; }
        public DateTime Date { get; set; }
        public string ESRMemberNumber { get; set; }

        /// <summary>
        /// Returns the reference number, but removes the last digit (4711123456780001 becomes 471112345678000)
        /// </summary>
        /// <returns>The reference number without the check digit</returns>
        public string GetPureRefNo()
        {
            if (string.IsNullOrEmpty(RefNo)) return string.Empty;
            return RefNo.Substring(0, RefNo.Length - 1);
        }
    }
}
