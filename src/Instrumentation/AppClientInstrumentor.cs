using PrivaLia.Utility.Instrumentation;

namespace PrivaLia.AppClient.Instrumentation
{
    /// <summary>
    /// This class creates event message emitter and writer
    /// </summary>
    public class AppClientInstrumentor
    {
        /// <summary>
        /// Event manager to emit application messages
        /// </summary>
        public static readonly EventManager AppClientMessages = new EventManager("Desktop", "Events invoked as a result of actions by the Windows Application client");
    }
}
