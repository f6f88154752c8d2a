/*
 * xUnit tests for SolteRa: ErrorStatusHandler's log file, delegate and viewer, and
 * TextDataFileParser and DataTools on data/flight.csv. They also cover blocking and asynchronous
 * HTTP and FTP downloads from servers on fixed local ports, plus an FTP timeout against a listener
 * that never answers. Paths are relative, so the working folder must hold the data folder, and
 * downloads go to temporary files deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using SolteRa;
using Xunit;

// The forms and ErrorStatusHandler's static log are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BalloonTools.Tests
{
    public class SolteRaTests
    {
        // Served by tests/run.sh from tests/data on 127.0.0.1.
        const string HttpRoot = "http://127.0.0.1:18080/";
        const string FtpRoot = "ftp://127.0.0.1:18021/";
        static readonly string Flight = Path.Combine("data", "flight.csv");

        /// <summary>
        /// Rebuilds the folder where the handler writes a program's logs: '&lt;program&gt; Error
        /// Status Logs' under the user's application data folder.
        /// </summary>
        static string LogFolder(string programName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), programName + " Error Status Logs");
        }

        [Fact]
        public void LoggingWritesTaggedLinesToTheDaysFileAndToTheDelegateWhileTheControlIsVisible()
        {
            // Old logs are removed so that the day's _1 file read below holds only this run's
            // lines.
            if (Directory.Exists(LogFolder("SolteRa Tests")))
                Directory.Delete(LogFolder("SolteRa Tests"), true);
            var received = new List<string>();
            ErrorStatusHandler.StatusErrorUpdate_NOT_TREAD_SAFE = (shortMessage, longMessage, showMessageBox, isError) =>
                received.Add(string.Format("{0}|{1}|{2}|{3}", shortMessage, longMessage, showMessageBox, isError));
            using (var form = new Form())
            {
                // The form is made visible first, because the delegate gets messages only while
                // the control given to InitializeLogging is visible.
                form.Show();
                ErrorStatusHandler.InitializeLogging("SolteRa Tests", form);
                // The two-argument ReportError sends showMessageBox true and the long message
                // untouched to the delegate, while the log trims it into brackets: ' port 3 '
                // becomes [port 3].
                ErrorStatusHandler.ReportError("Timeout", " port 3 ");
                ErrorStatusHandler.ReportStatus("Started");
                ErrorStatusHandler.ReportStatusMessage("Parsing");
                // ReportStatusErrorMessage, and ReportMessage with true as its last argument, are
                // logged as errors without a message box.
                ErrorStatusHandler.ReportStatusErrorMessage("Bad row");
                ErrorStatusHandler.ReportMessage("Custom", "", false, true);
                // Once the form is hidden, messages still reach the file but not the delegate;
                // after Close they reach neither.
                form.Hide();
                ErrorStatusHandler.ReportStatus("While hidden");
                ErrorStatusHandler.Close();
                ErrorStatusHandler.ReportStatus("After close");
            }
            // The delegate is static, so it is cleared before other tests report.
            ErrorStatusHandler.StatusErrorUpdate_NOT_TREAD_SAFE = null;

            Assert.Equal(new[] { "Timeout| port 3 |True|True", "Started||False|False", "Parsing||False|False", "Bad row||False|True", "Custom||False|True" }, received);
            string logFile = Path.Combine(LogFolder("SolteRa Tests"), string.Format("log_{0:yyyy_MM_dd}_1.txt", DateTime.UtcNow));
            // Each line's ' UTC] ' marker, 6 characters long, ends the timestamp, which is
            // stripped; the next line checks the timestamp format on the first line.
            string[] lines = File.ReadAllLines(logFile).Select(line => line.Substring(line.IndexOf(" UTC] ") + 6)).ToArray();
            Assert.Matches(@"^\[\d{4}/\d\d/\d\d \d\d:\d\d:\d\d UTC\] ", File.ReadAllLines(logFile)[0]);
            // An empty long message adds no bracketed part.
            Assert.Equal(new[] { "[error] Timeout [port 3]", "[status] Started", "[status] Parsing", "[error] Bad row", "[error] Custom", "[status] While hidden" }, lines);
        }

        [Fact]
        public void ViewerShowsLocalTimeStampedMessagesWithErrorsInRedAndClosingOnlyHidesIt()
        {
            // The viewer stamps local time where the log file stamps UTC, and shows errors in red.
            using (var form = new Form())
            {
                form.Show();
                ErrorStatusHandler.InitializeLogging("SolteRa Viewer Tests", form);
                ErrorStatusHandler.ReportError("Disk full", "", false);
                ErrorStatusHandler.ReportStatus("Saved");
                ErrorStatusHandler.ShowViewerForm(true);
                ErrorStatusHandler.Close();
            }
            // Last takes the newest viewer, as hidden viewers stay among the open forms.
            var viewer = Application.OpenForms.OfType<ErrorStatusMessageViewerForm>().Last();
            var text = (RichTextBox)viewer.Controls["richTextBox1"];

            Assert.True(viewer.Visible);
            // Two lines, each a local timestamp followed by the message, with either line ending.
            Assert.Matches(@"^\[\d{4}/\d\d/\d\d \d\d:\d\d:\d\d local\] Disk full\r?\n\[[^\]]+ local\] Saved\r?\n$", text.Text);
            // Selecting four characters of a message makes SelectionColor report its color; ToArgb
            // is compared because Color equality also looks at whether a color is named.
            text.Select(text.Text.IndexOf("Disk full"), 4);
            Assert.Equal(Color.Red.ToArgb(), text.SelectionColor.ToArgb());
            text.Select(text.Text.IndexOf("Saved"), 4);
            Assert.NotEqual(Color.Red.ToArgb(), text.SelectionColor.ToArgb());

            // Close hides the viewer without disposing it.
            viewer.Close();
            Assert.False(viewer.Visible);
            Assert.False(viewer.IsDisposed);
        }

        [Fact]
        public void ParserFindsTheHeaderLengthInAllThreeWaysAndReadsMetadataColumnsAndRows()
        {
            // Three constructors: one counts delimiters to find the header, one reads the
            // NumHeaderLines metadata field, and one is told 8 lines; all must agree.
            var byCounting = new TextDataFileParser(Flight, ",", StringSplitOptions.None, ",", StringSplitOptions.None);
            var byMetadata = new TextDataFileParser(Flight, ",", StringSplitOptions.None, "NumHeaderLines", 1, ",", StringSplitOptions.None);
            var byCount = new TextDataFileParser(Flight, ",", StringSplitOptions.None, 8, ",", StringSplitOptions.None);

            Assert.Equal(8, TextDataFileParser.GetNumHeaderLinesByCountingDelims(Flight, ",", StringSplitOptions.None));
            foreach (var parser in new[] { byCounting, byMetadata, byCount })
            {
                Assert.Equal(new[] { "Time", "Pressure", "Temperature" }, parser.HeaderNameList);
                Assert.Equal(2, parser.HeaderNameIndexDict["Temperature"]);
                Assert.Equal(4, parser.DataRows.Count);
            }

            var metadata = byCounting.HeaderMetadataDict;
            // A quoted value keeps its comma as one value in ValueList, while FullRHS keeps the
            // raw text with its quotes; a repeated key, Note, is stored again as Note_1.
            Assert.Equal(new[] { "Denver, CO" }, metadata["Launch site"].ValueList);
            Assert.Equal("\"Denver, CO\"", metadata["Launch site"].FullRHS);
            Assert.Equal("first", metadata["Note"].FullRHS);
            Assert.Equal("second", metadata["Note_1"].FullRHS);
            Assert.Equal(8, metadata["NumHeaderLines"].ValueInt);
            Assert.Equal(1200.5, metadata["Balloon mass"].ValueDouble);

            Assert.Equal(new[] { "0", "1", "2", "3" }, byCounting.GetStringColumn(0));
            // The '-' cell in row 1 reads as NaN in GetDoubleColumn and GetDoubleOrNaN, while the
            // other cells of that row still parse.
            Assert.Equal(new[] { 10.5, double.NaN, 9.8, 9.1 }, byCounting.GetDoubleColumn(2, "-"));
            var row = byCounting.DataRows[1];
            Assert.Equal(830.1, row.GetDouble(1));
            Assert.True(double.IsNaN(row.GetDoubleOrNaN(2)));
            Assert.Equal(new[] { 2, 825.0, 9.8 }, byCounting.DataRows[2].GetDoubleList());
        }

        [Fact]
        public void ParserErrorsAreTextDataFileExceptionsNamingTheFile()
        {
            // A missing file, an unknown metadata field, column 3 of three, ValueInt on the Flight
            // field, and a '-' cell read strictly must each raise TextDataFileException; the type
            // is checked by name, and the message names the file.
            var parser = new TextDataFileParser(Flight, ",", StringSplitOptions.None, ",", StringSplitOptions.None);
            var failures = new Func<object>[]
            {
                () => new TextDataFileParser(Path.Combine("data", "missing.csv"), ",", StringSplitOptions.None, ",", StringSplitOptions.None),
                () => new TextDataFileParser(Flight, ",", StringSplitOptions.None, "NoSuchField", 1, ",", StringSplitOptions.None),
                () => parser.GetDoubleColumn(3, "-"),
                () => parser.HeaderMetadataDict["Flight"].ValueInt,
                () => parser.DataRows[1].GetDouble(2),
                () => parser.DataRows[1].GetDoubleList(),
            };
            foreach (var failure in failures)
            {
                var e = Assert.ThrowsAny<Exception>(failure);
                Assert.Equal("TextDataFileException", e.GetType().Name);
                Assert.StartsWith("[Text data file error for \"", e.Message);
                Assert.Contains(".csv\" ]: ", e.Message);
            }
        }

        [Fact]
        public void DataToolsKeepsFiniteValuesThatPassTheTest()
        {
            var tested = new List<double>();
            // The test is never called on NaN or infinity, because non-finite values are dropped
            // first; it sees only 1, -2 and 3, and -2 then fails it.
            var good = DataTools.GetGoodData(new[] { 1, double.NaN, -2, double.PositiveInfinity, 3 }, value => { tested.Add(value); return value > 0; });
            Assert.Equal(new[] { 1.0, 3 }, good);
            Assert.Equal(new[] { 1.0, -2, 3 }, tested);
        }

        [Fact]
        public async Task HttpDownloadsGiveTheServedFileAsStringStreamAndFile()
        {
            string expected = File.ReadAllText(Flight);
            string blockingFile = Path.GetTempFileName(), asyncFile = Path.GetTempFileName();

            // Each blocking form, string, stream and file, must match the served file exactly, and
            // then each asynchronous one must too.
            Assert.Equal(expected, WebDownloader.DownloadHTTPString(HttpRoot + "flight.csv", 5000));
            using (var reader = new StreamReader(WebDownloader.DownloadHTTPStream(HttpRoot + "flight.csv", 5000)))
                Assert.Equal(expected, reader.ReadToEnd());
            WebDownloader.DownloadHTTPFile(HttpRoot + "flight.csv", blockingFile, 5000);
            Assert.Equal(expected, File.ReadAllText(blockingFile));

            Assert.Equal(expected, await WebDownloaderAsync.DownloadHTTPStringAsync(HttpRoot + "flight.csv", 5000));
            using (var reader = new StreamReader(await WebDownloaderAsync.DownloadHTTPStreamAsync(HttpRoot + "flight.csv", 5000)))
                Assert.Equal(expected, reader.ReadToEnd());
            await WebDownloaderAsync.DownloadHTTPFileAsync(HttpRoot + "flight.csv", asyncFile, 5000);
            Assert.Equal(expected, File.ReadAllText(asyncFile));
            File.Delete(blockingFile);
            File.Delete(asyncFile);
        }

        [Fact]
        public async Task HttpStatusThatIsNotSuccessThrows()
        {
            // On a 404 the blocking call throws WebException, while the asynchronous one throws a
            // plain Exception naming the status code.
            Assert.Throws<WebException>(() => WebDownloader.DownloadHTTPString(HttpRoot + "missing.csv", 5000));
            var e = await Assert.ThrowsAsync<Exception>(() => WebDownloaderAsync.DownloadHTTPStringAsync(HttpRoot + "missing.csv", 5000));
            Assert.Equal("Invalid http response status code: NotFound", e.Message);
        }

        [Fact]
        public async Task FtpDownloadsGiveTheServedFileAndTheDirectoryListing()
        {
            string expected = File.ReadAllText(Flight);
            string blockingFile = Path.GetTempFileName(), asyncFile = Path.GetTempFileName();

            Assert.Equal(expected, WebDownloader.DownloadFTPString(FtpRoot + "flight.csv", 5000));
            WebDownloader.DownloadFTPFile(FtpRoot + "flight.csv", blockingFile, 5000);
            Assert.Equal(expected, File.ReadAllText(blockingFile));
            // The plain listing holds only the file name; Trim drops the line ending.
            Assert.Equal("flight.csv", WebDownloader.DownloadFTPDirectoryListingString(FtpRoot, 5000).Trim());

            Assert.Equal(expected, await WebDownloaderAsync.DownloadFTPStringAsync(FtpRoot + "flight.csv", 5000));
            using (var reader = new StreamReader(await WebDownloaderAsync.DownloadFTPStreamAsync(FtpRoot + "flight.csv", 5000)))
                Assert.Equal(expected, reader.ReadToEnd());
            await WebDownloaderAsync.DownloadFTPFileAsync(FtpRoot + "flight.csv", asyncFile, 5000);
            Assert.Equal(expected, File.ReadAllText(asyncFile));
            File.Delete(blockingFile);
            File.Delete(asyncFile);
            // The asynchronous listing is split into names; with true, the detailed listing gives
            // a Unix-style line with read permission, the file size and the name.
            Assert.Equal(new[] { "flight.csv" }, await WebDownloaderAsync.DownloadFTPDirectoryListingAsync(FtpRoot, 5000));
            string details = await WebDownloaderAsync.DownloadFTPDirectoryListingStringAsync(FtpRoot, 5000, true);
            Assert.Matches(@"^-r\S+ .* " + new FileInfo(Flight).Length + @" .* flight\.csv\r?\n$", details);
        }

        [Fact]
        public async Task AsyncFtpDownloadTimesOutWhenTheServerNeverAnswers()
        {
            // Connections wait in the listener's backlog and never get the server's greeting.
            var silentServer = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            silentServer.Start();
            string url = "ftp://127.0.0.1:" + ((IPEndPoint)silentServer.LocalEndpoint).Port + "/flight.csv";
            Task<string> download = WebDownloaderAsync.DownloadFTPStringAsync(url, 500);
            // Assert.Same proves the download finished before the 10 s guard, and awaiting it then
            // gives WebException.
            Assert.Same(download, await Task.WhenAny(download, Task.Delay(10000)));
            await Assert.ThrowsAsync<WebException>(() => download);
            silentServer.Stop();
        }
    }
}
