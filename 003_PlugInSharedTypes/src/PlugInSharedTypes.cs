using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Linq;

using PlugInSharedTypes.DatabaseAccess;
using PlugInSharedTypes.Model;

namespace PlugInSharedTypes {

    /// <summary>
    /// Interface that all scripter plugins will implement.
    /// This is the lowest supported version of the interface, PluginInterfaceV2 allows for additional functionality
    /// </summary>
    public interface IPluginInterface {

        /// <summary>
        /// Name of plugin that will be displayed to user
        /// </summary>
        string PluginName { get; }

        /// <summary>
        /// For input data fields, both from callinglist and DB. Called immediately before user script actions are performed
        /// with all values which are to be made available to script by plugin
        /// </summary>
        void SetInputFields(Dictionary<string, string> inputFields);

        /// <summary>
        /// Returns the names of all fields the plugin expects as input fields
        /// </summary>
        HashSet<string> GetInputFieldNames();

        /// <summary>
        /// Returns a collection of all the output variables. The following keys are generated and output by Scripter
        ///  1. Fields output by any other plugins
        ///  2. Callinglist fields including those modified by the plugin, and those which were not modified by the plugin
        ///  3. Any fields which the agent entered manually on screens (callinglist fields and random fileds)
        /// 
        /// The remaining fields must be returned as keypairs by this function
        /// </summary>
        Dictionary<string, string> GetOutputFields();

        /// <summary>
        /// Return the termination code which should be output back to the dialer if the plugin needs to specify
        /// one externally
        /// </summary>
        int? GetDialerCompletionCode();
    }

    /// <summary>
    /// Interface meant to add some additional functionality to plugins. This is will permit future improvements in interface functionality
    /// </summary>
    public interface IPluginInterfaceV2 : IPluginInterface {
        /// <summary>
        /// Passes the full data structure of information from the scripter to the plugin if the interface is a V2 or above.
        /// 
        /// If only a v1 form of the interface is used, this function will not be called, and the data will be passed
        /// via the <code>SetInputFields</code>
        /// </summary>
        void SetScripterToPluginData(ScripterToPluginData scripterToPluginData);
    }

    /// <summary>
    /// Interface provided for plugins to call back into scripter to ask it to perform specific tasks
    /// </summary>
    public interface IScripterInterface {
        /// <summary>
        /// Close the calling script
        /// </summary>
        /// <param name="cancelChanges">If true, cancel the script</param>
        void CloseScript(bool cancelChanges);

        /// <summary>
        /// Move to a specified screen in the current script
        /// </summary>
        /// <param name="screenName">The name of the screen in the script</param>
        /// <param name="cancelChanges">If true, cancel current elements of the script</param>
        void MoveToScreen(string screenName, bool cancelChanges);

        /// <summary>
        /// Log a string to the scripter's log.
        /// </summary>
        /// <param name="str">String to log to the scripter's log</param>
        void log(string str);
    }

    /// <summary>
    /// Scripter to plugin interface
    /// </summary>
    public class ScripterToPluginData {
        /// <summary>
        /// Carries the per-call input and output dictionaries. Either property may be null unless
        /// the caller sets it, so plugins should check before use.
        /// </summary>
        public ScriptRunTimeInputOutputData ScriptRunTimeInputOutputData { get; set; }
        /// <summary>
        /// Secondary connections. Look them up by ConnectionId through the string indexer, which
        /// returns null for an unknown id.
        /// </summary>
        public DatabaseConnections DatabaseConnections { get; set; }
    }

