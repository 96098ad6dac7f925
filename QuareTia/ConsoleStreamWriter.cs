using System;
using System.IO;
using System.Text;

namespace QuareTia
{
    /// <summary>
    /// Represents a writer that can write a sequential series of characters.
    /// </summary>
    internal class ConsoleStreamWriter : TextWriter
    {
        /// <summary>Initializes a new instance of the <see cref="ConsoleStreamWriter" /> class.</summary>
        /// <param name="logError">The log error.</param>
        public ConsoleStreamWriter(Action<string, string> logError)
        {
            this.LogError = logError;
        }

        private Action<string, string> LogError { get; set; }

        /// <summary>
        /// Writes a character string to the text stream.
        /// </summary>
        /// <param name="value">The string to write.</param>
        public override void WriteLine(string value)
        {
            // Only this overload forwards text to the log callback, always with null as the second
            // argument. The Write overloads of TextWriter are not overridden here.
            this.LogError(value, null);
        }

        /// <summary>
        /// When overridden in a derived class, returns the character encoding in which the output is written.
        /// </summary>
        /// <returns>
        /// The character encoding in which the output is written.
        /// </returns>
        public override Encoding Encoding
        {
            get
            {
                // Only reported. Text reaches the callback as strings, so nothing is encoded here.
                return Encoding.UTF8;
            }
        }
    }
}
