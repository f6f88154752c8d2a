/*
 * Declares void delegate types for callbacks taking a string, a single byte, or a string paired
 * with a bool.
 */
namespace SolteRa
{
    public static class UsefulDelegates
    {
        //no return
        public delegate void VoidStringDelegate(string message);

        public delegate void ByteReceivedDelegate(byte value);

        public delegate void ReportMessageDelegate(string message);

        public delegate void ReportMessageBoolDelegate(string message, bool value);
    }
}