    /// <summary>
    /// Functions to easily react to the a windows form containing input fields being read-only or disabled
    /// </summary>
    public static class DisableClickHelper {
        /// <summary>
        /// Outside design mode every message goes unchanged to the supplied handler. In design mode
        /// only the hit-test message is swallowed; every other message, including the button
        /// messages, is still forwarded. The message is passed by reference so a Result set here
        /// reaches the caller's Message.
        /// </summary>
        public static void WndProc(bool designMode, WndProcAction wndProc, ref Message m) {
            if (!designMode) {
                // The caller supplies its own base window procedure as the delegate, so forwarding
                // here keeps normal control behaviour.
                wndProc(ref m);
            } else {
                // In design mode left-button down (513) and double-click (515) still go to the
                // control's own handler, so the designer can select and activate it.
                if (m.Msg == 513 || m.Msg == 515) { //WM_LBUTTONDOWN=513 Event is received on all controls even when disabled
                    wndProc(ref m);
                } else if (m.Msg == 132) { //WM_NCHITTEST=132 Event is received on all controls even when disabled
                    // Answering hit-test with -1 (HTTRANSPARENT) makes Windows treat the point as
                    // outside this control, so the click reaches whatever lies beneath and the
                    // control takes no focus or hover state. The message is not passed on, so the
                    // control's own hit-test never runs in design mode.
                    m.Result = new IntPtr(-1); //Send a request back to the Window manager to disable focus on the control. Also disabled mouseover display.
                } else
                    wndProc(ref m);
            }
        }

    }

    /// <summary>
    /// Used by <code>DisableClickHelper</code> to pass message structures around
    /// </summary>
    public delegate void WndProcAction(ref Message m);
}


namespace PlugInSharedTypes.Model {

    /// <summary>
    /// Defines a structure containing a connection to an identifiable database
    /// </summary>
    public class DatabaseConnection {
        /// <summary>
        /// A user identifiable string used to distinguish between different databases.
        /// The plugin will receive this id when reading DB associated data
        /// </summary>
        public string ConnectionId { get; set; }
        /// <summary>
        /// The connection string to access the actual DB
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// The table to access which will contain the callinglist fields. Plugin defined, not defined by Scripter
        /// </summary>
        public string Table { get; set; }
        /// <summary>
        /// Callinglist field names in the database and their associated settings
        /// </summary>
        public DatabaseInputField[] Fields { get; set; }
        /// <summary>
        /// Name of Id field which has auto incrementing entries to serialize data in database.
        /// For special cases only
        /// </summary>
        public string DbIdFieldName { get; set; }
    }

    /// <summary>
    /// Call and database fields and associated settings
    /// </summary>
    public struct DatabaseInputField {
        /// <summary>
        /// When true the field is read as an input value; other fields in the array carry no input
        /// flag.
        /// </summary>
        public bool InputField { get; set; }
        /// <summary>
        /// Matched against database column names and the keys of the value dictionaries, so
        /// spelling and case must agree with those keys.
        /// </summary>
        public string FieldName { get; set; }
    }

    /// <summary>
    /// Data with input and output values passed between Scripter and Plugin
    /// </summary>
    public class ScriptRunTimeInputOutputData {

        /// <summary>
        /// List of plugin data which is the same for each callinglist call but does not come from callinglist
        /// </summary>
        public Dictionary<string, string> InputCallingListValues { get; set; }
        /// <summary>
        /// List of callinglist data. Provide Key/Value pair for all callinglist fields, even if no value is read by plugin.
        /// </summary>
        public Dictionary<string, string> OutputCallingListValues { get; set; }
        /// <summary>
        /// List of input database data to populate. Some values come from callinglist.
        /// Found by searching Scripter sqlite DB table 'LoggedValues'
        /// Use Key/Value pair for all callinglist fields, even if no values read in. They can be set to null string.
        /// </summary>
        public Dictionary<string, string> InputDatabaseValues { get; set; }
        /// <summary>
        /// Provide Key/Value pair for all database fields, even if no output received. They can be set to null string.
        /// All database fields will be written, possibly overwriting fields in other scripts.
        /// If you want partial output, implement your own DB writing in the plugin.
        /// </summary>
        public Dictionary<string, string> OutputDatabaseValues { get; set; }
        /// <summary>
        /// Access to the other databases as per the ids provided in the setup file
        /// </summary>
        public IDatabaseAccess DatabaseAccess { get; set; }
        /// <summary>
        /// Fields which come from the current runtime state of the system, but do not come from a caller
        /// </summary>
        public static readonly List<string> SpecialFieldNames = new List<string> { AgentName, AgentLogin, AgentExtension };
 
