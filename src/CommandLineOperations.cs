/*
 * Bit flags for command-line operations, which combine with bitwise OR.
 */
using System;

namespace PrivaLia.AppClient
{
    [Flags]
    public enum CommandLineOperations
    {
        None = 0,
        RunReport = 1,
        GetApplicationDlls = 2,
        RunTests = 4,
        PromptLogon = 8
    }
}
