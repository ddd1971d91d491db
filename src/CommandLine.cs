using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace PrivaLia.AppClient
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public class CommandLine
    {
        /// <summary>
        /// Does the app client update the specified configuration. <c>true</c> [update configuration]; otherwise, <c>false</c>.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
        public bool UpdateConfig
        {
            get { return updateConfig; }
        }

        /// <summary>
        /// Returns a collection of host names for this app.
        /// </summary>
        public List<string> HostName
        {
            get
            {
                return hostName;
            }
        }

        /// <summary>
        /// Returns a collection of port numbers for each host.
        /// </summary>
        public List<int> Port
        {
            get
            {
                return port;
            }
        }

        /// <summary>
        /// Returns the cv username for this app.
        /// </summary>
        public string Username
        {
            get
            {
                return username;
            }
        }

        /// <summary>
        /// Returns the cv password for this app.
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether the application dlls should be retrieved.
        /// </summary>
        /// <value>
        /// <c>true</c> if [output application DLLS]; otherwise, <c>false</c>.
        /// </value>
        public bool GetApplicationDlls
        {
            get
            {
                return (operation & CommandLineOperations.GetApplicationDlls) != 0;
            }

            set
            {
                if (value)
                {
                    operation |= CommandLineOperations.GetApplicationDlls;
                }
                else
                {
                    operation &= (~CommandLineOperations.GetApplicationDlls);
                }
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether there is a report to run when the application starts.
        /// </summary>
        /// <value>
        /// <c>true</c> if [run report]; otherwise, <c>false</c>.
        /// </value>
        public bool RunReport
        {
            get
            {
                return (operation & CommandLineOperations.RunReport) != 0;
            }

            set
            {
                if (value)
                {
                    operation |= CommandLineOperations.RunReport;
                }
                else
                {
                    operation &= (~CommandLineOperations.RunReport);
                }
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether there is automated test scripts to run when the application starts.
        /// </summary>
        /// <value>
        /// <c>true</c> if [run tests]; otherwise, <c>false</c>.
        /// </value>
        public bool RunTests
        {
            get
            {
                return (operation & CommandLineOperations.RunTests) != 0;
            }

            set
            {
                if (value)
                {
                    operation |= CommandLineOperations.RunTests;
                }
                else
                {
                    operation &= (~CommandLineOperations.RunTests);
                }
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether the logon dialog box should be shown to the user.
        /// Useful when the AppClient is running in an automated test suite, and the logon screen
        /// needs to be manually bypassed.
        /// </summary>
        /// <value><c>true</c> if logon prompt shows; otherwise, <c>false</c>.</value>
        public bool PromptLogon
        {
            get
            {
                return (operation & CommandLineOperations.PromptLogon) != 0;
            }

            set
            {
                if (value)
                {
                    operation |= CommandLineOperations.PromptLogon;
                }
                else
                {
                    operation &= (~CommandLineOperations.PromptLogon);
                }
            }
        }

        /// <summary>
        /// Returns the name of the report engine type when running a report from the command line
        /// </summary>
        public string ReportClassName
        {
            get
            {
                return reportClassName;
            }
        }

        /// <summary>
        /// Returns the filter to apply when running a report for a sheet from the command line
        /// </summary>
        public string SheetFilter
        {
            get
            {
                return sheetFilter;
            }
        }

        /// <summary>
        /// Determines whether to show the report print dialog
        /// </summary>
        public bool ShowPrintDialog
        {
            get
            {
                return showPrintDialog;
            }
        }

        /// <summary>
        /// Gets/sets whether this is first time use.
        /// </summary>
        public bool IsFirstTimeUse
        {
            get
            {
                return firstuse;
            }

            set
            {
                firstuse = value;
            }
        }

        /// <summary>
        /// Returns whether this is an OnDemand request.
        /// </summary>
        public bool IsOnDemand
        {
            get
            {
                return ondemand;
            }
        }

        /// <summary>
        /// Returns whether to debug the command line parsing process.
        /// </summary>
        public bool DebuggingCmdLine
        {
            get
            {
                return dbgcmdline;
            }
        }

        /// <summary>
        /// Returns whether to save the executed command line to a text file.
        /// </summary>
        public bool SaveCmdLine
        {
            get
            {
                return savecmdline;
            }
        }

        /// <summary>
        /// Returns the operations requested on the command line.
        /// </summary>
        public CommandLineOperations Operation
        {
            get
            {
                return operation;
            }
        }

        /// <summary>
        /// Gets the name of the binder to look at in command line hacks aka commands. 
        /// </summary>
        /// <value>The name of the binder.</value>
        public string Binder { get; private set; }

        /// <summary>
        /// Gets the name of the sheet to look at in command line hacks aka commands. 
        /// </summary>
        /// <value>The name of the sheet.</value>
        public string Sheet { get; private set; }

        /// <summary>
        /// Gets the name of the table to look at in command line hacks aka commands. 
        /// </summary>
        /// <value>The name of the table.</value>
        public string Table { get; private set; }

        /// <summary>
        /// Gets the name of the field to look at in command line hacks aka commands. 
        /// </summary>
        /// <value>The name of the field.</value>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "field", Justification = "Field is the only appropriate name, describing a field within a binder")]
        public string Field { get; private set; }

        /// <summary>
        /// Gets field value as the string of a searching key. 
        /// </summary>
        /// <value>The field value.</value>
        public string FieldValue { get; private set; }

        /// <summary>
        /// Whether (non-UI) operations should actively acquire focus
        /// e.g. automated activation of a layer
        /// </summary>
        public bool Activate { get; private set; }

        /// <summary>
        /// Gets or sets the name of the test.
        /// </summary>
        /// <value>The name of the test.</value>
        public string TestName { get; set; }

        /// <summary>
        /// Whether this is first time use.
        /// </summary>
        private bool firstuse;
        /// <summary>
        /// Whether this is an OnDemand request.
        /// </summary>
        private bool ondemand;
        /// <summary>
        /// Whether to debug the command line parsing process
        /// </summary>
        private bool dbgcmdline;
        /// <summary>
        /// Whether to save the executed command line to a text file
        /// </summary>
        private bool savecmdline;
        /// <summary>
        /// Whether to update the configuration
        /// </summary>
        private bool updateConfig;
        /// <summary>
        /// Holds the Hosty name.
        /// </summary>
        private readonly List<string> hostName = new List<string>();
        /// <summary>
        /// Holds the port number.
        /// </summary>
        private readonly List<int> port = new List<int>();
        /// <summary>
        /// Holds the username.
        /// </summary>
        private string username = String.Empty;
        /// <summary>
        /// Holds the user password.
        /// </summary>
        private string password = String.Empty;
        private CommandLineOperations operation;
        /// <summary>
        /// Name of the report to invoke
        /// </summary>
        private string reportClassName = String.Empty;
        /// <summary>
        /// Filter to apply when running a report for a sheet
        /// </summary>
        private string sheetFilter = String.Empty;
        /// <summary>
        /// Whether to show the report print dialog
        /// </summary>
        private bool showPrintDialog = true;

        public CommandLine(IEnumerable<string> args)
        {
            Parse(args);
        }
        /// <summary>
        /// Parses the command line string.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private void Parse(IEnumerable<string> args)
        {
            foreach (string arg in args)
            {
                // Each argument is split at the first colon only, so a value may itself contain
                // colons, for example "/host:a:b" gives the flag "host" and the value "a:b".
                string[] argFactors = arg.Split(new[] { ':' }, 2);
                string flag = argFactors[0];
                // The leading slash is optional and flags are compared in lower case, so
                // "/RunReport:true" and "runreport:true" take the same branch. Unknown flags fall
                // through the switch and are ignored.
                if (flag.StartsWith("/"))
                {
                    flag = flag.Remove(0, 1);
                }
                flag = flag.ToLower();
                // A flag with no colon gets a null value. Text flags then store null, and the
                // boolean flags read it through AssumeTrueIfNull as true.
                string flagValue = argFactors.Length > 1 ? argFactors[1] : null;

                switch (flag)
                {
                    case "updateconfig":
                        {
                            // Only the integer 1 turns the update on. A missing or non-numeric
                            // value leaves the previous setting as it was, and any other number
                            // such as 0 or 2 turns it off.
                            if (flagValue == null || !int.TryParse(flagValue, out var n))
                            {
                                break;
                            }
                            updateConfig = n == 1;
                            break;
                        }
                    case "password":
                        // Password, username, report class name and filter are assigned as given,
                        // so a bare flag with no colon replaces the empty-string default with
                        // null.
                        password = flagValue;
                        break;
                    case "username":
                        username = flagValue;
                        break;
                    case "host":
                        // Blank host values are skipped. Repeated /host flags accumulate in order,
                        // which allows the host list to be paired by position with the port list.
                        if (flagValue == null || String.IsNullOrEmpty(flagValue.Trim()))
                        {
                            break;
                        }

                        hostName.Add(flagValue);

                        break;
                    case "port":
                        if (flagValue == null || String.IsNullOrEmpty(flagValue.Trim()))
                        {
                            break;
                        }
                        // A port that does not parse as an integer is dropped silently, so the
                        // port list can end up shorter than the host list.
                        if (int.TryParse(flagValue, out var intPort))
                        {
                            port.Add(intPort);
                        }
                        break;                        
                    case "runreport":
                        // An unparseable value or "false" leaves RunReport unchanged; this flag
                        // can only set the bit, never clear it.
                        if (!bool.TryParse((flagValue ?? "true").ToLower(),
                                          out bool runReport)) { break; }
                        if (runReport)
                        {
                            operation |= CommandLineOperations.RunReport;
                        }
                        break;
                    case "reportclassname":
                        reportClassName = flagValue;
                        break;
                    case "filter":
                        sheetFilter = flagValue;
                        break;
                    case "showdialog":
                        // TryParse writes false to the field when it fails, so the field is reset
                        // to true here. A missing or invalid value therefore means the dialog is
                        // shown, and only an explicit "false" hides it.
                        if (flagValue == null || !bool.TryParse(flagValue.ToLower(), out showPrintDialog))
                        {
                            showPrintDialog = true;
                        }
                        break;
                    case "getapplicationdlls":
                        if (AssumeTrueIfNull(flagValue))
                        {
                            operation |= CommandLineOperations.GetApplicationDlls;
                        }
                        else
                        {
                            operation &= ~CommandLineOperations.GetApplicationDlls;
                        }
                        break;
                    case "runtests":
                        // The bit is set whatever the value is. A bare "/runtests" still runs
                        // tests with a null TestName.
                        TestName = flagValue;
                        operation |= CommandLineOperations.RunTests;
                        break;
                    case "firstuse":
                        firstuse = AssumeTrueIfNull(flagValue);
                        break;
                    case "ondemand":
                        ondemand = AssumeTrueIfNull(flagValue);
                        break;
                    case "dbgcmdline":
                        dbgcmdline = AssumeTrueIfNull(flagValue);
                        break;
                    case "savecmdline":
                        savecmdline = AssumeTrueIfNull(flagValue);
                        break;
                    case "promptlogon":
                        if (AssumeTrueIfNull(flagValue))
                        {
                            operation |= CommandLineOperations.PromptLogon;
                        }
                        else
                        {
                            operation &= ~CommandLineOperations.PromptLogon;
                        }
                        break;
                    case "binder":
                        Binder = flagValue;
                        break;
                    case "sheet":
                        Sheet = flagValue;
                        break;
                    case "table":
                        Table = flagValue;
                        break;
                    case "field":
                        Field = flagValue;
                        break;
                    case "fieldvalue":
                        FieldValue = flagValue;
                        break;
                    case "activate":
                        Activate = AssumeTrueIfNull(flagValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns false only for a value that parses as false. Null, "true" and any unparseable
        /// text such as "yes" all give true, so a bare flag switches its option on.
        /// </summary>
        private static bool AssumeTrueIfNull(string arg)
        {
            if (arg == null)
            {
                return true;
            }

            bool asBool;
            if (bool.TryParse(arg.ToLower(), out asBool))
            {
                return asBool;
            }

            return true;
        }

        /// <summary>
        /// Each argument is followed by a newline, so {"a","b"} gives "a\nb\n". An empty array
        /// returns null rather than an empty string.
        /// </summary>
        public static string ConcatArgs(string[] args)
        {
            var strBldr = new StringBuilder();
            for (int index = 0; index < args.Length; index++)
            {
                strBldr.Append(args[index] + "\n");
            }
            return strBldr.Length != 0 ? strBldr.ToString() : null;
        }
    }
}
