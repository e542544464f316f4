using System;

namespace ralnotra.Utils.ESR
{
    /// <summary>
    /// Swiss 'ESR' code line data manipulator
    /// </summary>
    public class ESRCodeLine
    {
        int[,] md;
        int[] checkDigit;
        string fIntCodeLine;
        double fAmount;
        string fRefNo;
        string fClientNo;
        ESRCurrency fCurrency;
        string fCodeLine;

        /// <summary>
        /// Create a new ESR Codeline object
        /// </summary>
        public ESRCodeLine()
        {
            md = new int[10, 10];
            checkDigit = new int[10];

            md[1, 0] = 9;
            md[2, 0] = 4;
            md[3, 0] = 6;
            md[4, 0] = 8;
            md[5, 0] = 2;
            md[6, 0] = 7;
            md[7, 0] = 1;
            md[8, 0] = 3;
            md[9, 0] = 5;

            md[0, 1] = 9;
            md[1, 1] = 4;
            md[2, 1] = 6;
            md[3, 1] = 8;
            md[4, 1] = 2;
            md[5, 1] = 7;
            md[6, 1] = 1;
            md[7, 1] = 3;
            md[8, 1] = 5;
            md[9, 1] = 0;

            md[0, 2] = 4;
            md[1, 2] = 6;
            md[2, 2] = 8;
            md[3, 2] = 2;
            md[4, 2] = 7;
            md[5, 2] = 1;
            md[6, 2] = 3;
            md[7, 2] = 5;
            md[8, 2] = 0;
            md[9, 2] = 9;

            md[0, 3] = 6;
            md[1, 3] = 8;
            md[2, 3] = 2;
            md[3, 3] = 7;
            md[4, 3] = 1;
            md[5, 3] = 3;
            md[6, 3] = 5;
            md[7, 3] = 0;
            md[8, 3] = 9;
            md[9, 3] = 4;

            md[0, 4] = 8;
            md[1, 4] = 2;
            md[2, 4] = 7;
            md[3, 4] = 1;
            md[4, 4] = 3;
            md[5, 4] = 5;
            md[6, 4] = 0;
            md[7, 4] = 9;
            md[8, 4] = 4;
            md[9, 4] = 6;

            md[0, 5] = 2;
            md[1, 5] = 7;
            md[2, 5] = 1;
            md[3, 5] = 3;
            md[4, 5] = 5;
            md[5, 5] = 0;
            md[6, 5] = 9;
            md[7, 5] = 4;
            md[8, 5] = 6;
            md[9, 5] = 8;

            md[0, 6] = 7;
            md[1, 6] = 1;
            md[2, 6] = 3;
            md[3, 6] = 5;
            md[4, 6] = 0;
            md[5, 6] = 9;
            md[6, 6] = 4;
            md[7, 6] = 6;
            md[8, 6] = 8;
            md[9, 6] = 2;

            md[0, 7] = 1;
            md[1, 7] = 3;
            md[2, 7] = 5;
            md[3, 7] = 0;
            md[4, 7] = 9;
            md[5, 7] = 4;
            md[6, 7] = 6;
            md[7, 7] = 8;
            md[8, 7] = 2;
            md[9, 7] = 7;

            md[0, 8] = 3;
            md[1, 8] = 5;
            md[2, 8] = 0;
            md[3, 8] = 9;
            md[4, 8] = 4;
            md[5, 8] = 6;
            md[6, 8] = 8;
            md[7, 8] = 2;
            md[8, 8] = 7;
            md[9, 8] = 1;

            md[0, 9] = 5;
            md[1, 9] = 0;
            md[2, 9] = 9;
            md[3, 9] = 4;
            md[4, 9] = 6;
            md[5, 9] = 8;
            md[6, 9] = 2;
            md[7, 9] = 7;
            md[8, 9] = 1;
            md[9, 9] = 3;

            checkDigit[0] = 0;
            checkDigit[1] = 9;
            checkDigit[2] = 8;
            checkDigit[3] = 7;
            checkDigit[4] = 6;
            checkDigit[5] = 5;
            checkDigit[6] = 4;
            checkDigit[7] = 3;
            checkDigit[8] = 2;
            checkDigit[9] = 1;
        }

