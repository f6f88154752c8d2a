using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace SolteRa
{
    public partial class ErrorStatusMessageViewerForm : Form
    {
        /// <summary>
        /// Counts messages appended since the last clear.
        /// </summary>
        int messageCount;

        public ErrorStatusMessageViewerForm()
        {
            InitializeComponent();
            this.Opacity = 0.0;  // Hide form until the drawing gets here...
        }
        

        private delegate void ReportMessageBoolDelegate(string message, bool value);

        static private string TimestampLocal()
        {
            DateTime d = DateTime.Now;
            return String.Format("[{0:d4}/{1:d2}/{2:d2} {3:d2}:{4:d2}:{5:d2} local] ", d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
        }
        public void AppendStatusOrErrorMessage(string message, bool error) 
        {
            // Messages that arrive before the handle exists are dropped.
            if (this.IsHandleCreated)
            {
                // Re-posts the same call to the UI thread; posted calls run one at a time in the
                // order they were posted.
                if (this.InvokeRequired)                            // Then we must use a form delegate because we're NOT OK updating UI (therefor its critical we
                    this.BeginInvoke(new ReportMessageBoolDelegate(AppendStatusOrErrorMessage), new object[] { message, error });   //  don't allow async events to OVERLAP EACH OTHER!
                else
                {
                    // The box is cleared on the next message after 1001, so it never holds more
                    // than 1001 messages.
                    if (messageCount > 1000)                        // Prevent infinite text from chewing up RAM
                    {
                        richTextBox1.Clear();
                        messageCount = 0;
                    }                       

                    string timeStamp = TimestampLocal();                    
                    // Trimming removes the newline added by ReportMessage, so each message ends
                    // with exactly one newline.
                    message = timeStamp + message.Trim() + Environment.NewLine;

                    // Set for every message, or a status after an error would inherit its red.
                    richTextBox1.SelectionColor = error ? Color.Red : richTextBox1.ForeColor;
                    richTextBox1.AppendText(message);
                    messageCount++;
                    
                    // scroll the text to show the most recent message
                    richTextBox1.SelectionStart = (richTextBox1.Text.Length);  
                    richTextBox1.ScrollToCaret();
                }
            }
        }
        public void ScrollToTopThenEndToCenterText()
        {
            // Scrolling to the top first makes the second ScrollToCaret move down to the end.
            richTextBox1.SelectionStart = 0;
            richTextBox1.ScrollToCaret();
            richTextBox1.SelectionStart = richTextBox1.Text.Length;  // Select the last character
            richTextBox1.ScrollToCaret();
        }

        private void ErrorStatusMessageViewerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the form, so its handle survives for later messages and for
            // ShowViewerForm.
            this.Hide();
            e.Cancel = true;
        }
    }
}
