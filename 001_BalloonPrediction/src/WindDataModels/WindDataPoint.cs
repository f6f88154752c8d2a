/*
 * Holds one sounding level; the default constructor sets every value to NaN so a field that was
 * never filled can be detected with double.IsNaN, as the sounding parser and the interpolation do.
 */
namespace Balloon_Prediction.WindDataModels
{
    /// <summary>
    /// Stores Altitude, Speed, and Direction data
    /// </summary>
    public class WindDataPoint
    {
        public double Altitude { get; set; }
        public double WindDirection { get; set; }
        public double WindSpeed { get; set; }

        public double Temperature { get; set; }
        public double Humidity { get; set; }
        public double O3MR { get; set; }

        public WindDataPoint()
        {
            Altitude = double.NaN;
            WindDirection = double.NaN;
            WindSpeed = double.NaN;
            Temperature = double.NaN;
            Humidity = double.NaN;
            O3MR = double.NaN;
        }

        /// <summary>
        /// Sets only altitude, direction and speed, leaving the other three values NaN;
        /// GetInterpolatedWind builds its results this way.
        /// </summary>
        public WindDataPoint(double altitude, double windDirection, double windSpeed)
        {
            Altitude = altitude;
            WindDirection = windDirection;
            WindSpeed = windSpeed;
            Temperature = double.NaN;
            Humidity = double.NaN;
            O3MR = double.NaN;
        }
    }
}
