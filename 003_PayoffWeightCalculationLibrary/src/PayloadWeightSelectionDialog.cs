namespace PayoffWeightCalculationLibrary
{
    /// <summary>
    /// Totals the payload items (instruments, parachute, train).
    /// </summary>
    public class PayloadWeightSelectionDialog : WeightSelectionDialog
    {
        public PayloadWeightSelectionDialog() : base("payload", "Payload Weight [g]")
        {
        }
    }
}
