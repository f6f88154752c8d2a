/*
 * Exception for text data file problems that keeps the file's name; TextDataFileParser and its
 * nested types throw it for missing files, bad header counts, bad column indices and failed
 * numeric conversions.
 */
using System;
using System.Runtime.Serialization;

namespace SolteRa
{
    [Serializable]
    internal class TextDataFileException : Exception
    {
        public string FileName { get; protected set; }

        public TextDataFileException(string fileName, string message)
            : base(message)
        {
            FileName = fileName;
        }

        public TextDataFileException(string fileName, string message, Exception inner)
            : base(message, inner)
        {
            FileName = fileName;
        }

        protected TextDataFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string Message
        {
            get
            {
                // For example, FileName "a.txt" and message "Row length mismatch" give "[Text data
                // file error for "a.txt" ]: Row length mismatch".
                return "[Text data file error for \"" + FileName + "\" ]: " + base.Message;
            }
        }
    }
}
