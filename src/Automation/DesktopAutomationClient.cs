/*
 * Sends one activation request to the local desktop automation server. The five arguments are
 * packed into an ActivateBinderRequest, serialized to XML and written as a single line over an
 * outbound named pipe whose name comes from DesktopAutomationServer.GetPipeName.
 */
using System.IO;
using System.IO.Pipes;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Automation
{
    public static class DesktopAutomationClient
    {
        public static bool Activate(string binderName, string sheetName, string tableName, string fieldName, string fieldValue)
        {
            try
            {
                var message = new ActivateBinderRequest
                {
                    BinderName = binderName,
                    SheetName = sheetName,
                    TableName = tableName,
                    FieldName = fieldName,
                    FieldValue = fieldValue
                };

                using (var pipe = new NamedPipeClientStream(".", DesktopAutomationServer.GetPipeName(), PipeDirection.Out))
                {
                    // A timeout of zero makes one connection attempt; when no server is listening
                    // this throws, and the catch below turns that into a false result.
                    pipe.Connect(0);
                    using (var stream = new StreamWriter(pipe))
                    {
                        stream.AutoFlush = true;
                        stream.WriteLine(XmlUtil.Serialize(message));
                    }
                }

                return true;
            }
            catch {
                // A failure anywhere, whether opening the pipe, connecting, serializing or
                // writing, is reported only as false, never as an exception.
                return false;
            }
        }
    }
}
