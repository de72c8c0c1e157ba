/*
 * Checks that return-code lookup hands out shared instances, with UnknownReturnCode as the
 * fallback. Also checks that the string extension methods turn wire text into enums, with
 * UnknownCode for text they do not map.
 */
using ApcAgentApi;
using ApcAgentApi.Enums;
using Xunit;

namespace Tests
{
    public class ReturnCodeTests
    {
        [Fact]
        public void KnownCodeHasItsDescriptionAndUnknownCodeFallsBack()
        {
            // Lookup returns the shared static instance, which lets other tests compare return
            // codes with Assert.Same.
            MessageReturnCode code = MessageReturnCode.GetMessageReturnCode("E28926");
            Assert.Same(MessageReturnCode.InvalidLogin, code);
            Assert.Equal("E28926", code.ErrorCode);
            Assert.Equal("Nieprawidlowa nazwa uzytkownika/haslo", code.ErrorDescription);

            MessageReturnCode unknown = MessageReturnCode.GetMessageReturnCode("E99999");
            Assert.Same(MessageReturnCode.UnknownReturnCode, unknown);
            Assert.Equal("Nieznany kod", unknown.ErrorDescription);
        }

        [Fact]
        public void WireTextConvertsToEnums()
        {
            // Unmapped text returns UnknownCode instead of throwing. Key names such as "MOFLASH_B"
            // map to their enum value.
            Assert.Equal(MessageType.Response, "R".GetMessageType());
            Assert.Equal(MessageType.UnknownCode, "X".GetMessageType());
            Assert.Equal(CommandStatus.Fail, "1".GetCommandStatusType());
            Assert.Equal(CommandStatus.UnknownCode, "2".GetCommandStatusType());
            Assert.Equal(AgentFieldDataFormat.Decimal, "$".GetAgentFieldDataFormat());
            Assert.Equal(AgentFieldDataFormat.UnknownCode, "X".GetAgentFieldDataFormat());
            Assert.Equal(AgentKeyTypeArbitrary.Moflashb, "MOFLASH_B".GetAgentKeyTypeArbitrary());
            Assert.Equal(AgentKeyType.CallComplete, "call_complete".GetAgentKeyType());
            Assert.Equal(AgentKeyType.UnknownCode, "no_such_key".GetAgentKeyType());
        }
    }
}
