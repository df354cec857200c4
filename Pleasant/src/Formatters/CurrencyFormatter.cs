/*
 * Spells out a decimal amount in English words. ToEnglish formats the amount as an
 * invariant-culture string and splits off up to two fraction digits as cents. It then walks the
 * whole part from the right in three-digit groups. ConvertHundreds renders each group through
 * ConvertTens and ConvertDigit, and a scale word is attached by the group's position. Dollar and
 * cents wording, space cleanup and letter case are applied last, in that order. The SearchStr,
 * Left, Right and Mid helpers wrap string methods so the digit slicing reads by position.
 */
using System;


namespace Pleasant.Formatters
{
    public static class CurrencyFormatter
    {
        /// <summary>
        /// Returns -1 when cStr is absent, which ToEnglish treats as a number with no fraction
        /// part.
        /// </summary>
        private static int SearchStr(string sStr, string cStr) {
            return sStr.IndexOf(cStr);
        }

        private static string Left(string numStr, int index) {
            return numStr.Substring(0, index);
        }

        private static string Right(string numStr, int index) {
            // Unlike Left and Mid, Right clamps the count to the string length, so Right("7", 3)
            // returns "7" instead of throwing; ToEnglish relies on this for the last, shorter
            // group.
            if (numStr.Length < index) {
                index = numStr.Length;
            }
            return numStr.Substring(numStr.Length - index);
        }

        private static string Mid(string numStr, int start, int length) {
            return numStr.Substring(start, length);
        }

        //ConvertHundreds: Converts a number <1000 to english
        private static string ConvertHundreds(string strNum) {
            string result = "";
            //return empty if number is 0
            if (Convert.ToDecimal(strNum) == 0)
            {
                // A group such as "000" yields an empty string, which lets ToEnglish skip both the
                // group and its scale word, so 1000000 reads "One Million" with no "Thousand".
                return "";
            }

            //append leading zeros to number.
            strNum = Right("000" + strNum, 3);

            // do we have a hundreds place digit to convert?
            if (string.Compare(Left(strNum, 1), "0") != 0)
            {
                // Padding made strNum exactly three characters, e.g. "7" becomes "007", so index 0
                // is hundreds, 1 is tens and 2 is ones; the trailing space on "Hundred " and the
                // tens words is collapsed later in ToEnglish.
                result = ConvertDigit(Left(strNum, 1)) + " Hundred ";
            }
            // do we have a tens place digit to convert?
            if (string.Compare(Mid(strNum, 1, 1), "0") != 0)
            {
                // A nonzero tens digit hands both last digits to ConvertTens, which also supplies
                // the ones word; otherwise only the ones digit is spelled, so "305" gives "Three
                // Hundred Five".
                result = result + ConvertTens(Mid(strNum, 1, 2));
            }
            else
            { // if not convert ones place digit.
                result = result + ConvertDigit(Mid(strNum, 2, 1));
            }
            return result;
        }

