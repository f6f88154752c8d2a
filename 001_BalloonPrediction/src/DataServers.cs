namespace Balloon_Prediction
{
    /// <summary>
    /// Addresses of the data servers; settable so that a program can point them elsewhere.
    /// </summary>
    public static class DataServers
    {
        public static string UWYOSoundingDataURL { get; set; } = "http://weather.uwyo.edu/cgi-bin/sounding";

        public static string GFSForecastRecentGRIBURL { get; set; } = "https://nomads.ncep.noaa.gov/pub/data/nccf/com/gfs/prod/";
    }
}
