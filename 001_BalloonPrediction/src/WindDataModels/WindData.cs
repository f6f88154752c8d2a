/*
 * Base class for wind sources: a subclass fills AscentWindDataList, and optionally
 * DescentWindDataList, in RetrieveWindDataAsync, after which GetInterpolatedWind answers queries
 * at any altitude from those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Balloon_Prediction.WindDataModels
{
    public abstract class WindData
    {
        public WindData()
        {
            AscentWindDataList = new List<WindDataPoint>();
            DescentWindDataList = new List<WindDataPoint>();
        }

        public string Description { get; protected set; }

        public string ShortDescription { get; protected set; }

        public List<WindDataPoint> AscentWindDataList { get; protected set; }

        public List<WindDataPoint> DescentWindDataList { get; protected set; }

        public Task<string> DownloadHttpStringAsync(string url, int timeoutMS)
        {
            return SolteRa.WebDownloaderAsync.DownloadHTTPStringAsync(url, timeoutMS);
        }

        /// <summary>
        /// The descent list is used only when ascent is false and it holds at least two points;
        /// otherwise the ascent list is used. Points with a NaN altitude fail both comparisons
        /// below, so they fall in neither list.
        /// </summary>
        public WindDataPoint GetInterpolatedWind(double altitude, bool ascent)
        {
            List<WindDataPoint> wdList = AscentWindDataList;
            if (!ascent && DescentWindDataList.Count >= 2)
                wdList = DescentWindDataList;

            if (wdList.Count < 2)
                throw new Exception("Too few wind data points for interpolation");

            var lowAltList = wdList.Where((r) => r.Altitude <= altitude && !double.IsNaN(r.WindSpeed) && !double.IsNaN(r.WindDirection)).OrderBy((r) => r.Altitude);
            var hiAltList = wdList.Where((r) => r.Altitude > altitude && !double.IsNaN(r.WindSpeed) && !double.IsNaN(r.WindDirection)).OrderBy((r) => r.Altitude);

            if (lowAltList.Count() == 0 && hiAltList.Count() == 0)
                throw new Exception("No valid wind data available for interpolation");

            WindDataPoint lowWind = null;
            WindDataPoint hiWind = null;
            // Outside the data range the nearest stored point itself is returned, not a new object
            // and not an extrapolation, so its Altitude differs from the requested one.
            if (lowAltList.Count() == 0)
            {
                return hiAltList.ElementAt(0);
            }

            if (hiAltList.Count() == 0)
            {
                return lowAltList.ElementAt(lowAltList.Count() - 1);
            }

            // Low is the highest point at or below the altitude and high the lowest point above
            // it, so the altitude gap used as the divisor below is always positive.
            lowWind = lowAltList.ElementAt(lowAltList.Count() - 1);
            hiWind = hiAltList.ElementAt(0);
            //interpolate
            double interpSpeed = lowWind.WindSpeed + (altitude - lowWind.Altitude) * (hiWind.WindSpeed - lowWind.WindSpeed) / (hiWind.Altitude - lowWind.Altitude);
            // Direction is blended through its sine and cosine so the wrap at 360 is handled:
            // halfway between 350 and 10 degrees the sines average to 0 and the cosines to about
            // 0.985, and Atan2 gives 0 rather than 180. The result lies between -180 and 180.
            double lowSinTheta = Math.Sin(Math.PI / 180 * lowWind.WindDirection);
            double hiSinTheta = Math.Sin(Math.PI / 180 * hiWind.WindDirection);

            double lowCosTheta = Math.Cos(Math.PI / 180 * lowWind.WindDirection);
            double hiCosTheta = Math.Cos(Math.PI / 180 * hiWind.WindDirection);

            double interpSinTheta = lowSinTheta + (altitude - lowWind.Altitude) * (hiSinTheta - lowSinTheta) / (hiWind.Altitude - lowWind.Altitude);
            double interpCosTheta = lowCosTheta + (altitude - lowWind.Altitude) * (hiCosTheta - lowCosTheta) / (hiWind.Altitude - lowWind.Altitude);

            double interpDir = (180 / Math.PI) * Math.Atan2(interpSinTheta, interpCosTheta);

            return new WindDataPoint(altitude, interpDir, interpSpeed);

        }

        public abstract Task RetrieveWindDataAsync(double latitude, double longitude, DateTime predictionDateTime, ExtraCalculations.SetProgressDelegate setProgressDelegate, ExtraCalculations.SetStatusDelegate setStatus, object extraData);
    }
}
