/*
 * Attribute attaching a fixed string to a member, read back through StringValue.
 */
using System;

namespace ApcAgentApi.Enums
{
    class StringValueAttribute : Attribute
    {
        public StringValueAttribute(string value) {
            this.StringValue = value;
        }

        public string StringValue { get; protected set; }
    }
}
