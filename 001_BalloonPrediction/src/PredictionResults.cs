/*
 * Holds a predicted path as an ordered list of latitude, longitude and altitude points, whose
 * first entry is read as the launch and whose last entry is read as the landing. TurnIndex splits
 * the list into ascent and descent. The two 60k lookups each scan one side of that index for the
 * point whose altitude lies closest to 60,000 feet. Callers must fill the list in path order and
 * set TurnIndex before reading the turn-based properties.
 */
using System;
using System.Collections.Generic;

namespace Balloon_Prediction
{
    public class PredictionPoint
    {
        // Creating the desired lat/lon & alt 
        public double Latitude {get; set;}
        public double Longitude {get; set;}
        public double Altitude {get; set;}

        // Paramaterless Constructor
        public PredictionPoint()
        { }

        // Parameterized Constructor
        public PredictionPoint(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }
    }

    public class PredictionResults
    {
        public List<PredictionPoint> PredictionPointList {get; set;}
        /// <summary>
        /// Index of the turn within PredictionPointList; it stays -1 until set, and TurnPoint then
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int TurnIndex {get; set;}

        public PredictionPoint LaunchPoint
        {
            // Throws on an empty list, as does LandingPoint.
            get {return PredictionPointList[0]; }
        }

        public PredictionPoint LandingPoint
        {
            get { return PredictionPointList[PredictionPointList.Count - 1]; }
        }

        public PredictionPoint TurnPoint
        {
            get { return PredictionPointList[TurnIndex]; }
        }

        public PredictionPoint Matching60kAscentPoint
        {
            get
            {
                // If TurnIndex is 0 or below, the loop never runs and the launch point at index 0
                // is returned.
                double minimumDifference = double.MaxValue;
                int indexOfMatchingPoint = 0;
                for (int i = 0; i < TurnIndex; i++)
                {
                    PredictionPoint point = PredictionPointList[i];
                    // Altitude is taken as metres and converted to feet, so 18288 m gives about
                    // 60000 ft and a difference near 0; the strict < keeps the earliest point on
                    // ties.
                    double difference = Math.Abs(60000 - point.Altitude * 3.28084);
                    if (difference < minimumDifference)
                    {
                        minimumDifference = difference;
                        indexOfMatchingPoint = i;
                    }
                }
                return PredictionPointList[indexOfMatchingPoint];
            }
        }

        public PredictionPoint Matching60kDescentPoint
        {
            get
            {
                double minimumDifference = double.MaxValue;
                int indexOfMatchingPoint = 0;
                // Starts at TurnIndex itself, so the turn point can be picked here but never by
                // the ascent scan.
                for (int i = TurnIndex; i < PredictionPointList.Count; i++)
                {
                    PredictionPoint point = PredictionPointList[i];
                    double difference = Math.Abs(60000 - point.Altitude * 3.28084);
                    if (difference < minimumDifference)
                    {
                        minimumDifference = difference;
                        indexOfMatchingPoint = i;
                    }
                }
                return PredictionPointList[indexOfMatchingPoint];
            }
        }

        public PredictionResults()
        {
            PredictionPointList = new List<PredictionPoint>();
            TurnIndex = -1;
        }
    }
}