        /// <summary>
        /// The name of the field for the agent
        /// </summary>
        public const string AgentName = "_AGENTNAME";
        /// <summary>
        /// The name of the field of the login used by the agent
        /// </summary>
        public const string AgentLogin = "_AGENTLOGIN";
        /// <summary>
        /// The extension the agent is logged into
        /// </summary>
        public const string AgentExtension = "_AGENTEXTENSION";
    }

    /// <summary>
    /// List of alternate data stores configured in sciplugin.xml
    /// </summary>
    public class DatabaseConnections {

        /// <summary>
        /// List of connection parameters to other data stores
        /// </summary>
        public List<DatabaseConnection> DatabaseConnectionList { get; set; }

        /// <summary>
        /// The selected db to use
        /// </summary>
        public int SelectedConnection { get; set; }

        /// <summary>
        /// Constructs an empty DatabaseConnections
        /// </summary>
        public DatabaseConnections() {
            // Starts as an empty list rather than null so the indexer below and callers can
            // enumerate it without a null check.
            DatabaseConnectionList = new List<DatabaseConnection>();
            // -1 marks that no connection is selected; any index of 0 or more refers into
            // DatabaseConnectionList, which starts empty.
            SelectedConnection = -1;
        }
        
        /// <summary>
        /// Graceful lookup of DatabaseConnection given its id
        /// </summary>
        [XmlIgnore]
        public DatabaseConnection this[string databaseId] {
            // Marked XmlIgnore so the serializer does not try to write the indexer; only the list
            // and the selected index are persisted.
            get {
                // Returns null when no entry matches, including when the list is empty, instead of
                // throwing. If several entries share an id, the first one in list order wins. The
                // match uses string equality, so it is case-sensitive and a null id matches a
                // connection whose ConnectionId is null.
                return DatabaseConnectionList.FirstOrDefault(conn => conn.ConnectionId == databaseId);
            }
        }
    }
    
}

namespace PlugInSharedTypes.DatabaseAccess {
    /// <summary>
    /// Allows plugins to access the fields from a configured secondary database
    /// </summary>
    public interface IDatabaseAccess {

        /// <summary>
        /// Gets a set of values from a database
        /// </summary>
        /// <param name="connectionId">The id of the connection for which we want values. The id is used to find the connection details in the scripter config file</param>
        /// <param name="callingListValue">The original scripter entry retrieved from callinglist</param>
        /// <param name="fieldsToGet">A subset of fields which need to be found from the DB</param>
        /// <returns>All fields which were found in the database (if one exists which matches the callinglistvalue) and null if no retrieved data can be found</returns>
        Dictionary<string, string> GetDbValues(string connectionId, string callingListValue, string[] fieldsToGet);

        /// <summary>
        /// Gets a set of values from a database. This can save any keypair values which need to be output to the database.
        /// 
        /// For update queries, the existing row must be found and updated.
        /// 
        /// The function will update any values if a prior row with the same callingListValue has been created. For specialized use additional fields, defined in the sciplugin file will be saved including ids and timestamps
        /// </summary>
        /// <param name="connectionId">The id of the connection for which we want values. The id is used to find the connection details in the scripter config file</param>
        /// <param name="callingListValue">The original scripter entry retrieved from callinglist</param>
        /// <param name="columnsAndValues">The keypair values which must be updated or entered into the system</param>
        void SaveDbValues(string connectionId, string callingListValue, Dictionary<string, string> columnsAndValues);
    }
}
