using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Segments are name, password and the API version string, in that order.
    /// </summary>
    public class AGTLogon : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTLogon(string name, string password, ApcVersion apcVersion)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { name, password, apiVersionAsString(apcVersion) });
        }

        /// <summary>
        /// Any version without a case here, including one that was never set, throws before
        /// anything is sent, so a new ApcVersion member needs its own case.
        /// </summary>
        private string apiVersionAsString(ApcVersion apcVersion) //ApcVersion is an enumeration containing apc version (is supports), it is needed by Logon message string
        {
            switch (apcVersion)
            {
                case ApcVersion.APC50:
                    return "PCAPI_5.0.0.0.4";
                case ApcVersion.APC51:  //also for 7.2.
                    return "PCAPI_5.1.0.0.6";
                default:
                    throw new Exception("Unknown APC Version");  //if for some reason the version is not known (for example it has not been evaluated, crash is thrown
            }
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
