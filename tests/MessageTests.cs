using ApcAgentApi.Messages;
using Xunit;

namespace Tests
{
    public class MessageTests
    {
        const string RS = "\u001E";
        const string ETX = "\u0003";

        static string Header(string keyword, int segments, bool arbitrary = false)
        {
            return keyword.PadRight(20) + "C" + "OrigID".PadRight(20) + "MoAgt " + "1   " + segments.ToString().PadRight(4)
                + (arbitrary ? "arbitrary" : "");
        }

        [Fact]
        public void CommandWithoutSegmentsIsHeaderAndEtx()
        {
            string text = new AGTDetachJob().GetMessageString();

            Assert.Equal(56, text.Length);
            Assert.Equal(Header("AGTDetachJob", 0) + ETX, text);
        }
    }
}
