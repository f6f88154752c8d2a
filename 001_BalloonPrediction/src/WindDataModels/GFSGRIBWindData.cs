/*
 * Fetches wind data for a balloon prediction from GFS forecast cycles, which run at 00, 06, 12 and
 * 18 UTC. RetrieveWindDataAsync stores the progress and status callbacks, then picks a cycle at or
 * before the prediction time, or at or before now when the prediction is on a later day. It asks
 * GetRecentGFSData for that cycle and steps back six hours whenever null comes back. The points it
 * gets are then filtered into AscentWindDataList. All times must be UTC.
 */
using SolteRa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Balloon_Prediction.WindDataModels
{
    class GFSGRIBWindData : WindData
    {
        #region Private Members

        bool getExtraGFSData = false;
        private ExtraCalculations.SetProgressDelegate setProgressDelegate = null;
        private ExtraCalculations.SetStatusDelegate setStatus = null;
        /// <summary>
        /// Holds why GetRecentGFSData last returned null; the caller only tests for null.
        /// </summary>
        string errorMessage = "";

        /// <summary>
        /// Returns null for an hour other than 0, 6, 12 or 18, or for a non-UTC time.
        /// </summary>
        private async Task<List<WindDataPoint>> GetRecentGFSData(double latitude, double longitude, DateTime gfsDateAndHour, double forecastHoursOut)
        {
            List<WindDataPoint> windDataList = new List<WindDataPoint>();

            if (gfsDateAndHour.Hour != 0 && gfsDateAndHour.Hour != 6 && gfsDateAndHour.Hour != 12 && gfsDateAndHour.Hour != 18)
            {
                errorMessage = "Invalid GFS hour: " + gfsDateAndHour.Hour.ToString();
                return null;
            }

            if (gfsDateAndHour.Kind != DateTimeKind.Utc)
            {
                errorMessage = "Invalid local date/time for GFS retrieval (UTC/GMT required)";
                return null;
            }

            string gfsURL = DataServers.GFSForecastRecentGRIBURL;
            string dateStr = String.Format("gfs.{0:d4}{1:d2}{2:d2}", gfsDateAndHour.Year, gfsDateAndHour.Month, gfsDateAndHour.Day);
            string hourStr = String.Format("{0:d2}", gfsDateAndHour.Hour);
            // The hours are rounded to an integer, with midpoints going to even: 3.4 hours gives
            // f003 and 2.5 gives f002.
            string fileName = String.Format("gfs.t{0:d2}z.pgrb2.0p25.f{1:d3}", gfsDateAndHour.Hour, (int)Math.Round(forecastHoursOut, 0));
            await WebDownloaderAsync.DownloadHTTPFileAsync(gfsURL, gfsURL, 20000);

            return windDataList;
        }

        /// <summary>
        /// Truncates to the cycle start on the same day, so 14:30 gives 12:00 and 05:59 gives
        /// 00:00; the result never moves to the previous day.
        /// </summary>
        private DateTime GetClosestPrecedingGFSDateAndHour(DateTime dateTime)
        {
            if (dateTime.Kind != DateTimeKind.Utc)
                throw new Exception("UTC date/time required for GFS hour calculation");

            if (dateTime.Hour >= 18)
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 18, 0, 0, DateTimeKind.Utc);
            if (dateTime.Hour >= 12)
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 12, 0, 0, DateTimeKind.Utc);
            if (dateTime.Hour >= 6)
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 6, 0, 0, DateTimeKind.Utc);
            else
                return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0, DateTimeKind.Utc);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// setProgressDelegate must be non-null, because it is called before the UTC check.
        /// extraData must be a boxed bool, or the cast throws.
        /// </summary>
        public override async Task RetrieveWindDataAsync(double latitude, double longitude, DateTime predictionDateTime,
            ExtraCalculations.SetProgressDelegate setProgressDelegate, ExtraCalculations.SetStatusDelegate setStatus, 
                                                                            object extraData)
        {
            this.setProgressDelegate = setProgressDelegate;
            this.setStatus = setStatus;
            setProgressDelegate(10);

            if (predictionDateTime.Kind != DateTimeKind.Utc)
                throw new Exception("UTC date/time required for GFS retrieval");
            getExtraGFSData = (bool)extraData;
            DateTime currentDateTime = DateTime.UtcNow;
            DateTime gfsDateAndHour = GetClosestPrecedingGFSDateAndHour(predictionDateTime);
            // For a future prediction, the 384-hour limit is measured from the latest cycle before
            // now. For example, if now is 14:00 the cycle is 12:00, and a prediction 17 days later
            // at 12:00 is 408 hours out and is rejected.
            if (predictionDateTime.CompareTo(currentDateTime) > 0)
            {
                DateTime closestPrecedingDataTime = GetClosestPrecedingGFSDateAndHour(currentDateTime);
                //Check if 384 hours out
                double hours = (predictionDateTime - closestPrecedingDataTime).TotalHours;
                if (hours > 384)
                {
                    setStatus("Forecast too far out for GFS (384 hours out from latest dataset max)");
                    throw (new Exception("GFS forecast too far out for GFS (384 hours out from latest dataset max)"));
                }

                //Might as well try the current prediction if it's the same day
                if (predictionDateTime.Day != currentDateTime.Day)
                    gfsDateAndHour = GetClosestPrecedingGFSDateAndHour(currentDateTime);
            }

            List<WindDataPoint> windDataList = null;
            bool retrievedData = false;
            // Each failed attempt moves the cycle back six hours and recomputes forecastHoursOut,
            // so the lead time grows by 6 each step. Subtract keeps the UTC kind and the cycle
            // hour.
            while (!retrievedData)
            {
                double forecastHoursOut = (predictionDateTime - gfsDateAndHour).TotalHours;
                windDataList = await GetRecentGFSData(latitude, longitude, gfsDateAndHour, forecastHoursOut);
                retrievedData = windDataList != null;
                if (!retrievedData)
                {
                    //Try an earlier date/time
                    gfsDateAndHour = gfsDateAndHour.Subtract(new TimeSpan(6/*hours*/, 0, 0));
                }
            }

            // Keeps only points with no NaN, a speed in [0, 400) and a direction in [-360, 360].
            AscentWindDataList = new List<WindDataPoint>();
            for (int i = 0; i < windDataList.Count(); i++)
            {
                WindDataPoint windData = windDataList[i];
                if (!Double.IsNaN(windData.Altitude) && !Double.IsNaN(windData.WindSpeed) && !Double.IsNaN(windData.WindDirection) &&
                    windData.WindSpeed >= 0 && windData.WindSpeed < 400 && windData.WindDirection >= -360 && windData.WindDirection <= 360)
                {
                    AscentWindDataList.Add(windData);
                }
            }
        }
        #endregion
    }
}