        private static string ConvertTens(string strTens) {
            string functionReturnValue = "";
            // Is value between 10 and 19?
            if (Convert.ToInt16(Left(strTens, 1)) == 1)
            {
                // A leading 1 marks a teen, whose single name replaces the ones word entirely,
                // e.g. "14" becomes "Fourteen".
                int tmpTens = Convert.ToInt16(strTens);
                switch (tmpTens)
                {
                    case 10:
                        {
                            functionReturnValue = "Ten";
                            break;
                        }
                    case 11:
                        {
                            functionReturnValue = "Eleven";
                            break;
                        }
                    case 12:
                        {
                            functionReturnValue = "Twelve";
                            break;
                        }
                    case 13:
                        {
                            functionReturnValue = "Thirteen";
                            break;
                        }
                    case 14:
                        {
                            functionReturnValue = "Fourteen";
                            break;
                        }
                    case 15:
                        {
                            functionReturnValue = "Fifteen";
                            break;
                        }
                    case 16:
                        {
                            functionReturnValue = "Sixteen";
                            break;
                        }
                    case 17:
                        {
                            functionReturnValue = "Seventeen";
                            break;
                        }
                    case 18:
                        {
                            functionReturnValue = "Eighteen";
                            break;
                        }
                    case 19:
                        {
                            functionReturnValue = "Nineteen";
                            break;
                        }
                    default:
                        {
                            break;
                        }

                }
            }
            else // .. otherwise it's between 20 and 99.
            {
                // A leading 0 matches no case and leaves the tens word empty; this path serves
                // cents such as "05", which becomes just "Five", while "00" becomes "".
                switch (Convert.ToInt16(Left(strTens, 1)))
                {
                    case 2:
                        {
                            functionReturnValue = "Twenty ";
                            break;
                        }
                    case 3:
                        {
                            functionReturnValue = "Thirty ";
                            break;
                        }
                    case 4:
                        {
                            functionReturnValue = "Forty ";
                            break;
                        }
                    case 5:
                        {
                            functionReturnValue = "Fifty ";
                            break;
                        }
                    case 6:
                        {
                            functionReturnValue = "Sixty ";
                            break;
                        }
                    case 7:
                        {
                            functionReturnValue = "Seventy ";
                            break;
                        }
                    case 8:
                        {
                            functionReturnValue = "Eighty ";
                            break;
                        }
                    case 9:
                        {
                            functionReturnValue = "Ninety ";
                            break;
                        }
                }
                // convert ones place digit
                functionReturnValue = functionReturnValue + ConvertDigit(Right(strTens, 1));
            }
            return functionReturnValue;
        }

        private static string ConvertDigit(string strDigit) {
            string functionReturnValue = "";
            // The digit is parsed as a number, and 0 falls to the default and produces "", so zero
            // digits add no word.
            int tmpDig = Convert.ToInt16(strDigit);
            switch (tmpDig)
            {
                case 1:
                    {
                        functionReturnValue = "One";
                        break;
                    }
                case 2:
                    {
                        functionReturnValue = "Two";
                        break;
                    }
                case 3:
                    {
                        functionReturnValue = "Three";
                        break;
                    }
                case 4:
                    {
                        functionReturnValue = "Four";
                        break;
                    }
                case 5:
                    {
                        functionReturnValue = "Five";
                        break;
                    }
                case 6:
                    {
                        functionReturnValue = "Six";
                        break;
                    }
                case 7:
                    {
                        functionReturnValue = "Seven";
                        break;
                    }
                case 8:
                    {
                        functionReturnValue = "Eight";
                        break;
                    }
                case 9:
                    {
                        functionReturnValue = "Nine";
                        break;
                    }
                default:
                    {
                        functionReturnValue = "";
                        break;
                    }

            }
            return functionReturnValue;
        }

