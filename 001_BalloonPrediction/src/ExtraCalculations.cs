using System;

namespace Balloon_Prediction
{
    public static class ExtraCalculations
    {
        public delegate void SetProgressDelegate(int progress);

        public delegate void SetStatusDelegate(string status);

        /// <summary>
        /// Great-circle (haversine) distance in meters between two points given in degrees.
        /// </summary>
        public static double DistanceBetweenLatLonPoints(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            // With this radius, one degree of latitude is 6371000 × π / 180, about 111195 m.
            double earthRadius = 6371000; //[m] - Mean radius of the earth
            double dLat = (latitude2 - latitude1) * Math.PI / 180;
            double dLon = (longitude2 - longitude1) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) +
                       Math.Cos(latitude1 * Math.PI / 180) * Math.Cos(latitude2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
            // Asin of the root of the haversine gives half the central angle, hence the factor 2.
            return 2 * earthRadius * Math.Asin(Math.Sqrt(a));
        }
    }
}
