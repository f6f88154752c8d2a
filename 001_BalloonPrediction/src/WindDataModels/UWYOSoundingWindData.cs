/*
 * Reads a list of sounding sites from an XML file once, when the type is first used, and for each
 * retrieval picks the site nearest the requested latitude and longitude unless the caller passes a
 * site in extraData. It then builds a text-list query for that site's hour 0 or hour 12 sounding,
 * downloads it through the base class and checks the header. Fixed-width data rows are parsed into
 * WindDataPoint objects and appended to the inherited AscentWindDataList. The static site list is
 * shared by all instances, while ClosestSite is set again on each retrieval, and progress is
 * reported as 10, 20, 60 and 80.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Balloon_Prediction.WindDataModels
{
    public class UWYOSoundingWindData : WindData
    {
        /// <summary>
        /// One entry from the site file; the constructor's -1, empty-string and NaN defaults mark
        /// fields that were never read.
        /// </summary>
        public class SoundingSiteData
        {
            public int ID { get; set; }
            public string Abbrev { get; set; }
            public string Name { get; set; }
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            public double Elevation { get; set; }

            public SoundingSiteData()
            {
                ID = -1;
                Abbrev = "";
                Name = "";
                Latitude = double.NaN;
                Longitude = double.NaN;
                Elevation = double.NaN;
            }

            /// <summary>
            /// Produces the display text; for example ID 5 and Name "X" give "5: X".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}: {1}", ID, Name);
            }
        }

        /// <summary>
        /// Filled once by the static constructor and shared by every instance; loading creates a
        /// new list rather than appending to an old one.
        /// </summary>
        public static List<SoundingSiteData> SoundingSiteDataList { get; private set; }

        /// <summary>
        /// Skips the first two nodes, then expects each site element to hold its children in the
        /// fixed order ID, abbreviation, name, latitude, longitude, elevation, and ReadStartElement
        /// throws an XmlException if another element comes next. Each Read before a
        /// ReadStartElement steps past the previous end tag onto the next start tag. The loop stops
        /// once the reader sits on any node named sitelist, which is expected after the last site.
        /// </summary>
        private static void LoadSoundingSites(string filename)
        {
            SoundingSiteDataList = new List<SoundingSiteData>();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            settings.IgnoreProcessingInstructions = false;

            XmlReader reader = XmlReader.Create(filename, settings);

            reader.Read();
            reader.Read();
            
            do
            {
                reader.Read();
                if (reader.IsStartElement())
                {
                    SoundingSiteData s = new SoundingSiteData();
                    reader.Read();
                    reader.ReadStartElement("ID");
                    s.ID = reader.ReadContentAsInt();
                    
                    reader.Read();
                    reader.ReadStartElement("abbreviation");
                    s.Abbrev = reader.ReadString();

                    reader.Read();
                    reader.ReadStartElement("name");
                    s.Name = reader.ReadString();

                    reader.Read();
                    reader.ReadStartElement("latitude");
                    s.Latitude = reader.ReadContentAsDouble();

                    reader.Read();
                    reader.ReadStartElement("longitude");
                    s.Longitude = reader.ReadContentAsDouble();

                    reader.Read();
                    reader.ReadStartElement("elevation");
                    s.Elevation = reader.ReadContentAsDouble();
                    SoundingSiteDataList.Add(s);
                    reader.Read();
                }
            }
            while (reader.Name != "sitelist");
            reader.Close();
        }

        /// <summary>
        /// The file name is relative, so it is resolved against the process's current directory; an
        /// exception here surfaces as a TypeInitializationException on first use of the type.
        /// </summary>
        static UWYOSoundingWindData()
        {
            LoadSoundingSites("soundingSites.xml");
        }

        public SoundingSiteData ClosestSite { get; private set; }

        /// <summary>
        /// Linear scan for the smallest distance; on a tie the earlier site wins because only a
        /// strictly smaller distance replaces the best. Any exception from the distance calculation
        /// makes the method return -1.
        /// </summary>
        private int FindClosestSiteIndex(double latitude, double longitude)
        {
            try
            {
                int closestSiteIndex = 0;
                double closestSiteDistance = double.MaxValue;
                for (int i = 0; i < SoundingSiteDataList.Count; i++)
                {
                    double distBetween = ExtraCalculations.DistanceBetweenLatLonPoints(latitude, longitude, SoundingSiteDataList[i].Latitude, SoundingSiteDataList[i].Longitude);
                    if (distBetween < closestSiteDistance)
                    {
                        closestSiteDistance = distBetween;
                        closestSiteIndex = i;
                    }
                }
                return closestSiteIndex;    
            }
            catch (Exception)
            {

            }
            return -1;
        }

        /// <summary>
        /// FROM and TO are both the same two-digit day followed by the two-digit hour, so a single
        /// sounding is requested; for example the 7th at hour 12 gives 0712, with YEAR padded to
        /// four digits and MONTH to two.
        /// </summary>
        private string BuildSoundingRequest(DateTime dateTime, int uwyoHour, int siteID)
        {
            var requestString = string.Format(DataServers.UWYOSoundingDataURL+"?region=naconf&TYPE=TEXT%3ALIST&YEAR={0:d4}&MONTH={1:d2}&FROM={2:d2}{3:d2}&TO={2:d2}{3:d2}&STNM={4:d}&REPLOT=1", dateTime.Year, dateTime.Month, dateTime.Day, uwyoHour, siteID);
            return requestString;
        }

        public override async Task RetrieveWindDataAsync(double latitude, double longitude, DateTime predictionDateTime, ExtraCalculations.SetProgressDelegate setProgressDelegate, ExtraCalculations.SetStatusDelegate setStatus, object extraData)
        {
            setProgressDelegate.Invoke(10);
            
            // The nearest site is looked up first, and a non-null extraData, which must be a
            // SoundingSiteData or the cast throws, then replaces it.
            int closestSiteIndex = FindClosestSiteIndex(latitude, longitude);
            ClosestSite = SoundingSiteDataList[closestSiteIndex];
            if (extraData!=null)
            {
                ClosestSite = (SoundingSiteData)extraData;
            }

            //If the time is after 12:00, get the 12z sounding, otherwise get the 00z sounding

            int uwyoHour = 0;
            // For example 15:30 selects hour 12 and 03:00 selects hour 0; the calendar day is
            // taken unchanged from predictionDateTime.
            if (predictionDateTime.Hour >= 12)
                uwyoHour = 12;
            
            string requestString = BuildSoundingRequest(predictionDateTime, uwyoHour, ClosestSite.ID);

            setProgressDelegate.Invoke(20);
            setStatus.Invoke( "Retrieving UWYO NWS sounding data");
            String responseData = await DownloadHttpStringAsync(requestString, 20000);
            if (responseData.Length == 0)
                throw new Exception("No results returned from UWYO data URL, contact support@predictor.example to check if the data URL has changed: " + requestString);

            StringReader sr = new StringReader(responseData);
            setProgressDelegate.Invoke(60);
            String line = null;
            StringBuilder headerBuilder = new StringBuilder();
            // Joins header lines without separators until one contains the dashed rule, so the two
            // marker checks below can match anywhere in the header; running out of lines or seeing
            // the server's "Can't get" message ends retrieval with an exception.
            do
            {
                line = sr.ReadLine();
                if (line == null)
                    throw new WebException("Failed to retrieve UWYO sounding data, no header information found");
                if (line.Contains("Can't get"))
                    throw new Exception("No UWYO dataset available, try an earlier day or hour");
                headerBuilder.Append(line);
            }
            while (!line.Contains("-----------------------------------------"));
            string headerString = headerBuilder.ToString();
            if (!headerString.Contains("University of Wyoming"))
                throw new WebException("Failed to retrieve sounding data.  Bad header format.");

            if (!headerString.Contains("Observations"))
                throw new WebException("Failed to retrieve sounding data.  Bad header format (2).");

            char[] splitChars = new char[] { ' ', '\t' };
            // The three lines after the dashed rule are the column names, the units and one
            // further line that is discarded, so data rows start with the fourth.
            List<String> columnHeaders = new List<string>(sr.ReadLine().Split(splitChars, StringSplitOptions.RemoveEmptyEntries));
            String[] columnUnits = sr.ReadLine().Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
            String blank = sr.ReadLine();
            line = sr.ReadLine();

            if (line == null)
                throw new Exception("Invalid UWYO data line when starting to read data");

            // Rows are processed until one contains the closing PRE tag; the response must contain
            // that tag, because reaching the end of the text first throws.
            while (!line.Contains("</PRE>"))
            {
                // Shorter lines are skipped without parsing; at this length every seven-character
                // column read below lies within the line.
                if (line.Length >= 77)
                {
                    WindDataPoint wd = new WindDataPoint();
                    //Altitude
                    string altString = line.Substring(8, 7);
                    string temperatureString = line.Substring(15, 7);
                    string humidityString = line.Substring(29, 7);
                    string windDirString = line.Substring(43, 7);
                    string windSpeedString = line.Substring(50, 7);
                    double tempDouble;
                    // Float with AllowTrailingSign and AllowThousands accepts space-padded
                    // numbers; a blank column fails TryParse and becomes NaN, which the filter
                    // below uses to drop the row.
                    if (!double.TryParse(altString, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tempDouble))
                        tempDouble = double.NaN;
                    wd.Altitude = tempDouble;

                    if (!double.TryParse(temperatureString, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tempDouble))
                        tempDouble = double.NaN;
                    wd.Temperature = tempDouble;

                    if (!double.TryParse(humidityString, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tempDouble))
                        tempDouble = double.NaN;
                    wd.Humidity = tempDouble;

                    if (!double.TryParse(windDirString, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tempDouble))
                        tempDouble = double.NaN;
                    //account for the fact that data from UWYO is offset by 180 degrees
                    tempDouble = (tempDouble + 180) % 360;
                    // For example 270 becomes 90 and 200 becomes 20; a NaN direction stays NaN
                    // through the shift.
                    wd.WindDirection = tempDouble;

                    if (!double.TryParse(windSpeedString, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out tempDouble))
                        tempDouble = double.NaN;

                    //convert from knots to meters per second
                    tempDouble *= 0.514444444;

                    // For example 20 knots becomes about 10.29 m/s.
                    wd.WindSpeed = tempDouble;

                    // Only rows with a numeric altitude, a speed from 0 up to but excluding 400
                    // and a direction between -360 and 360 are kept; temperature and humidity may
                    // remain NaN.
                    if (!double.IsNaN(wd.Altitude) && !double.IsNaN(wd.WindSpeed) && !double.IsNaN(wd.WindDirection) && wd.WindSpeed >= 0 && wd.WindSpeed < 400 && wd.WindDirection >= -360 && wd.WindDirection <= 360)
                        AscentWindDataList.Add(wd);
                }
                //Identify and eliminate lines that are repeated, which seems to happen sometimes
                var nextLine = sr.ReadLine();
                // Only consecutive copies are dropped; an identical line that reappears later is
                // parsed again.
                while (nextLine != null && nextLine.Equals(line))
                    nextLine = sr.ReadLine();
                line = nextLine; 
                if (line == null)
                    throw new WebException("Received invalid UWYO sounding data");
            }
            sr.Close();
            setProgressDelegate.Invoke(80);
            return;
        }
    }
}
