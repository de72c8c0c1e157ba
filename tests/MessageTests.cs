/*
 * Checks the wire text that commands build and the arguments they refuse. The text is a
 * 55-character header, then RS before each segment, then ETX. The header holds the keyword padded
 * to 20, type C, origin id padded to 20, a process field, an invoke id, and the segment count
 * padded to 4.
 */
using System;
using ApcAgentApi.Enums;
using ApcAgentApi.Messages;
using Xunit;

namespace Tests
{
    public class MessageTests
    {
        const string RS = "\u001E";
        const string ETX = "\u0003";

        /// <summary>
        /// When arbitrary is set, the word "arbitrary" follows the segment count directly, inside
        /// what the expected text treats as the header.
        /// </summary>
        static string Header(string keyword, int segments, bool arbitrary = false)
        {
            return keyword.PadRight(20) + "C" + "OrigID".PadRight(20) + "MoAgt " + "1   " + segments.ToString().PadRight(4)
                + (arbitrary ? "arbitrary" : "");
        }

        [Fact]
        public void CommandWithoutSegmentsIsHeaderAndEtx()
        {
            string text = new AGTDetachJob().GetMessageString();

            // 55 header characters plus ETX make 56 when there are no segments.
            Assert.Equal(56, text.Length);
            Assert.Equal(Header("AGTDetachJob", 0) + ETX, text);
        }

        [Fact]
        public void CommandsBuildTheirWireTextInEachForm()
        {
            Assert.Equal(Header("AGTAvailWork", 0) + ETX, new AGTAvailWork().GetMessageString());
            Assert.Equal(Header("AGTListKeys", 0) + ETX, new AGTListKeys(false).GetMessageString());
            Assert.Equal(Header("AGTAttachJob", 1) + RS + "job1" + ETX, new AGTAttachJob("job1").GetMessageString());
            // AGTUpdateField puts an "O" segment before the field name and value, which makes
            // three segments.
            Assert.Equal(Header("AGTUpdateField", 3) + RS + "O" + RS + "NAME" + RS + "Jan" + ETX,
                new AGTUpdateField("NAME", "Jan").GetMessageString());
            Assert.Equal(Header("AGTListKeys", 1, true) + RS + ETX, new AGTListKeys(true).GetMessageString());
        }

        [Fact]
        public void ArgumentsAreCheckedAndConverted()
        {
            // AGTDialDigit rejects 'a' and accepts '#'. The AGTSetCallback overload with a phone
            // argument throws ArgumentNullException when the third argument is empty.
            Assert.Throws<ArgumentOutOfRangeException>(() => new AGTDialDigit('a'));
            Assert.EndsWith(RS + "#" + ETX, new AGTDialDigit('#').GetMessageString());
            Assert.Throws<ArgumentNullException>(() => new AGTSetCallback(DateTime.Now, "DD-MM-CCYY", "", "Jan"));

            Assert.EndsWith(RS + "agent" + RS + "pw" + RS + "PCAPI_5.0.0.0.4" + ETX,
                new AGTLogon("agent", "pw", ApcVersion.APC50).GetMessageString());
            Assert.EndsWith(RS + "PCAPI_5.1.0.0.6" + ETX, new AGTLogon("agent", "pw", ApcVersion.APC51).GetMessageString());
            // An undefined ApcVersion throws exactly Exception, since Assert.Throws does not
            // accept derived types.
            Assert.Throws<Exception>(() => new AGTLogon("agent", "pw", (ApcVersion)7));

            DateTime when = new DateTime(2024, 3, 5, 9, 5, 0);
            // The format string sets the order of day, month and year and whether the year has two
            // or four digits. The time is written as hhmm, so 9:05 becomes "0905". The phone form
            // leaves an empty segment after the time and puts the phone number last.
            Assert.EndsWith(RS + "05-03-2024" + RS + "0905" + RS + "2" + ETX,
                new AGTSetCallback(when, "DD-MM-CCYY", 2).GetMessageString());
            Assert.EndsWith(RS + "03/05/24" + RS + "0905" + RS + RS + "Jan" + RS + "600100200" + ETX,
                new AGTSetCallback(when, "MM/DD/YY", "600100200", "Jan").GetMessageString());

            // Enum values are converted to their wire text: Outbound becomes "O" and CallComplete
            // becomes "call_complete".
            Assert.EndsWith(RS + "O" + ETX, new AGTSetWorkClass(WorkClassType.Outbound).GetMessageString());
            Assert.EndsWith(RS + "call_complete" + ETX, new AGTReleaseLine(AgentKeyType.CallComplete).GetMessageString());
        }
    }
}
