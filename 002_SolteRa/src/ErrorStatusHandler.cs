using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace SolteRa
{
    /// <summary>
    /// Static logger that writes each message to a dated file, to the hidden viewer form and, when
    /// assigned, to a UI delegate.
    /// </summary>
    public class ErrorStatusHandler
    {
        private static bool logInitialized;
        private static object logLockObj;
        private static StreamWriter logWriter;
        private static ErrorStatusMessageViewerForm errorStatusMessageViewerForm;

        /// <summary>            
        ///   User delegate to be used to update UI without touching the UI thread from a background thread
        ///   Handler code however goes through +and is serialized with+ the UI thread logic (race conditions eliminated)
        ///   WARNING:  MAKE SURE TO ASSIGN BEFORE INITIALIZING LOG, BECAUSE INITIALIZE CALL MAY COME VERY QUICKLY, BEFORE YOU HAVE ASSIGNED YOUR DELEGATE!!
        /// </summary>
        public delegate void StatusErrorUpdate_NOT_TREAD_SAFE_Delegate(string shortMessage, string longMessage, bool showMessageBox, bool isError);
        /// <summary>
        /// Called directly on the UI thread, or through BeginInvoke from other threads; skipped
        /// while the invoking control has no handle or is hidden.
        /// </summary>
        public static StatusErrorUpdate_NOT_TREAD_SAFE_Delegate StatusErrorUpdate_NOT_TREAD_SAFE { get; set; }
        private static Control invokingControlMemberVar = null;

        /// <summary>
        /// The viewer form is created on the calling thread, which then owns its handle;
        /// invokingControl is kept to marshal delegate calls.
        /// </summary>
        public static void InitializeLogging(string programName, Control invokingControl)
        {           
            invokingControlMemberVar = invokingControl;

            errorStatusMessageViewerForm = new ErrorStatusMessageViewerForm();  
            // The form's constructor leaves Opacity at 0, so Show creates the handle without a
            // visible flash before it is hidden again; the viewer drops messages until its handle
            // exists.
            errorStatusMessageViewerForm.Show();                                // Create handle to allow data posting
            errorStatusMessageViewerForm.Visible = false;
            
            // Waits up to 5 s; on timeout a message box is shown and an exception thrown, leaving
            // logging uninitialized.
            if (Monitor.TryEnter(logLockObj, 5000))
            {
                try
                {
                    // Generate file name at program start based on date
                    // Log files are separated into sub-dirs per program name, base dir = ApplicationData + "/xxxx Error Status Logs/"," where xxxxx is Proper Program name
                    string appDataDir = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);                
                    // Example: programName "Foo" gives "<ApplicationData>\Foo Error Status Logs".
                    string baseLogDir = appDataDir + Path.DirectorySeparatorChar + programName + " Error Status Logs";
                    if (!Directory.Exists(baseLogDir))
                        Directory.CreateDirectory(baseLogDir);

                    bool createdOK = false;
                    int tryCount = 1;
                    // Tries log_yyyy_MM_dd_1.txt, then _2 and so on, until one opens; a file
                    // another process holds open fails to open and the next suffix is tried.
                    while (!createdOK)
                    {
                        DateTime d = DateTime.UtcNow;
                        string logFileName = baseLogDir + Path.DirectorySeparatorChar + String.Format("log_{0:d4}_{1:d2}_{2:d2}_", d.Year, d.Month, d.Day) + tryCount.ToString() + ".txt";
                        try
                        {
                            // Append mode, so reopening the same day's file with the same suffix
                            // continues it rather than overwriting it.
                            FileStream aFile = new FileStream(logFileName, FileMode.Append, FileAccess.Write);
                            logWriter = new StreamWriter(aFile);
                            createdOK = true;
                        }
                        catch (Exception)
                        {

                        };
                        tryCount++;
                        // Gives up after 100 attempts; the throw is inside the try, so the finally
                        // still releases the lock.
                        if (tryCount > 100)
                            throw (new Exception("Could not open log file for writing (or too many SkySonde Client instances are running)"));
                    }
                    // at this point the log file is ready for writing
                    logInitialized = true;
                }
                finally
                {
                    Monitor.Exit(logLockObj);
                }
            }
            else
            {
                MessageBox.Show("Could not acquire monitor for creating log file in static constructor!");
                throw (new Exception("Could not acquire monitor for creating log file in static constructor.  Critical error, try restarting SkySonde.  "));
            }
        }
        /// <summary>
        /// Static constructor that sets the logging defaults.  
        /// </summary>
        static ErrorStatusHandler() 
        {
            // Set some defaults
            logInitialized = false;
            // Created here so the lock exists before any thread can call InitializeLogging or
            // ReportMessage.
            logLockObj = new object();
            errorStatusMessageViewerForm = null;
            // All other initializations will happen in method InitializeLogging().  The purpose of constructor is just to initialize static refs and define methods
        }

        /// <summary>
        /// Requires InitializeLogging first; the form field is null until then.
        /// </summary>
        public static void ShowViewerForm(bool show)
        {
            if (show)
            {
                errorStatusMessageViewerForm.Visible = true;
                errorStatusMessageViewerForm.Opacity = 100;
                errorStatusMessageViewerForm.ScrollToTopThenEndToCenterText();
            }
            else
            {                
                errorStatusMessageViewerForm.Visible = false;
                errorStatusMessageViewerForm.Opacity = 0;
            }
        }

        /// <summary>
        /// Returns appropriately formatted timestamp (yyyy/MM/dd/) + current time of day in UTC
        /// </summary>
        /// <returns></returns>
        static string TimestampUTC()
        {
            DateTime d = DateTime.UtcNow;
            // Example prefix: "[yyyy/MM/dd HH:mm:ss UTC] ", with a trailing space before the
            // message.
            return String.Format("[{0:d4}/{1:d2}/{2:d2} {3:d2}:{4:d2}:{5:d2} UTC] ", d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
        }

        //////////////////OUTWARD FACING REPORT METHODS/////////////////////////
        public static void ReportError(string shortDescription, string longDescription, bool showMessageBox) 
        {
            ReportMessage(shortDescription, longDescription, showMessageBox, true);
        }
        /// <summary>
        /// Error overloads are flagged as errors and request a message box unless told otherwise.
        /// </summary>
        public static void ReportError(string shortDescription, string longDescription)
        {
            ReportMessage(shortDescription, longDescription, true, true);
        }
        public static void ReportError(string message)
        {
            ReportMessage(message, "", true, true);
        }


        /// <summary>
        /// Status overloads never request a message box and are not flagged as errors;
        /// ReportStatusMessage behaves identically.
        /// </summary>
        public static void ReportStatus(string shortDescription, string longDescription)
        {
            ReportMessage(shortDescription, longDescription, false, false);
        }
        public static void ReportStatus(string message)
        {
            ReportMessage(message, "", false, false);
        }
        
        public static void ReportStatusMessage(string shortDescription, string longDescription)
        {
            ReportMessage(shortDescription, longDescription, false, false);
        }
        public static void ReportStatusMessage(string message)
        {
            ReportMessage(message, "", false, false);
        }
        
        /// <summary>
        /// Flagged as an error in the file and the viewer, but no message box is requested.
        /// </summary>
        public static void ReportStatusErrorMessage(string shortDescription, string longDescription)
        {
            ReportMessage(shortDescription, longDescription, false, true);
        }
        public static void ReportStatusErrorMessage(string message)
        {
            ReportMessage(message, "", false, true);
        }
        
        /// <summary>
        /// General, use for custom settings in messageBox, isError in status log, etc.
        /// </summary>
        /// <param name="shortDescription"></param>
        /// <param name="longDescription"></param>
        /// <param name="showMessageBox"></param>
        /// <param name="isError"></param>
        public static void ReportMessage(string shortDescription, string longDescription, bool showMessageBox, bool isError)
        {
            // Everything is inside the try, so a reporting failure never reaches the caller; a
            // null description throws at Trim and the whole message is dropped.
            try
            {
                string messageText = shortDescription.Trim();
                // Example: ("Timeout", " port 3 ") gives "Timeout [port 3]"; a blank long
                // description adds nothing.
                if (longDescription.Trim() != "")
                    messageText += " [" + longDescription.Trim() + "]";
                messageText += Environment.NewLine;  // lines read from log should be reliably seperated, need a CRLF to indicate end of string since each line of string/message in viewer is a seperate message
                string timeStamp = TimestampUTC();

                //lock on logLockObj and then check boolean (care taken)
                if (Monitor.TryEnter(logLockObj, 2000))    // this lock may cause delay if things are happening fast
                {
                    try
                    {
                        // Before InitializeLogging, after Close, or when the lock isn't acquired
                        // within 2 s, the file write is skipped, but the viewer and the delegate
                        // still receive the message.
                        if (logInitialized)
                        {
                            logWriter?.Write(timeStamp + (isError == true ? "[error] " : "[status] ") + messageText);
                            logWriter?.Flush();
                        }
                    }
                    finally
                    {
                        Monitor.Exit(logLockObj);
                    }
                }
                // The viewer marshals itself onto its own UI thread.
                errorStatusMessageViewerForm?.AppendStatusOrErrorMessage(messageText,isError);
                
                // Messages reach the delegate only while the control has a handle and is visible.
                if ((StatusErrorUpdate_NOT_TREAD_SAFE != null) &&  // save some effort.  Don't do checks more than once per invocation
                                ((invokingControlMemberVar != null) && (invokingControlMemberVar.IsHandleCreated == true) && (invokingControlMemberVar.Visible == true)) )
                {   // ready for fast cycles, UI invocations are readied only if initialized and window visible.
                    if (invokingControlMemberVar.InvokeRequired == true)
                    {                        
                        // Checked again just before BeginInvoke, which needs a created handle.
                        if (invokingControlMemberVar.IsHandleCreated == false)
                            return;                        
                        // BeginInvoke does not wait, so a slow handler never blocks the reporting
                        // thread, and exceptions from the handler surface on the UI thread rather
                        // than here.
                        invokingControlMemberVar.BeginInvoke(StatusErrorUpdate_NOT_TREAD_SAFE, new object[] { shortDescription, longDescription, showMessageBox, isError });
                    }
                    else
                        StatusErrorUpdate_NOT_TREAD_SAFE(shortDescription, longDescription, showMessageBox, isError);
                }
            }
            catch (Exception)  // an exception here is silently ignored.
            {
            }
        }
        // Ensures final file flush only gets called once (if it is)
        // May not get called if program is ungracefully (unexpectedly) terminated and user hasn't closed the form yet.
        public static void Close()
        {
            if (logWriter != null)
            {
                // Taken like ReportMessage takes it, so a message being written is finished first.
                lock (logLockObj)
                {
                    logInitialized = false;
                    logWriter.Close();
                }
            }
        }
    }
}
