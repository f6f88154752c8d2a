namespace PayoffWeightCalculationLibrary
{
    /// <summary>
    /// Totals the balloon-side items (the balloon and what hangs on it while filling).
    /// </summary>
    public class BalloonWeightSelectionDialog : WeightSelectionDialog
    {
        public BalloonWeightSelectionDialog() : base("balloon", "Balloon Weight While Filling [g]")
        {
        }
    }
}
