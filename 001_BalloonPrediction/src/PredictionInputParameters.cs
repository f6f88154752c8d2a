/*
 * Plain settable data holder grouping wind data, a starting latitude, longitude and altitude, an
 * estimated altitude, a ceiling, a reverse-prediction flag and rise-rate data; it does no
 * validation.
 */
using Balloon_Prediction.WindDataModels;
namespace Balloon_Prediction
{
    class PredictionInputParameters
    {
        public WindData WindData { get; set; }
        public double InputLatitude { get; set; }
        public double InputLongitude { get; set; }
        public double InputAltitude { get; set; }
        public double EstimatedAltitude { get; set; }
        public double BalloonCeiling { get; set; }
        public bool IsReversePrediction { get; set; }
        public RiseRateData BalloonRiseRateData { get; set; }
    }
}
