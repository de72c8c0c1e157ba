/*
 * Builds an AGTDialDigit command that carries one keypad character as its only segment. The
 * constructor rejects anything other than the digits 0 to 9, star or hash before it builds the
 * message.
 */
using System;

namespace ApcAgentApi.Messages
{
    public class AGTDialDigit : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTDialDigit(char digit)
        {
            if ((digit < '0' || digit > '9') && digit != '*' && digit != '#')
                throw new ArgumentOutOfRangeException("digit must be 0-9 or * or #");
            
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { digit.ToString() });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
