/*
 * Windows Forms demo that routes ErrorStatusHandler messages into a list box. Once the window is
 * shown, it starts logging and parses a comma-separated file, either the first argument or
 * flightLog.csv. It reports the row count and each column's count of finite values, then opens the
 * message viewer; closing the window closes the handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolteRa.Example
{
    /// <summary>
    /// Parses the text data file named on the command line and reports each column's count of good
    /// values through ErrorStatusHandler, then shows the message viewer.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form { Text = "SolteRa Example", Width = 600, Height = 300 };
            ListBox messagesListBox = new ListBox { Dock = DockStyle.Fill };
            form.Controls.Add(messagesListBox);

            // Assigned before InitializeLogging, as ErrorStatusHandler asks.
            ErrorStatusHandler.StatusErrorUpdate_NOT_TREAD_SAFE = (shortMessage, longMessage, showMessageBox, isError) =>
                messagesListBox.Items.Add((isError ? "Error: " : "") + shortMessage + (longMessage == "" ? "" : " - " + longMessage));
            // Waiting for Shown means the form passed to InitializeLogging is already visible; the
            // handler forwards messages to the delegate only while that control is visible.
            form.Shown += (sender, e) =>
            {
                ErrorStatusHandler.InitializeLogging("SolteRa Example", form);
                ReportColumns(args.Length > 0 ? args[0] : "flightLog.csv");
                ErrorStatusHandler.ShowViewerForm(true);
            };
            form.FormClosed += (sender, e) => ErrorStatusHandler.Close();
            Application.Run(form);
        }

        static void ReportColumns(string fileName)
        {
            try
            {
                TextDataFileParser parser = new TextDataFileParser(fileName, ",", StringSplitOptions.None, ",", StringSplitOptions.None);
                ErrorStatusHandler.ReportStatus("Parsed " + fileName, parser.DataRows.Count + " data rows");
                for (int colIndex = 0; colIndex < parser.HeaderNameList.Count; colIndex++)
                {
                    // Cells equal to -9999 read as NaN, and GetGoodData drops non-finite values
                    // before applying the test, which here accepts everything; so a column of 5,
                    // -9999, 7 counts 2.
                    List<double> goodValues = DataTools.GetGoodData(parser.GetDoubleColumn(colIndex, "-9999"), value => true);
                    ErrorStatusHandler.ReportStatus(parser.HeaderNameList[colIndex], goodValues.Count + " good values");
                }
            }
            catch (Exception e)
            {
                // Any failure, a missing file included, lands here as one error entry.
                ErrorStatusHandler.ReportError("Could not parse " + fileName, e.Message, false);
            }
        }
    }
}
