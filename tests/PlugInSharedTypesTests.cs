/*
 * Round-trips DatabaseConnections through XmlSerializer, checks how the indexer looks up an id,
 * and checks DisableClickHelper.WndProc. WndProc is driven with a recording delegate in place of
 * the base window procedure, inside and outside design mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using PlugInSharedTypes;
using PlugInSharedTypes.Model;
using Xunit;

namespace Tests
{
    public class PlugInSharedTypesTests
    {
        /// <summary>
        /// Builds a connection with only its id and connection string set.
        /// </summary>
        static DatabaseConnection Connection(string id, string connectionString)
        {
            return new DatabaseConnection { ConnectionId = id, ConnectionString = connectionString };
        }

        [Fact]
        public void DatabaseConnectionsGoThroughXmlAndBack()
        {
            DatabaseConnections connections = new DatabaseConnections { SelectedConnection = 1 };
            connections.DatabaseConnectionList.Add(Connection("crm", "Data Source=crm.db"));
            DatabaseConnection survey = Connection("survey", "Data Source=survey.db");
            survey.Table = "Answers";
            survey.DbIdFieldName = "ID";
            // The deserialized fields are new instances, so the later Assert.Equal on Fields
            // depends on DatabaseInputField comparing by value.
            survey.Fields = new[] { new DatabaseInputField { InputField = true, FieldName = "PHONE" }, new DatabaseInputField { FieldName = "NOTES" } };
            connections.DatabaseConnectionList.Add(survey);

            XmlSerializer serializer = new XmlSerializer(typeof(DatabaseConnections));
            StringWriter xml = new StringWriter();
            serializer.Serialize(xml, connections);
            DatabaseConnections read = (DatabaseConnections)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(1, read.SelectedConnection);
            // The list keeps its order through serialization.
            Assert.Equal(new[] { "crm", "survey" }, read.DatabaseConnectionList.ConvertAll(c => c.ConnectionId));
            DatabaseConnection readSurvey = read["survey"];
            Assert.Equal("Data Source=survey.db", readSurvey.ConnectionString);
            Assert.Equal("Answers", readSurvey.Table);
            Assert.Equal("ID", readSurvey.DbIdFieldName);
            Assert.Equal(survey.Fields, readSurvey.Fields);
        }

        [Fact]
        public void IndexerFindsTheFirstConnectionWithTheIdOrNull()
        {
            // An empty list gives null. With duplicate ids the first match is returned, and the
            // lookup is case-sensitive: "CRM" does not find "crm".
            DatabaseConnections connections = new DatabaseConnections();
            Assert.Null(connections["crm"]);

            DatabaseConnection first = Connection("crm", "first"), second = Connection("crm", "second");
            connections.DatabaseConnectionList.AddRange(new[] { Connection("survey", "survey"), first, second });
            Assert.Same(first, connections["crm"]);
            Assert.Null(connections["CRM"]);
        }

        /// <summary>
        /// Builds a message with zero handles and passes a delegate that records each message
        /// WndProc forwards. Result is read after the call, so an answer WndProc writes itself
        /// shows up there.
        /// </summary>
        static List<int> Forwarded(bool designMode, int msg, out IntPtr result)
        {
            List<int> forwarded = new List<int>();
            Message m = Message.Create(IntPtr.Zero, msg, IntPtr.Zero, IntPtr.Zero);
            DisableClickHelper.WndProc(designMode, (ref Message message) => forwarded.Add(message.Msg), ref m);
            result = m.Result;
            return forwarded;
        }

        [Fact]
        public void WndProcForwardsEveryMessageOutsideDesignMode()
        {
            IntPtr result;
            // Outside design mode every message is forwarded exactly once, and Result stays zero.
            foreach (int msg in new[] { 132, 513, 515, 15 })
            {
                Assert.Equal(new[] { msg }, Forwarded(false, msg, out result));
                Assert.Equal(IntPtr.Zero, result);
            }
        }

        [Fact]
        public void WndProcInDesignModeAnswersHitTestItselfAndForwardsTheRest()
        {
            IntPtr result;
            // In design mode, message 132 is not forwarded and is answered with -1. The others are
            // forwarded as usual.
            Assert.Empty(Forwarded(true, 132, out result));
            Assert.Equal(new IntPtr(-1), result);

            foreach (int msg in new[] { 513, 515, 15 })
            {
                Assert.Equal(new[] { msg }, Forwarded(true, msg, out result));
                Assert.Equal(IntPtr.Zero, result);
            }
        }
    }
}
