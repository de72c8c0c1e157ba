using System;
using System.Collections.Generic;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    //ApcCommunication message Object model is defined in documentation
    public class GenericMessage : MessageBase
    {
        /// <summary>
        /// Record separator placed before every segment of a message.
        /// </summary>
        private const char RS = '\u001E';
        /// <summary>
        /// Marks the end of a complete message.
        /// </summary>
        private const char ETX = '\u0003';
        /// <summary>
        /// Marks the end of a message piece that continues in the next piece.
        /// </summary>
        private const char ETB = '\u0017';

        private MessageHeader header;
        private string[] segments;
        private string messageString;
        
        public MessageHeader Header
        {
            get { return header; }
        }

        public string[] Segments
        {
            get { return segments; }
        }

        /// <summary>
        /// Parses a single complete message, so the text must end with ETX.
        /// </summary>
        public GenericMessage(string messageString)    //used for decoding incoming message
            : this(messageString, false)    //int this case there either is no reason to suspect illegal usage of ETB char or client can handle such case (MessageReceiver class).
        {
        }

        private GenericMessage(string messageString, bool acceptEtbAsEndOfMessage)    //used for decoding incoming message
        {
            buildIncomingMessage(messageString, acceptEtbAsEndOfMessage);
        }

        /// <summary>
        /// Throws ArgumentException on null or empty text or on a wrong final terminator; the
        /// header is always the part before the first RS.
        /// </summary>
        private void buildIncomingMessage(string messageString, bool acceptEtbAsEndOfMessage)    //used for message received from APC-server
        {
            this.messageString = messageString;

            if (string.IsNullOrEmpty(messageString))
                throw new ArgumentException("Bad message");

            // A single message or the final piece must end with ETX, while a continuation piece
            // must end with ETB.
            if (!acceptEtbAsEndOfMessage && messageString[messageString.Length-1] != GenericMessage.ETX)   //cannot return boolean because exception can provide info about what is wrong
                throw new ArgumentException("No proper ETX message terminator");

            if (acceptEtbAsEndOfMessage && messageString[messageString.Length - 1] != GenericMessage.ETB)   //cannot return boolean because exception can provide info about what is wrong
                throw new ArgumentException("No proper ETB message terminator");

            messageString = messageString.Substring(0, messageString.Length-1);  //remove final ETX/ETB char 
            // With no RS present, Split returns one element, so the header is still found and the
            // segment array is empty.
            string[] decodedRS = messageString.Split(GenericMessage.RS);   //message is containder in one sring, so SplitString extension method performs bad (donesnt split whole string)
            this.header = new MessageHeader(decodedRS[0]);
            this.segments = new string[decodedRS.Length - 1];

            for (int i = 1; i < decodedRS.Length; i++)
                this.segments[i - 1] = decodedRS[i];
        }

        /// <summary>
        /// Rebuilds one message from pieces in arrival order: every piece but the last must end
        /// with ETB and the last with ETX. An empty list fails when the last piece is read.
        /// </summary>
        public GenericMessage(List<string> incomingMessageSegments)    //note: incoming message can be split
        {                                                              //so here we join segments into signle message
            List<GenericMessage> incomingMessages = new List<GenericMessage>();
            int i;

            for (i = 0; i < incomingMessageSegments.Count - 1; i++)
                incomingMessages.Add(new GenericMessage(incomingMessageSegments[i], true)); //GenericMessage created from each segment, exception is threw if message string doesnt end with proper char

            incomingMessages.Add(new GenericMessage(incomingMessageSegments[incomingMessageSegments.Count - 1], false)); //same as above, APC message can be ended oonly with ETX char (false paraeter)
            this.messageString = "";                //initialize message string
            // Only the first piece's header is kept; the headers of the other pieces are not
            // compared.
            this.header = incomingMessages[0].Header;  //any Header passes, cause they are all keeping same information
            List<string> joinedSegments = new List<string>();

            foreach (var gm in incomingMessages)
            {
                // The joined text keeps each piece's own header and terminator, so it is not one
                // re-encoded message.
                this.messageString += gm.GetMessageString();                    //join message strings
                joinedSegments.AddRange(gm.Segments);                    //join segment data
            }

            this.segments = joinedSegments.ToArray();
        }

        /// <summary>
        /// Builds an outgoing command; a null segments array gives a header with a count of zero
        /// and no segments.
        /// </summary>
        private void buildGenericMessage(string keyword, bool arbitrary, string[] segments)   //used for outgoing message
        {
            int segmentsCount;
            if (segments == null) segmentsCount = 0;
            else segmentsCount = segments.Length;
            // The count passed to the header must match the number of segments appended after it.
            header = new MessageHeader(keyword, MessageType.Command, "OrigID", "MoAgt", "1", arbitrary, //MessageHeader is creted basing on arguments and some default values
                                       segmentsCount);
            this.segments = segments;
            updateMessageString();  //after segments parameter of GenericMessage is set, message string can be updated
        }

        public GenericMessage(string keyword, bool arbitrary, string[] segments)   
        {
            buildGenericMessage(keyword, arbitrary, segments);
        }

        public GenericMessage(string keyword, string[] segments)    //simplified version for non arbitrary commands
            : this(keyword, false, segments)
        {
        }

        /// <summary>
        /// Example: header H with segments "a" and "" gives H RS a RS ETX.
        /// </summary>
        private void updateMessageString()
        {
            this.messageString = header.GetHeaderString();   //header is allways there

            if (this.segments != null)
            {
                for (int i = 0; i < this.segments.Length; i++)
                {
                    // The RS goes before each segment rather than between them, so an empty
                    // segment still takes a slot.
                    this.messageString += GenericMessage.RS;  //all segments - including first (even if empty) are prepended with RS
                    this.messageString += this.segments[i];
                }
            }

            this.messageString += GenericMessage.ETX;     //sent messages are terminated with ETX char
        }

        public override string GetMessageString()
        {
            return messageString;
        }
    }
}
