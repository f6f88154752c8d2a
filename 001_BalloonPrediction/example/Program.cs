/*
 * Turns latitude, longitude, date and hour arguments into a UTC launch time, repoints the sounding
 * server when a fifth argument is given, and blocks on the asynchronous wind retrieval. It then
 * prints the nearest site, the wind point count and interpolated ascent winds at five altitudes.
 * It exits with 0 on success, 1 on a usage error and 2 when retrieval fails.
 */
using System;
using System.Globalization;
using Balloon_Prediction.WindDataModels;

namespace Balloon_Prediction.Example
{
    /// <summary>
    /// Retrieves the sounding nearest to a place and time and prints its ascent winds.
    /// Run it from the folder that holds soundingSites.xml.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("Usage: BalloonPredictionExample LATITUDE LONGITUDE yyyy-MM-dd HOUR [SOUNDING_URL]");
                return 1;
            }
            // InvariantCulture makes '.' the decimal point on any locale; a malformed argument
            // throws here, outside the try below.
            double latitude = double.Parse(args[0], CultureInfo.InvariantCulture);
            double longitude = double.Parse(args[1], CultureInfo.InvariantCulture);
            DateTime date = DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            // Hours are added to midnight of the date: 2024-03-05 with 13 gives 13:00, and 25
            // rolls into the next day; SpecifyKind labels the result UTC without shifting it.
            DateTime launchTime = DateTime.SpecifyKind(date.AddHours(int.Parse(args[3])), DateTimeKind.Utc);
            if (args.Length > 4)
                DataServers.UWYOSoundingDataURL = args[4];

            UWYOSoundingWindData windData = new UWYOSoundingWindData();
            try
            {
                windData.RetrieveWindDataAsync(latitude, longitude, launchTime,
                    progress => Console.WriteLine("Progress: {0}%", progress),
                    status => Console.WriteLine("Status: {0}", status), null).Wait();
            }
            catch (AggregateException e)
            {
                // Wait wraps the failure in an AggregateException, so the inner exception carries
                // the real message.
                Console.WriteLine("Error: {0}", e.InnerException.Message);
                return 2;
            }

            Console.WriteLine("Nearest site: {0} ({1})", windData.ClosestSite, windData.ClosestSite.Abbrev);
            Console.WriteLine("Wind points: {0}", windData.AscentWindDataList.Count);
            foreach (double altitude in new double[] { 2000, 5000, 10000, 15000, 20000 })
            {
                WindDataPoint wind = windData.GetInterpolatedWind(altitude, true);
                Console.WriteLine("{0,6:0} m: {1,4:0} deg {2,5:0.0} m/s", wind.Altitude, wind.WindDirection, wind.WindSpeed);
            }
            return 0;
        }
    }
}
