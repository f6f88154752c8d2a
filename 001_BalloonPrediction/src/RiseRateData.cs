/*
 * Declares the internal class RiseRateData, which has no members.
 */
namespace Balloon_Prediction
{
    class RiseRateData
    {
    }
}
