using System;

namespace COImport
{
    /// <summary>
    /// The import's log. It writes to the console, because PPRLoader doesn't redirect the
    /// output of the tools it starts.
    /// </summary>
    public sealed class COLogger
    {
        private static readonly COLogger m_instance = new COLogger();

        public static COLogger Instance
        {
            get { return m_instance; }
        }

        public void Log(String message)
        {
            Console.WriteLine(message);
        }

        public void Info(String message)
        {
            Console.WriteLine("Info: " + message);
        }

        public void Trace(String message, String category)
        {
            Console.WriteLine("Trace (" + category + "): " + message);
        }

        public void Warning(String message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public void CriticalError(String message)
        {
            Console.WriteLine("Critical error: " + message);
        }

        public void FatalError(String message)
        {
            Console.WriteLine("Fatal error: " + message);
        }
    }
}
