/*
 * Parses and builds the fixed-width message header: keyword 20 characters, type 1, client 20,
 * process id 6, invoke id 4, and segment count 4, for 55 characters in all. One constructor parses
 * a received header and trims each field; the others take the values, then build the text with
 * updateHeaderString, which GetHeaderString returns.
 */
using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi
{
    public class MessageHeader
    {
        private string headerString;
        private string keyword;
        private MessageType type;
        private string client;
        private string processId;
        private string invokeId;
        private int noOfSegments;
        private bool arbitrary;

        public string Keyword { get { return keyword; } }
        public MessageType Type { get { return type; } }
        public string Client { get { return client; } }
        public string ProcessId { get { return processId; } }
        public string InvokeId { get { return invokeId; } }
        public bool Arbitrary { get { return arbitrary; } }
        public int NoOfSegments { get { return noOfSegments; } }

        /// <summary>
        /// Throws ArgumentException unless the text is exactly 55 characters and its last four
        /// characters parse as an integer; Arbitrary is always false on this path.
        /// </summary>
        internal MessageHeader(String headerString)
        {
            checkHeader(headerString);
            keyword = headerString.Substring(0, 20).Trim();
            // The type is the single character at index 20, between the keyword and client fields.
            type = headerString[20].ToString().GetMessageType();
            client = headerString.Substring(21, 20).Trim();
            processId = headerString.Substring(41, 6).Trim();
            invokeId = headerString.Substring(47, 4).Trim();
            int num;
            if (!Int32.TryParse(headerString.Substring(51, 4), out num))
                throw new ArgumentException("Bad message header number of segments count");
            else
                noOfSegments = num;
            this.headerString = headerString;
        }
        private void createMessageHeader(
            string keyword,
            MessageType type,
            string client,
            string processId,
            string invokeId,
            bool arbitrary,
            int noOfSegments)
        {
            this.keyword = keyword ;
            this.type = type;
            this.client = client;
            this.processId = processId;
            this.invokeId = invokeId;
            this.noOfSegments = noOfSegments;
            this.arbitrary = arbitrary;
            updateHeaderString();
        }
        internal MessageHeader(
            string keyword,
            MessageType type,
            string client,
            string processId,
            string invokeId,
            bool arbitrary,
            int noOfSegments)
        {
            createMessageHeader(keyword, type, client, processId, invokeId, arbitrary, noOfSegments);
        }

        internal MessageHeader(
            string keyword,
            MessageType type,
            string client,
            string processId,
            string invokeId,
            int noOfSegments)
        {
            createMessageHeader(keyword, type, client, processId, invokeId, false, noOfSegments);
        }

        private void updateHeaderString()
        {
            // PadRight only pads, so each value must fit its width for the fields to land at the
            // offsets the parsing constructor reads; for example a segment count of 3 becomes "3"
            // and three spaces.
            headerString = keyword.PadRight(20);
            headerString += type.GetStringValue();
            headerString += client.PadRight(20);
            headerString += processId.PadRight(6);
            headerString += invokeId.PadRight(4);
            headerString += noOfSegments.ToString().PadRight(4);
            if(arbitrary)
            {
                // The marker goes after the 55 fixed characters, so such a header is longer than
                // the parsing constructor accepts.
                headerString += "arbitrary";
            }
        }
        private static void checkHeader(String message)
        {
            if (message.Length != 55)
                throw new ArgumentException("Bad message header");
        }

        internal string GetHeaderString()
        {
            return headerString;
        }
    }
}