        /// <summary>
        /// A double representing the amount of money to pay, 
        /// including up to two value behind the decimal comma as cents.
        /// (see the static methods GetMainAmountAsString() and GetFractionAsString())
        /// </summary>
        public double Amount
        {
            set
            {
                fAmount = value;
            }
            get
            {
                return fAmount;
            }
        }

        /// <summary>
        /// Return the uint part of a floating point number, for example 172 in 172.50
        /// </summary>
        /// <param name="num">The floating point number to extract the main part from</param>
        /// <returns>The main part of the floating point number</returns>
        public static string GetMainAmountAsString(double num)
        {
            return (Convert.ToInt32(Math.Truncate(num))).ToString();
        }

        /// <summary>
        /// Return the fractional part (after - but not including - the comma/period) of a floating point number, for example 50 in 172.50
        /// </summary>
        /// <param name="num">The floating point number to extract the fraction from</param>
        /// <returns>The fraction part of the floating point number</returns>
        public static string GetFractionAsString(double num)
        {
            return string.Format("{0:0.00}", num - Convert.ToInt32(Math.Truncate(num))).Substring(2, 2);
        }

        /// <summary>
        /// ESR reference number
        /// </summary>
        public string RefNo
        {
            get
            {
                return fRefNo;
            }
            set
            {
                fRefNo = value != null ? value : string.Empty;
                fRefNo = fRefNo.Replace(" ", "");
                if (fRefNo.Length < 27)
                {
                    //Fill up to 26 character length left to right with 0s
                    int length = fRefNo.Length;
                    for (int i = 0; i < (26 - length); i++)
                    {
                        fRefNo = "0" + fRefNo;
                    }
                    //calculate the check sum (Prüfzifffer) of the 26-char length reference number;
                    //insert this sum to the end (-> 27 characters)
                    fRefNo = fRefNo + Modulo10(fRefNo);
                }
            }
        }

        public string GetPureRefNo()
        {
            return RefNo.Substring(0, RefNo.Length - 1);
        }

        /// <summary>
        /// Returns the 27 character length reference number grouped in the well known shape '00 00000 00000 00000 00000 00000'
        /// </summary>
        public string GetGroupedRefNo()
        {
            if (RefNo.Length == 27)
            {
                return (RefNo.Substring(0, 2) + " " +
                        RefNo.Substring(2, 5) + " " +
                        RefNo.Substring(7, 5) + " " +
                        RefNo.Substring(12, 5) + " " +
                        RefNo.Substring(17, 5) + " " +
                        RefNo.Substring(22, 5));
            }
            else
                throw new InvalidOperationException("Reference number is not 27 digits long");
        }

        /// <summary>
        /// Return the client number as an ESR number (9 chars long)
        /// </summary>
        public string ClientNo
        {
            get
            {
                return fClientNo;
            }
            set
            {
                fClientNo = NormalizeClientNo(value);
            }
        }

        /// <summary>
        /// Normalize client numbers which may
        /// - contain portion separators ("-")
        /// </summary>
        /// <param name="clientNo">The client number to format</param>
        /// <returns>The formatted client number</returns>
        public static string NormalizeClientNo(string clientNo)
        {
            int prefix, number, check;
            if (clientNo.Contains("-"))
            {
                string[] portions = clientNo.Split('-');
                if (portions.Length < 3) throw new InvalidOperationException("ESR Client number must contain of 3 portions");
                prefix = Int32.Parse(portions[0]);
                number = Int32.Parse(portions[1]);
                check = Int32.Parse(portions[2]);
            }
            else
            {
                if (clientNo.Length == 9) return clientNo;
                prefix = Int32.Parse(clientNo.Substring(0, 2));
                number = Int32.Parse(clientNo.Substring(2, clientNo.Length - 3));
                check = Int32.Parse(clientNo.Substring(clientNo.Length - 1,  1));
            }
            return string.Format("{0:00}{1:000000}{2:0}", prefix, number, check);
        }

        /// <summary>
        /// Currency
        /// </summary>
        public ESRCurrency Currency
        {
            get
            {
                return fCurrency;
            }
            set
            {
                fCurrency = value;
            }
        }

