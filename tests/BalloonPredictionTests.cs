/*
 * xUnit tests for the balloon prediction library. Two of them fetch a sounding from a local
 * server, setting the static DataServers address first, and check site choice, progress, status
 * and how table rows become wind points. The rest fill wind or prediction lists by hand and check
 * interpolation, the launch, landing, turn and 60000-foot lookups, and ToTimestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Balloon_Prediction;
using Balloon_Prediction.WindDataModels;
using SolteRa;
using Xunit;

namespace BalloonTools.Tests
{
    public class BalloonPredictionTests
    {
        // The sounding server stand-in that tests/run.sh starts on 127.0.0.1.
        const string SoundingURL = "http://127.0.0.1:18082/cgi-bin/sounding";

        [Fact]
        public async Task SoundingFromTheNearestSiteBecomesWindPointsTurnedAndInMetersPerSecond()
        {
            DataServers.UWYOSoundingDataURL = SoundingURL;
            var progress = new List<int>();
            var statuses = new List<string>();
            var windData = new UWYOSoundingWindData();

            // 13Z over Boulder asks for the 12Z sounding of Denver.
            await windData.RetrieveWindDataAsync(40.01, -105.27, new DateTime(2024, 3, 5, 13, 0, 0, DateTimeKind.Utc),
                progress.Add, statuses.Add, null);

            Assert.Equal("DNR", windData.ClosestSite.Abbrev);
            Assert.Equal(new[] { 10, 20, 60, 80 }, progress);
            Assert.Equal(new[] { "Retrieving UWYO NWS sounding data" }, statuses);
            // Requests the same sounding page directly: FROM and TO hold day and hour, 0512 for
            // the 5th at 12Z, and STNM is the station number.
            string page = WebDownloader.DownloadHTTPString(SoundingURL + "?YEAR=2024&MONTH=03&FROM=0512&TO=0512&STNM=72469", 5000);
            // SkipWhile stops on the first dashed line, and Skip(4) drops it along with the three
            // lines after it; rows then run up to the closing </PRE> line.
            string[] rows = page.Split('\n').SkipWhile(line => !line.StartsWith("-----")).Skip(4).TakeWhile(line => line != "</PRE>").ToArray();
            Assert.Equal(rows.Length, windData.AscentWindDataList.Count);
            // By index, column 1 is height, 2 temperature, 6 direction and 7 speed in knots; the
            // direction is turned by 180°, so 270 becomes 90.
            double[] firstRow = rows[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(double.Parse).ToArray();
            WindDataPoint first = windData.AscentWindDataList[0];
            Assert.Equal(firstRow[1], first.Altitude);
            Assert.Equal(firstRow[2], first.Temperature);
            Assert.Equal((firstRow[6] + 180) % 360, first.WindDirection);
            Assert.Equal(firstRow[7] * 0.514444444, first.WindSpeed, 9);
        }

        [Fact]
        public async Task SoundingNotYetObservedIsReportedAsNoDataset()
        {
            DataServers.UWYOSoundingDataURL = SoundingURL;
            // Two days ahead no sounding exists yet; ThrowsAsync requires the exact type
            // Exception.
            var e = await Assert.ThrowsAsync<Exception>(() => new UWYOSoundingWindData().RetrieveWindDataAsync(40.01, -105.27,
                DateTime.UtcNow.AddDays(2), progress => { }, status => { }, null));
            Assert.Equal("No UWYO dataset available, try an earlier day or hour", e.Message);
        }

        static UWYOSoundingWindData WindData(params WindDataPoint[] ascent)
        {
            var windData = new UWYOSoundingWindData();
            windData.AscentWindDataList.AddRange(ascent);
            return windData;
        }

        [Fact]
        public void InterpolatedWindBetweenPointsTakesTheShortWayRound()
        {
            var windData = WindData(new WindDataPoint(3000, 90, 30), new WindDataPoint(1000, 350, 10), new WindDataPoint(2000, 10, 20));

            // At 1500 m, halfway from 350° at 10 m/s to 10° at 20 m/s, the speed is 15 and the
            // direction goes 20° across north, giving 0 rather than 180; at 2500 m it gives 50°
            // and 25 m/s.
            WindDataPoint acrossNorth = windData.GetInterpolatedWind(1500, true);
            Assert.Equal(1500, acrossNorth.Altitude);
            Assert.Equal(15, acrossNorth.WindSpeed, 9);
            Assert.Equal(0, acrossNorth.WindDirection, 9);
            WindDataPoint between = windData.GetInterpolatedWind(2500, true);
            Assert.Equal(25, between.WindSpeed, 9);
            Assert.Equal(50, between.WindDirection, 9);
        }

        [Fact]
        public void InterpolatedWindOutsideTheDataDescentAndTooFewPoints()
        {
            var windData = WindData(new WindDataPoint(1000, 350, 10), new WindDataPoint(2000, 10, 20));

            // Below the lowest point, that point is returned with its own altitude, 1000 not 500;
            // above the highest point, that point's wind is returned.
            Assert.Equal(1000, windData.GetInterpolatedWind(500, true).Altitude);
            Assert.Equal(20, windData.GetInterpolatedWind(9000, true).WindSpeed);
            // With one descent point, the descent query at 1500 m still gives the ascent value of
            // 15; with two points, it interpolates 40 and 70 to 55.
            windData.DescentWindDataList.Add(new WindDataPoint(0, 180, 40));
            Assert.Equal(15, windData.GetInterpolatedWind(1500, false).WindSpeed, 9);
            windData.DescentWindDataList.Add(new WindDataPoint(3000, 180, 70));
            Assert.Equal(55, windData.GetInterpolatedWind(1500, false).WindSpeed, 9);

            var e = Assert.Throws<Exception>(() => WindData(new WindDataPoint(1000, 0, 5)).GetInterpolatedWind(1000, true));
            Assert.Equal("Too few wind data points for interpolation", e.Message);
        }

        [Fact]
        public void PredictionResultsFindLaunchLandingTurnAndThe60000FootPoints()
        {
            var results = new PredictionResults();
            foreach (double altitude in new double[] { 1600, 10000, 18000, 18400, 30000, 18500, 18200, 5000, 1500 })
                results.PredictionPointList.Add(new PredictionPoint(40 + altitude / 1e5, -105, altitude));
            results.TurnIndex = 4;

            Assert.Equal(1600, results.LaunchPoint.Altitude);
            Assert.Equal(1500, results.LandingPoint.Altitude);
            Assert.Equal(30000, results.TurnPoint.Altitude);
            // 60000 ft is 18288 m; 18400 before the turn and 18200 after it are each both the
            // point nearest that height and the first to pass it.
            Assert.Equal(18400, results.Matching60kAscentPoint.Altitude);
            Assert.Equal(18200, results.Matching60kDescentPoint.Altitude);
        }

        [Fact]
        public void ToTimestampGivesWholeSecondsSinceTheEpochFlooringDown()
        {
            // 1970 to 2000 is 10957 days, and times 86400 s that is 946684800; 1.9 s gives 1 and
            // -0.5 s gives -1, so the value floors rather than truncating toward zero.
            Assert.Equal(946684800, new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToTimestamp());
            Assert.Equal(1, new DateTime(1970, 1, 1, 0, 0, 1, 900, DateTimeKind.Utc).ToTimestamp());
            Assert.Equal(-1, new DateTime(1969, 12, 31, 23, 59, 59, 500, DateTimeKind.Utc).ToTimestamp());
        }
    }
}
