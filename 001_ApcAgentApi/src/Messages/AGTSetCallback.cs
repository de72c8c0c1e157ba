/*
 * Builds the AGTSetCallback command in one of two segment layouts. The first is date, time and
 * phone index; the second is date, time, an empty segment, name and number. The date text comes
 * from a pattern the caller supplies, and the time is always the hour and minute as four digits.
 */
using System;

namespace ApcAgentApi.Messages
{
    public class AGTSetCallback : MessageBase
    {
        private GenericMessage genericMesage;
        
        public AGTSetCallback(DateTime dateTime, string dateFormat, int phoneIndex) //variant using PhoneIIndex from callingList
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, 
                new string[] { getConvertedDate(dateTime, dateFormat), getConvertedTime(dateTime), phoneIndex.ToString()});
        }

        /// <summary>
        /// Rejects a null or empty number. The blank third segment keeps the name and number in the
        /// fourth and fifth positions.
        /// </summary>
        public AGTSetCallback(DateTime dateTime, string dateFormat, string recallNumber, string recallName)    //gaining semisession variant
        {
            if (string.IsNullOrEmpty(recallNumber))
                throw new ArgumentNullException("Nr telefonu nie może być pusty");

            genericMesage = new GenericMessage(this.HeaderKeyword, 
                new string[] { getConvertedDate(dateTime, dateFormat), getConvertedTime(dateTime), "", recallName, recallNumber});
        }

        /// <summary>
        /// Substitutes the tokens in the pattern, and each Replace changes every occurrence. For
        /// year 1987 and month 3, "MM-DD-CCYY" gets CC "19", YY "87" and MM "03".
        /// </summary>
        private string getConvertedDate(DateTime dateTime, string dateFormat) //DD-MM-YYYY / MM-DD-YYYY
        {
            string dateString = dateFormat;
            dateString = dateString.Replace("CC", dateTime.Year.ToString().Substring(0, 2));
            dateString = dateString.Replace("YY", dateTime.Year.ToString().Substring(2, 2).PadLeft(2, '0'));
            dateString = dateString.Replace("MM", dateTime.Month.ToString().PadLeft(2, '0'));
            dateString = dateString.Replace("DD", dateTime.Day.ToString().PadLeft(2, '0'));

            return dateString;
        }

        /// <summary>
        /// Hour 9 and minute 5 give "0905", with no separator between them.
        /// </summary>
        private string getConvertedTime(DateTime dateTime) //Time is always the same
        {
            return dateTime.Hour.ToString().PadLeft(2, '0') + dateTime.Minute.ToString().PadLeft(2, '0');
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