        /// <summary>
        /// Calculates checksum for a given number following ESR criteria
        /// </summary>
        /// <param name="no">The number to be checked</param>
        /// <returns>Checksum</returns>
        int Modulo10(string no)
        {
            int carry = 0;
            for (int i = 0; i < no.Length; i++)
            {
                carry = md[(Convert.ToInt32(no[i].ToString())), carry];
            }
            return checkDigit[carry];
        }

        protected string GenerateCodeLine()
        {
            string codeline;

            if (Currency == ESRCurrency.CHF)
                codeline = "01";
            else
                codeline = "21";
            codeline += string.Format("{0:00000000}", Convert.ToInt32(GetMainAmountAsString(Amount)));
            codeline += GetFractionAsString(Amount);
            codeline += Modulo10(codeline);
            codeline += ">";
            codeline = codeline + RefNo + "+ ";
            codeline = codeline + ClientNo + ">";

            return codeline;
        }

        public string CodeLine
        {
            get
            {
                return GenerateCodeLine();
            }
            set
            {
                if (value != fCodeLine)
                {
                    fCodeLine = value;
                    int i = 0;
                    fRefNo = "";
                    fAmount = 0.0;
                    fClientNo = "";
                    fIntCodeLine = fCodeLine.Replace(" ", "");
                    int length = fIntCodeLine.Length;
                    if (fIntCodeLine.Substring(length - 1, 1) == ">" && fIntCodeLine.Substring((length - 1) - 10, 1) == "+")
                    {
                        if (fIntCodeLine.Substring(13, 1) == ">" || fIntCodeLine.Substring(3, 1) == ">")
                        {
                            string part = fIntCodeLine.Substring(0, 2);
                            if (part == "01" || part == "21")
                            {
                                if (part == "01")
                                    fCurrency = ESRCurrency.CHF;
                                else
                                    fCurrency = ESRCurrency.EUR;
                                fAmount = Convert.ToDouble(fIntCodeLine.Substring(2, 8) + "." + fIntCodeLine.Substring(10, 2), System.Globalization.CultureInfo.InvariantCulture);
                                i = 14;
                                if (Modulo10(fIntCodeLine.Substring(0, 12)) != Convert.ToInt32(fIntCodeLine.Substring(12, 1)))
                                {
                                    fAmount = 0.0;
                                    throw new Exception("Checksum error in amount");
                                }
                            }
                            //this is a referenz call
                            else if (part == "04" || part == "31")
                            {
                                if (part == "04")
                                    fCurrency = ESRCurrency.CHF;
                                else
                                    fCurrency = ESRCurrency.EUR;
                                fAmount = 0.0;
                                i = 4;
                            }
                            fRefNo = fIntCodeLine.Substring(i, fIntCodeLine.IndexOf("+") - i);
                            i = fIntCodeLine.IndexOf("+") + 1;
                            if (Modulo10(fRefNo.Substring(0, fRefNo.Length - 1)) != Convert.ToInt32(fIntCodeLine.Substring(fIntCodeLine.IndexOf("+") - 1, 1)))
                            {
                                fRefNo = "";
                                throw new Exception("Checksum error in reference number");
                            }
                            fClientNo = fIntCodeLine.Substring(i, 9);
                            if (Modulo10(fClientNo.Substring(0, fClientNo.Length - 1)) != Convert.ToInt32(fIntCodeLine.Substring(i + 8, 1)))
                            {
                                fClientNo = "";
                                throw new Exception("Checksum error in ESR client number");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find a ESR codeline within a given string
        /// </summary>
        /// <param name="source">The string to look in</param>
        /// <returns>The first ESR codeline found, otherwise an empty string</returns>
        public string FindESRLine(string source)
        {
            System.Text.RegularExpressions.Match regMatch = System.Text.RegularExpressions.Regex.Match(source, @"(([0][1])|([2][1])|([0][4][2])|([3][1][9]))((\d{11,}>)|>)((\d{16,})|(\d{27,}))([+] |[+])(\d{9,})>"); //eg. 012164003422234>880001000000008+ 263724501>
            if (regMatch.Success)
                return (regMatch.ToString());
            else
                return (string.Empty);
        }
    }

    public enum ESRCurrency
    {
        CHF,
        EUR
    }
}