        public static string ToEnglish(decimal amount, bool capitalize, bool includeDollarVerbiage, bool allCaps, bool includeCentsVerbiage) {
            // Index 0 is never read, because sPlace starts at 1 for the lowest group, which gets
            // the empty scale word.
            var numberPlaces = new string[] {"", "", " Thousand ", " Million ", " Billion ", " Trillion ",
                " Quadrillion ", " Quintillion ", " Sextillion "};
            string start = "";
            string end = "";
            string centsText = "";
            // Holds the raw two cent digits, e.g. "05", for the wording that writes cents as
            // numerals; when there are no cents, the empty centsText branch is taken instead.
            string centsTextForNoCentsVerbiage = "0";

            int sPlace = 1;
            int decimalIndex;

            string numStr = amount.ToString(System.Globalization.CultureInfo.InvariantCulture);
            decimalIndex = SearchStr(numStr, ".");
            // A string ending in "." is cut to its whole part, but decimalIndex is left unchanged,
            // so the cents test below then fails.
            if (decimalIndex > 0) {
                if (numStr.Length == decimalIndex + 1) {
                    numStr = Left(numStr, decimalIndex);
                }
            }

            // are there Cents?
            if ((decimalIndex > 0) && (numStr.Length > decimalIndex + 1))
            {
                // The fraction digits are padded with "00" and cut to two, so ".5" becomes "50"
                // and ".999" becomes "99"; digits beyond the second are dropped, not rounded.
                start = Left(Mid(numStr, decimalIndex + 1, numStr.Length - (decimalIndex + 1)) + "00", 2);
                centsText = ConvertTens(start);
                centsTextForNoCentsVerbiage = start;
                // trim cents to convert just the dollars.
                numStr = Left(numStr, decimalIndex);

            }
            // convert thousands into strings

            // loop through number and convert each three digit group to text. Append number title.
            while (numStr != "")
            {
                // Example 1234.5: the groups "234" and then "1" give "Two Hundred Thirty Four" and
                // "One" plus " Thousand ". Each is prepended, so end reads "One Thousand Two
                // Hundred Thirty Four".
                start = ConvertHundreds(Right(numStr, 3));
                if (start != "")
                {
                    end = start + numberPlaces[sPlace] + end;
                }
                if (numStr.Length > 3)
                {
                    numStr = Left(numStr, numStr.Length - 3);
                }
                else
                {
                    numStr = "";
                }
                sPlace = sPlace + 1;

            }

            if (includeDollarVerbiage) {
                // An empty end means every group was zero, i.e. the whole part is 0.
                if (end.Length == 0) {
                    end = "Zero Dollars";
                } else if (end == "One") {
                    end = "One Dollar";
                } else {
                    end = end + " Dollars";
                }

                // With includeCentsVerbiage, cents are spelled ("And Fifty Cents"). Without it,
                // they are written as the two raw digits ("And 05 Cents"), with "And No Cents" for
                // zero and "And 1 Cent" for one.
                if (includeCentsVerbiage) {
                    if (centsText.Length == 0) {
                        centsText = " And Zero Cents";
                    } else if (centsText == "One") {
                        centsText = " And One Cent";
                    } else {
                        centsText = " And " + centsText + " Cents";
                    }
                } else {
                    if (centsText.Length == 0) {
                        centsText = " And No Cents";
                    } else if (centsText == "One") {
                        centsText = " And 1 Cent";
                    } else {
                        centsText = " And " + centsTextForNoCentsVerbiage + " Cents";
                    }
                }
            } 
            else 
            {
                // Without dollar wording, nonzero cents are appended as a spelled two-digit number
                // after "Point", e.g. 1.5 gives "One Point Fifty"; zero cents add nothing.
                if (centsText.Length > 0)
                {
                    centsText = " Point " + centsText;
                }
            }

            string returnValue = end + centsText;
            // Remove double spaces.
            returnValue = returnValue.Replace("   ", " ");
            // Joining words that carry their own leading and trailing spaces leaves doubled
            // spaces, e.g. "Fifty " + " Cents", and these replacements reduce them to single
            // spaces.
            returnValue = returnValue.Replace("  ", " ");

            // allCaps takes precedence over capitalize. capitalize alone gives sentence case,
            // upper-casing only the first letter and lower-casing the rest, and with neither flag
            // the whole text is lower case.
            if (allCaps) {
                returnValue = returnValue.ToUpper();
            } else if (capitalize && returnValue.Length > 0) {
                returnValue = returnValue.Substring(0, 1).ToUpper() + returnValue.Substring(1, returnValue.Length - 1).ToLower();
            } else {
                returnValue = returnValue.ToLower();
            }
            return returnValue;
        }

        /// <summary>
        /// This overload turns on dollar wording and spelled cents and turns off all caps; for
        /// 1234.5 with capitalize true it returns "One thousand two hundred thirty four dollars and
        /// fifty cents".
        /// </summary>
        public static string ToEnglish(decimal amount, bool capitalize) {
            return ToEnglish(amount, capitalize, true, false, true);
        }
    }
}
