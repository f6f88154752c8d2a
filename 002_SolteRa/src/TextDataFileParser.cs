/*
 * Reads a delimited text file made of header lines followed by data rows. It keeps each header
 * line as a named metadata field and each data row as a list of string fields. Each constructor
 * first fixes the number of header lines, in one of three ways: taking it as given, reading it
 * from a named header field, or matching field counts against the file's last lines. Initialize
 * then reads the whole file in one pass. Column names come from one of the last two header lines
 * whose field count matches the first non-empty data row. The public collections are filled only
 * by that pass, which a constructor runs before the column accessors can use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.FileIO;

namespace SolteRa
{
    public class TextDataFileParser
    {
        /// <summary>
        /// Set in Initialize and used by the column accessors to name the file in their exceptions.
        /// </summary>
        private FileInfo textFileInfo;
        private string[] textHeaderDelimiters;
        private string[] textFieldDelimiters;

        /// <summary>
        /// Header lines keyed by their first field, with repeated names given numeric suffixes.
        /// </summary>
        public Dictionary<string, HeaderMetadataField> HeaderMetadataDict { get; set; }
        /// <summary>
        /// Column names in file order, parallel to HeaderNameIndexDict; both stay empty when no
        /// candidate header line matches the data width.
        /// </summary>
        public List<string> HeaderNameList { get; set; }
        public Dictionary<string, int> HeaderNameIndexDict { get; set; }
        /// <summary>
        /// One entry per non-empty data line, in file order; rows are not required to share a field
        /// count.
        /// </summary>
        public List<DataRow> DataRows { get; set; }

        /// <summary>
        /// Returns the raw text of one column from every row; the valid index range comes from the
        /// first row's field count.
        /// </summary>
        public List<string> GetStringColumn(int colIndex)
        {
            if (DataRows.Count <= 0)
                throw new TextDataFileException(textFileInfo.Name, "No file data found for column extraction");
            if (colIndex < 0 || colIndex >= DataRows[0].Data.Count)
                throw new TextDataFileException(textFileInfo.Name, "Column index out of range");

            return DataRows.Select(row => row.Data[colIndex]).ToList();
        }

        /// <summary>
        /// Converts one column to doubles, one value per row so that positions line up with
        /// DataRows; parsing follows the current culture.
        /// </summary>
        public List<double> GetDoubleColumn(int colIndex, string badValueIndicator)
        {
            if (DataRows.Count <= 0)
                throw new TextDataFileException(textFileInfo.Name, "No file data found for column extraction");
            if (colIndex < 0 || colIndex >= DataRows[0].Data.Count)
                throw new TextDataFileException(textFileInfo.Name, "Column index out of range");

            List<double> column = new List<double>();
            for (int rowIndex = 0; rowIndex < DataRows.Count; rowIndex++)
            {
                string text = DataRows[rowIndex].Data[colIndex];
                double value = double.NaN;
                // A field equal to badValueIndicator skips parsing and keeps its initial NaN;
                // TryParse leaves 0 on failure, so the value is reset to NaN. With indicator "--",
                // fields "1.5", "--" and "abc" give 1.5, NaN and NaN.
                if (text != badValueIndicator && !double.TryParse(text, out value))
                    value = double.NaN;
                column.Add(value);
            }
            return column;
        }

        /// <summary>
        /// The header line count is found by matching field counts near the end of the file, using
        /// the field delimiter, before any parsing starts.
        /// </summary>
        public TextDataFileParser(string fileName, string headerDelimiter, StringSplitOptions headerSplitOptions, string fieldDelimiter, StringSplitOptions fieldSplitOptions)
        {
            int numHeaderLines = GetNumHeaderLinesByCountingDelims(fileName, fieldDelimiter, fieldSplitOptions);
            Initialize(fileName, new string[] { headerDelimiter }, headerSplitOptions, numHeaderLines, new string[] { fieldDelimiter }, fieldSplitOptions);
        }

        public TextDataFileParser(string fileName, string[] headerDelimiters, StringSplitOptions headerSplitOptions, string[] fieldDelimiters, StringSplitOptions fieldSplitOptions)
        {
            int numHeaderLines = GetNumHeaderLinesByCountingDelims(fileName, fieldDelimiters, fieldSplitOptions);
            Initialize(fileName, headerDelimiters, headerSplitOptions, numHeaderLines, fieldDelimiters, fieldSplitOptions);
        }

        /// <summary>
        /// The header line count is the integer in column columnIndexOfNumLines of the header line
        /// whose first field equals headerMetadataNameForNumLines.
        /// </summary>
        public TextDataFileParser(string fileName, string headerDelimiter, StringSplitOptions headerSplitOptions, string headerMetadataNameForNumLines, int columnIndexOfNumLines, string fieldDelimiter, StringSplitOptions fieldSplitOptions)
        {
            int numHeaderLines = GetHeaderLinesFromSpecificHeaderName(fileName, headerMetadataNameForNumLines, headerDelimiter, headerSplitOptions, columnIndexOfNumLines);
            Initialize(fileName, new string[] { headerDelimiter }, headerSplitOptions, numHeaderLines, new string[] { fieldDelimiter }, fieldSplitOptions);
        }

        public TextDataFileParser(string fileName, string[] headerDelimiters, StringSplitOptions headerSplitOptions, string headerMetadataNameForNumLines, int columnIndexOfNumLines, string[] fieldDelimiters, StringSplitOptions fieldSplitOptions)
        {
            int numHeaderLines = GetHeaderLinesFromSpecificHeaderName(fileName, headerMetadataNameForNumLines, headerDelimiters, headerSplitOptions, columnIndexOfNumLines);
            Initialize(fileName, headerDelimiters, headerSplitOptions, numHeaderLines, fieldDelimiters, fieldSplitOptions);
        }

        /// <summary>
        /// The caller supplies the header line count; Initialize rejects a negative count.
        /// </summary>
        public TextDataFileParser(string fileName, string headerDelimiter, StringSplitOptions headerSplitOptions, int numHeaderLines, string fieldDelimiter, StringSplitOptions fieldSplitOptions)
        {
            Initialize(fileName, new string[] { headerDelimiter }, headerSplitOptions, numHeaderLines, new string[] { fieldDelimiter }, fieldSplitOptions);
        }

        public TextDataFileParser(string fileName, string[] headerDelimiters, StringSplitOptions headerSplitOptions, int numHeaderLines, string[] fieldDelimiters, StringSplitOptions fieldSplitOptions)
        {
            Initialize(fileName, headerDelimiters, headerSplitOptions, numHeaderLines, fieldDelimiters, fieldSplitOptions);
        }

        /// <summary>
        /// Builds all public collections in one pass, replacing any earlier contents. The first
        /// numHeaderLines lines are read as header lines, and every line after them is treated as a
        /// possible data row.
        /// </summary>
        private void Initialize(string fileName, string[] headerDelimiters, StringSplitOptions headerSplitOptions, int numHeaderLines, string[] fieldDelimiters, StringSplitOptions fieldSplitOptions)
        {
            // Assigned before the checks below so that their exceptions can report the file name.
            textFileInfo = new FileInfo(fileName);
            textHeaderDelimiters = headerDelimiters;
            textFieldDelimiters = fieldDelimiters;

            if (numHeaderLines < 0)
                throw new TextDataFileException(textFileInfo.Name, "Invalid number of header lines supplied for " + textFileInfo.Name);
            if (!textFileInfo.Exists)
                throw new TextDataFileException(textFileInfo.Name, "File does not exist: " + textFileInfo.Name);

            HeaderMetadataDict = new Dictionary<string, HeaderMetadataField>();
            HeaderNameIndexDict = new Dictionary<string, int>();
            HeaderNameList = new List<string>();
            DataRows = new List<DataRow>();

            // The last two header lines are candidates for the column name row
            List<List<string>> columnNameCandidates = new List<List<string>>();

            StreamReader reader = new StreamReader(textFileInfo.FullName);

            for (int lineIndex = 0; lineIndex < numHeaderLines; lineIndex++)
            {
                string line = reader.ReadLine();
                // Each header line is parsed on its own with quote handling, so a delimiter inside
                // quotes does not split a field, and whitespace around fields is trimmed.
                TextFieldParser headerParser = new TextFieldParser(new StringReader(line))
                {
                    HasFieldsEnclosedInQuotes = true,
                    TrimWhiteSpace = true,
                    TextFieldType = FieldType.Delimited
                };
                headerParser.SetDelimiters(headerDelimiters);
                string[] headerFieldArray = headerParser.ReadFields();
                // ReadFields returns null for a blank line; using an empty array instead lets the
                // line produce no metadata.
                if (headerFieldArray == null)
                    headerFieldArray = new string[0];

                List<string> headerFields = headerFieldArray.ToList();
                // TextFieldParser has no split options, so RemoveEmptyEntries is applied here by
                // filtering out empty fields.
                if (headerSplitOptions == StringSplitOptions.RemoveEmptyEntries)
                    headerFields = headerFields.Where(field => !string.IsNullOrEmpty(field)).ToList();

                if (headerFields.Count > 0)
                {
                    HeaderMetadataField metadataField = new HeaderMetadataField(textFileInfo.Name);
                    metadataField.Name = headerFields[0].Trim();
                    if (headerFields.Count > 1)
                    {
                        metadataField.ValueList = headerFields.GetRange(1, headerFields.Count - 1);

                        // Everything to the right of the first delimiter is the full value text
                        int firstDelimiterPos = line.Length - 1;
                        foreach (string delimiter in headerDelimiters)
                        {
                            int pos = line.IndexOf(delimiter);
                            if (pos >= 0 && pos < firstDelimiterPos)
                                firstDelimiterPos = pos;
                        }
                        // The full value is the raw text after the earliest delimiter, with quotes
                        // kept. For example, the line "Site, A, B" with "," has its first
                        // delimiter at position 4, which gives FullRHS "A, B".
                        metadataField.FullRHS = line.Substring(firstDelimiterPos + 1, line.Length - firstDelimiterPos - 1).Trim();
                    }
                    // Zero-based position among all header lines, counting blank ones too.
                    metadataField.OrigRowIndex = lineIndex;

                    // A repeated name gets a suffix on its current name until it is unique. A
                    // second "Site" becomes "Site_1"; a third finds "Site_1" taken as well and
                    // becomes "Site_1_2".
                    int duplicateCount = 0;
                    while (HeaderMetadataDict.ContainsKey(metadataField.Name))
                    {
                        duplicateCount++;
                        metadataField.Name = metadataField.Name + "_" + duplicateCount.ToString();
                    }
                    HeaderMetadataDict.Add(metadataField.Name, metadataField);
                }

                // Only the last two header lines become column-name candidates, and they are split
                // with plain String.Split rather than the quote-aware parser. With 5 header lines,
                // the lines at indices 3 and 4 qualify, whether or not they produced metadata.
                if (lineIndex >= numHeaderLines - 2)
                    columnNameCandidates.Add(line.Split(fieldDelimiters, fieldSplitOptions).ToList());
            }

            // columnCount comes from the first non-empty data row. If no candidate matches it, the
            // match is tried again on the next row, using that row's width.
            bool columnNamesFound = false;
            int columnCount = -1;
            while (!reader.EndOfStream)
            {
                TextFieldParser dataParser = new TextFieldParser(new StringReader(reader.ReadLine()))
                {
                    HasFieldsEnclosedInQuotes = true,
                    TrimWhiteSpace = true,
                    TextFieldType = FieldType.Delimited
                };
                dataParser.SetDelimiters(fieldDelimiters);
                string[] dataFieldArray = dataParser.ReadFields();
                // A blank line yields no fields and is dropped below, so it never becomes a
                // DataRow.
                if (dataFieldArray == null)
                    dataFieldArray = new string[0];

                List<string> dataFields = dataFieldArray.ToList();
                if (fieldSplitOptions == StringSplitOptions.RemoveEmptyEntries)
                    dataFields = dataFields.Where(field => !string.IsNullOrEmpty(field)).ToList();

                if (dataFields.Count > 0)
                {
                    if (!columnNamesFound)
                    {
                        columnCount = dataFields.Count;
                        // Candidates are tried in file order, so the second-to-last header line
                        // wins when both header lines match the width.
                        foreach (List<string> candidate in columnNameCandidates)
                        {
                            if (candidate.Count == columnCount)
                            {
                                for (int colIndex = 0; colIndex < candidate.Count; colIndex++)
                                {
                                    string columnName = candidate[colIndex].Trim();
                                    // A repeated column name stops the parse with an exception,
                                    // whereas repeated metadata names are given suffixes.
                                    if (HeaderNameIndexDict.ContainsKey(columnName))
                                        throw new TextDataFileException(textFileInfo.Name, "Duplicate header field name: " + columnName);
                                    HeaderNameIndexDict.Add(columnName, colIndex);
                                    HeaderNameList.Add(columnName);
                                }
                                columnNamesFound = true;
                                break;
                            }
                        }
                    }

                    // Every non-empty row is stored, whatever its field count.
                    DataRow dataRow = new DataRow(textFileInfo.Name);
                    dataRow.Data = dataFields;
                    DataRows.Add(dataRow);
                }
            }
            reader.Close();
        }

        public static int GetNumHeaderLinesByCountingDelims(string fileName, string fieldDelimiter, StringSplitOptions fieldSplitOptions)
        {
            return GetNumHeaderLinesByCountingDelims(fileName, new string[] { fieldDelimiter }, fieldSplitOptions);
        }

        /// <summary>
        /// Finds where the header ends. The third-from-last non-empty line sets the expected field
        /// count, and the second-to-last must match it. The header then ends at the first line from
        /// the top that has that count and a numeric first field.
        /// </summary>
        public static int GetNumHeaderLinesByCountingDelims(string fileName, string[] fieldDelimiters, StringSplitOptions fieldSplitOptions)
        {
            if (!File.Exists(fileName))
                throw new TextDataFileException(fileName, "File does not exist");

            StreamReader reader = new StreamReader(fileName);

            // Read backwards from the end of the file to collect the last three non-empty lines
            reader.BaseStream.Seek(0, SeekOrigin.End);
            StringBuilder currentLine = new StringBuilder();
            List<string> lastLines = new List<string>();
            // Moves back one byte per iteration: seek back, read the byte (which moves forward
            // again), then seek back again. Each byte is treated as one character. A CR or LF ends
            // a line only when text has been collected, so trailing and blank lines are skipped.
            // Text is collected backwards and reversed when it is stored.
            while (lastLines.Count < 3)
            {
                reader.BaseStream.Seek(-1, SeekOrigin.Current);
                char c = (char)reader.BaseStream.ReadByte();
                reader.BaseStream.Seek(-1, SeekOrigin.Current);
                if (c == '\r' || c == '\n')
                {
                    if (currentLine.Length > 0)
                    {
                        lastLines.Add(new string(currentLine.ToString().Reverse().ToArray()));
                        currentLine = new StringBuilder();
                    }
                }
                else
                    currentLine.Append(c);
                // The first line has no line break before it, so the start of the file ends it.
                if (reader.BaseStream.Position == 0 && currentLine.Length > 0)
                    lastLines.Add(new string(currentLine.ToString().Reverse().ToArray()));
            }

            // lastLines[0] holds the final line and takes no part in the check; the reference is
            // the third-from-last line, compared with the second-to-last.
            string[] referenceFields = lastLines[2].Split(fieldDelimiters, fieldSplitOptions);
            string[] compareFields = lastLines[1].Split(fieldDelimiters, fieldSplitOptions);
            if (referenceFields.Length == 0)
                throw new TextDataFileException(fileName, "Could not find a good final data row to count fields");
            if (referenceFields.Length != compareFields.Length)
                throw new TextDataFileException(fileName, "Row length mismatch");

            int fieldCount = referenceFields.Length;

            // Count lines from the start until the first numeric data row with the expected field count
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            bool headerEndFound = false;
            int lineCount = 0;
            while (!headerEndFound)
            {
                // Reaching the end of the file means no line matched the expected field count
                // together with a numeric first field.
                if (reader.EndOfStream)
                    throw new TextDataFileException(fileName, "Couldn't find the end of the header for counting header lines");

                string[] fields = reader.ReadLine().Split(fieldDelimiters, fieldSplitOptions);
                lineCount++;
                double firstValue;
                // A header line that happens to have the data field count and a numeric first
                // field ends the header at that point.
                if (fields.Length == fieldCount && double.TryParse(fields[0], out firstValue))
                {
                    // The matching line itself is data, so it is not counted. For example, with 4
                    // header lines, the fifth line matches, lineCount reaches 5, and the result is
                    // 4.
                    lineCount--;
                    headerEndFound = true;
                }
            }
            reader.Close();

            if (lineCount < 0)
                throw new TextDataFileException(fileName, "Invalid header line count from counting delims");
            return lineCount;
        }

        public static int GetHeaderLinesFromSpecificHeaderName(string fileName, string headerName, string headerDelimiter, StringSplitOptions headerSplitOptions, int columnIndexOfNumLines)
        {
            return GetHeaderLinesFromSpecificHeaderName(fileName, headerName, new string[] { headerDelimiter }, headerSplitOptions, columnIndexOfNumLines);
        }

        /// <summary>
        /// Scans from the top for the first line whose trimmed first field equals headerName and
        /// that has more than columnIndexOfNumLines fields, then parses that field as an integer.
        /// For example, "HeaderLines,12" with "," and index 1 gives 12.
        /// </summary>
        public static int GetHeaderLinesFromSpecificHeaderName(string fileName, string headerName, string[] headerDelimiters, StringSplitOptions headerSplitOptions, int columnIndexOfNumLines)
        {
            if (!File.Exists(fileName))
                throw new TextDataFileException(fileName, "File does not exist");

            int numHeaderLines = -1;
            try
            {
                StreamReader reader = new StreamReader(fileName);
                while (!reader.EndOfStream)
                {
                    string[] fields = reader.ReadLine().Split(headerDelimiters, headerSplitOptions);
                    // Lines with a different name, or with too few fields, are passed over.
                    if (fields.Count() > columnIndexOfNumLines && fields[0].Trim() == headerName)
                    {
                        int parsedValue;
                        if (int.TryParse(fields[columnIndexOfNumLines], out parsedValue))
                        {
                            numHeaderLines = parsedValue;
                            break;
                        }
                        // The first matching line decides the result: an unparsable value ends the
                        // scan instead of moving on to later lines.
                        throw new TextDataFileException(fileName, "Could not parse num header lines from value " + fields[columnIndexOfNumLines]);
                    }
                }
                reader.Close();

                if (numHeaderLines < 0)
                    throw new TextDataFileException(fileName, "Could not find num header lines metadata field " + headerName);
            }
            catch (Exception ex)
            {
                // Any failure in the scan, including the exceptions thrown above, is rethrown
                // wrapped, with the original as its inner exception.
                throw new TextDataFileException(fileName, "Error parsing num header lines from specific header field", ex);
            }

            if (numHeaderLines < 0)
                throw new TextDataFileException(fileName, "Invalid number of header lines, unusual error (should not reach this in real life).");
            return numHeaderLines;
        }

        /// <summary>
        /// One header line: its first field as Name, the remaining parsed fields, and the raw text
        /// after its first delimiter.
        /// </summary>
        public class HeaderMetadataField
        {
            public string FileName { get; set; }
            public string Name { get; set; }
            public List<string> ValueList { get; set; }
            public int OrigRowIndex { get; set; }
            public string FullRHS { get; set; }

            /// <summary>
            /// Returns the full right-hand text rather than ValueList, so quotes and delimiters
            /// within it are kept.
            /// </summary>
            public string ValueString
            {
                get
                {
                    return FullRHS;
                }
            }

            /// <summary>
            /// Parses the whole right-hand text, so a line with several values, such as "3, 4",
            /// fails and throws.
            /// </summary>
            public int ValueInt
            {
                get
                {
                    int value;
                    if (int.TryParse(ValueString, out value))
                        return value;
                    throw new TextDataFileException(FileName, "Could not convert the metadata value for " + Name + " into an integer");
                }
            }

            public double ValueDouble
            {
                get
                {
                    double value;
                    if (double.TryParse(ValueString, out value))
                        return value;
                    throw new TextDataFileException(FileName, "Could not convert the metadata value for " + Name + " into a double");
                }
            }

            /// <summary>
            /// These defaults describe a field with no values; OrigRowIndex stays -1 until
            /// Initialize sets it.
            /// </summary>
            public HeaderMetadataField(string fileName)
            {
                FileName = fileName;
                Name = "";
                ValueList = new List<string>();
                OrigRowIndex = -1;
                FullRHS = "";
            }

            public override string ToString()
            {
                return ValueString;
            }
        }

        /// <summary>
        /// Fields of one data line as strings; Initialize assigns Data after construction, so it is
        /// null until then.
        /// </summary>
        public class DataRow
        {
            public string FileName { get; set; }
            public List<string> Data { get; set; }

            /// <summary>
            /// Lenient conversion: a non-numeric field gives NaN, but an index outside Data still
            /// throws.
            /// </summary>
            public double GetDoubleOrNaN(int index)
            {
                double value;
                if (double.TryParse(Data[index], out value))
                    return value;
                return double.NaN;
            }

            /// <summary>
            /// Strict conversion that throws a TextDataFileException naming the field text and its
            /// index.
            /// </summary>
            public double GetDouble(int index)
            {
                double value;
                if (double.TryParse(Data[index], out value))
                    return value;
                throw new TextDataFileException(FileName, "Could not convert the data row value " + Data[index] + " at index " + index.ToString() + " to double");
            }

            /// <summary>
            /// Converts every field in order and throws at the first one that fails, so no partial
            /// list is returned.
            /// </summary>
            public List<double> GetDoubleList()
            {
                List<double> values = new List<double>();
                for (int index = 0; index < Data.Count; index++)
                {
                    double value;
                    if (double.TryParse(Data[index], out value))
                        values.Add(value);
                    else
                        throw new TextDataFileException(FileName, "Could not convert the data row value " + Data[index] + " at index " + index.ToString() + " to double (during whole row conversion)");
                }
                return values;
            }

            public DataRow(string fileName)
            {
                FileName = fileName;
            }
        }
    }
}
