using System;
using System.Windows.Forms;

namespace PayoffWeightCalculationLibrary.Example
{
    /// <summary>
    /// A window that holds the payoff weight calculator. Run it from the folder that holds
    /// defaultConfigurations.xml and weights.xml.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            PayoffWeightCalculatorControl calculator = new PayoffWeightCalculatorControl { Dock = DockStyle.Fill };
            Form form = new Form { Text = "Payoff Weight Calculator", ClientSize = calculator.Size };
            form.Controls.Add(calculator);
            Application.Run(form);
        }
    }
}
