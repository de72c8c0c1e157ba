/*
 * Maps each field data format to its single-character wire code through the StringValue attribute.
 */
using System;

namespace ApcAgentApi.Enums
{
    public enum AgentFieldDataFormat
    {
        [StringValue("C")]
        AlphaNumeric    =0,
        [StringValue("N")]
        Numeric         =1,
        [StringValue("D")]
        Date            =2,
        [StringValue("T")]
        Time            =3,
        [StringValue("$")]
        Decimal         =4,
        /// <summary>
        /// Carries the text "UNKNOWN CODE" instead of a wire code.
        /// </summary>
        [StringValue("UNKNOWN CODE")]
        UnknownCode     =5

    }
}
