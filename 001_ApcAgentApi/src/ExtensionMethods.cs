using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ApcAgentApi.Enums;

namespace ApcAgentApi
{
    /// <summary>
    /// Static class that implements extensions of the basic objects
    /// </summary>
    public static class ExtensionMethods
    {
        #region Private fields
        /// <summary>
        /// Each table starts empty and is filled on the first lookup from the enum's StringValue
        /// attributes.
        /// </summary>
        private static Dictionary<string, MessageReturnCode> messageReturnCodes = new Dictionary<string, MessageReturnCode>();
        private static Dictionary<string, MessageType> messageTypes = new Dictionary<string, MessageType>();
        private static Dictionary<string, CommandStatus> commandStatusTypes = new Dictionary<string, CommandStatus>(); 
        private static Dictionary<string, AgentFieldDataFormat> agentFieldDataFormats = new Dictionary<string, AgentFieldDataFormat>();
        private static Dictionary<string, AgentKeyType> agentKeyTypes = new Dictionary<string, AgentKeyType>();
        private static Dictionary<string, AgentKeyTypeArbitrary> agentKeyTypesArbitrary = new Dictionary<string, AgentKeyTypeArbitrary>();
        #endregion

        /// <summary>
        /// Gets the enum attribute as a string
        /// </summary>
        public static string GetStringValue(this IConvertible value)
        {
            // Get the type
            Type type = value.GetType();
            // Get fieldinfo for this type
            FieldInfo fieldInfo = type.GetField(value.ToString());
            // Get the stringvalue attributes
            StringValueAttribute[] attribs = fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
            // Return the first if there was a match.
            return attribs.Length > 0 ? attribs[0].StringValue : null;
        }
        /// <summary>
        /// Returns null when the enum member has no Description attribute.
        /// </summary>
        public static string GetDescription(this IConvertible value)
        {
            // Get the type
            Type type = value.GetType();
            // Get fieldinfo for this type
            FieldInfo fieldInfo = type.GetField(value.ToString());
            // Get the description attributes
            DescriptionAttribute[] attribs = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            // Return the first if there was a match.
            return attribs.Length > 0 ? attribs[0].Description : null;
        }

        private static T getCode<T>(this string retCode, Dictionary<string, T> codes) where T : struct, IConvertible
        {
            // This check runs at run time because C# 4 cannot constrain T to an enum.
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            if (codes.Count == 0)
            {
                // Two members with the same StringValue make Add throw. Concurrent first calls are
                // not locked and can also race while filling the table.
                foreach (T value in Enum.GetValues(typeof(T)).Cast<T>())
                {
                    codes.Add(GetStringValue(value), value);
                }
            }
            // An unknown code falls back to the member whose StringValue is "UNKNOWN CODE". If the
            // enum has no such member, the method calls itself again and again until the stack
            // overflows.
            if(!codes.ContainsKey(retCode))
            {
                ApcApi.Print("Unknown code : " + retCode);
                return getCode<T>("UNKNOWN CODE", codes);
            }
            return codes[retCode];
        }

        /// <summary>
        /// Makes the type of the code from srting.
        /// </summary>
        /// <param name="retCode">Code to parse</param>
        /// <returns>Message type</returns>
        public static MessageType GetMessageType(this string retCode)
        {
            return retCode.getCode(messageTypes);
        }

        /// <summary>
        /// Makes the type of the code from srting.
        /// </summary>
        /// <param name="retCode">Code to parse</param>
        /// <returns>Command Status</returns>
        public static CommandStatus GetCommandStatusType(this string retCode)
        {
            return retCode.getCode(commandStatusTypes);
        }

        /// <summary>
        /// Makes the type of the code from srting.
        /// </summary>
        /// <param name="retCode">Code to parse</param>
        /// <returns>Agent field format</returns>
        public static AgentFieldDataFormat GetAgentFieldDataFormat(this string retCode)
        {
            return retCode.getCode(agentFieldDataFormats);
        }

        /// <summary>
        /// Makes the type of the code from srting.
        /// </summary>
        /// <param name="retCode">Code to parse</param>
        /// <returns>Agent key type</returns>
        public static AgentKeyType GetAgentKeyType(this string retCode)
        {
            return retCode.getCode(agentKeyTypes);
        }

        /// <summary>
        /// Makes the type of the code from srting.
        /// </summary>
        /// <param name="retCode">Code to parse</param>
        /// <returns>Agent key type</returns>
        public static AgentKeyTypeArbitrary GetAgentKeyTypeArbitrary(this string retCode)
        {
            return retCode.getCode(agentKeyTypesArbitrary);
        }
    }
}
