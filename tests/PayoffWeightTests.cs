/*
 * Windows Forms tests for the payoff weight calculator. UI tests host the control in a shown form,
 * find child controls by name, type into them, click buttons and read the results text. Modal
 * dialogs opened by a click are closed by a Windows Forms Timer, whose ticks run on the UI thread
 * while PerformClick waits. Settings are reached by reflection, and the physics helpers are
 * checked against reference values.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PayoffWeightCalculationLibrary;
using Xunit;

namespace BalloonTools.Tests
{
    public class PayoffWeightTests
    {
        static Form Host(out PayoffWeightCalculatorControl calculator)
        {
            var form = new Form();
            calculator = new PayoffWeightCalculatorControl();
            form.Controls.Add(calculator);
            form.Show();
            return form;
        }

        /// <summary>
        /// Searches all descendants; Single throws unless exactly one control carries the name.
        /// </summary>
        static T Find<T>(Control control, string name) where T : Control
        {
            return (T)control.Controls.Find(name, true).Single();
        }

        static void Type(Control control, string name, string text)
        {
            Find<TextBox>(control, name).Text = text;
        }

        /// <summary>
        /// Takes the number after the label, colon and spaces, which must be followed by a space,
        /// so 'Payoff Weight:  2415.3 ' gives 2415.3; with no match the group is empty and Parse
        /// throws.
        /// </summary>
        static double Result(string results, string label)
        {
            return double.Parse(Regex.Match(results, label + @":\s+(-?[\d.]+) ").Groups[1].Value);
        }

        [Fact]
        public void CalculatePayoffWritesTheResultsForTheTypedInputsAndSavesThem()
        {
            // Drops what other tests typed, back to what is saved: nothing on a first start.
            SavedSettings().Reload();
            using (var form = Host(out var calculator))
            {
                Type(calculator, "balloonWeightWhileFillingTextBox", "1500");
                Type(calculator, "payloadWeightTextBox", "1200");
                Type(calculator, "pressureTextBox", "1000");
                Type(calculator, "temperatureTextBox", "20");
                Type(calculator, "humidityTextBox", "40");
                Type(calculator, "latitudeTextBox", "45");
                Type(calculator, "altitudeTextBox", "100");
                Find<Button>(calculator, "calculatePayoffButton").PerformClick();
                string results = Find<RichTextBox>(calculator, "resultsRichTextBox").Text;

                // The lift percentage is left at its default of 45: the free lift is 45 % of
                // balloon and payload, so the payoff is about 1200 g + 1215 g.
                double payoff = Result(results, "Payoff Weight");
                // The range allows 25 g either way around 2415 g.
                Assert.InRange(payoff, 2390, 2440);
                double volume = Result(results, "Helium Volume");
                // 1000 hPa is 100000 Pa and 20 °C is 293.15 K; the density is pressure over a gas
                // constant times temperature.
                double heliumDensity = 100000 / (2077 * 293.15);
                // The helium lifts by the difference of the air and helium densities; its weight
                // is counted once.
                double airDensity = 100000 / (287.05 * 293.15) * (1 - 0.378 * 0.4 * 23.39 / 1000);
                // Grams become kilograms: the mass to lift, payoff plus the 1500 g balloon,
                // divided by the density difference gives the volume, allowed 1 % either way.
                double liftedVolume = (payoff + 1500) / 1000 / (airDensity - heliumDensity);
                Assert.InRange(volume, liftedVolume * 0.99, liftedVolume * 1.01);
                // The volume is shown to 0.01 m^3, so the weight from it is good to about 1 g.
                Assert.Equal(heliumDensity * volume * 1000, Result(results, "Helium Weight"), 1.0);
                // A sphere of that volume has diameter 2·(3V/4π)^(1/3), compared to one decimal
                // place.
                Assert.Equal(2 * Math.Pow(volume * 3 / (4 * Math.PI), 1 / 3.0), Result(results, "Balloon Diameter"), 1);
                // The free lift, payoff minus payload, in kilograms times about 9.806 m/s² gives
                // newtons; 3 % either way is allowed.
                double freeLift = (payoff - 1200) / 1000 * 9.806;
                Assert.InRange(Result(results, "Net Force"), freeLift * 0.97, freeLift * 1.03);
                Assert.Equal(4.9, Result(results, "Approx Rise Rate"));
            }

            // A reload drops what was not saved, as a restart would.
            SavedSettings()["pressure"] = "0";
            // Writing 0 and reloading shows that the field's 1000 came from what the click saved;
            // the untouched lift percentage reads its default of 45.
            SavedSettings().Reload();
            using (var form = Host(out var restarted))
            {
                Assert.Equal("1000", Find<TextBox>(restarted, "pressureTextBox").Text);
                Assert.Equal("45", Find<TextBox>(restarted, "liftPercentageTextBox").Text);
            }
        }

        [Fact]
        public void CalculatePayoffReportsAFieldThatIsNotANumber()
        {
            using (var form = Host(out var calculator))
            {
                // An empty pressure field is not a number, so the click reports it in a modal
                // message box.
                Type(calculator, "pressureTextBox", "");
                Form messageBox = null;
                // Every 50 ms the tick looks for a modal open form and closes it, letting
                // PerformClick return; Dispose below stops the timer if none was found.
                var timer = new Timer { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    messageBox = Application.OpenForms.OfType<Form>().FirstOrDefault(open => open.Modal);
                    if (messageBox == null)
                        return;
                    timer.Stop();
                    messageBox.Close();
                };
                timer.Start();
                Find<Button>(calculator, "calculatePayoffButton").PerformClick();
                timer.Dispose();

                Assert.NotNull(messageBox);
                Assert.Equal("", Find<RichTextBox>(calculator, "resultsRichTextBox").Text);
            }
        }

        /// <summary>
        /// The Settings class is internal, so its static Default instance is fetched by reflection;
        /// changes made to it are the ones the control reads and saves.
        /// </summary>
        static ApplicationSettingsBase SavedSettings()
        {
            var settingsType = typeof(PayoffWeightCalculatorControl).Assembly.GetType("PayoffWeightCalculationLibrary.Properties.Settings");
            return (ApplicationSettingsBase)settingsType.GetProperty("Default").GetValue(null);
        }

        [Fact]
        public void ChoosingADefaultConfigurationFillsTheFields()
        {
            using (var form = Host(out var calculator))
            {
                var configurations = Find<ComboBox>(calculator, "defaultConfigurationsComboBox");
                Assert.Equal("600 g balloon, 500 g payload, Denver", configurations.Items[1].ToString());
                configurations.SelectedIndex = 1;

                // Text is compared as shown, so each field's formatting, such as one decimal for
                // payload and five for latitude, is checked too.
                string[] fields = { "balloonWeightWhileFilling", "payloadWeight", "pressure", "temperature", "humidity", "latitude", "altitude", "liftPercentage" };
                Assert.Equal(new[] { "600", "500.0", "835", "10", "30", "39.77000", "1611", "45" },
                    fields.Select(field => Find<TextBox>(calculator, field + "TextBox").Text));
            }
        }

        /// <summary>
        /// Clicks the "..." button and, once the dialog is up, ticks the named items and presses OK
        /// or Cancel.
        /// </summary>
        static void PickWeights(Control calculator, string buttonName, bool ok, params string[] items)
        {
            // Works like the message box timer, but waits for a visible WeightSelectionDialog,
            // ticks only the named items, unticks the rest, and presses OK or Cancel to end the
            // dialog the click waits on.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<WeightSelectionDialog>().FirstOrDefault(form => form.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                var list = Find<CheckedListBox>(dialog, "weightsCheckedListBox");
                for (int i = 0; i < list.Items.Count; i++)
                    list.SetItemChecked(i, items.Contains(list.Items[i].ToString()));
                Find<Button>(dialog, ok ? "okButton" : "cancelButton").PerformClick();
            };
            timer.Start();
            Find<Button>(calculator, buttonName).PerformClick();
            timer.Dispose();
        }

        [Fact]
        public void EachWeightDialogsTotalReachesItsFieldOnOkAndNotOnCancel()
        {
            using (var form = Host(out var calculator))
            {
                Type(calculator, "payloadWeightTextBox", "1000");
                Type(calculator, "balloonWeightWhileFillingTextBox", "1200");

                PickWeights(calculator, "payloadWeightButton", false, "Radiosonde");
                Assert.Equal("1000", Find<TextBox>(calculator, "payloadWeightTextBox").Text);
                PickWeights(calculator, "payloadWeightButton", true, "Radiosonde", "Parachute");
                // OK replaces the field with the two items' total from weights.xml, written with
                // one decimal, rather than adding to 1000.
                Assert.Equal("370.0", Find<TextBox>(calculator, "payloadWeightTextBox").Text);

                PickWeights(calculator, "balloonWeightWhileFillingButton", false, "800 g latex balloon");
                Assert.Equal("1200", Find<TextBox>(calculator, "balloonWeightWhileFillingTextBox").Text);
                PickWeights(calculator, "balloonWeightWhileFillingButton", true, "800 g latex balloon", "Neck tie cord");
                Assert.Equal("810.0", Find<TextBox>(calculator, "balloonWeightWhileFillingTextBox").Text);
            }
        }

        [Fact]
        public void GravityDependsOnLatitudeAndAltitude()
        {
            // Sea-level gravity at the equator and at the pole; 10 km of height at 45° lowers it
            // by 0.0308 m/s². The last argument is decimal places.
            Assert.Equal(9.7803267714, PayoffWeightCalculatorControl.CalculateGravity(0, 0), 9);
            Assert.Equal(9.8322, PayoffWeightCalculatorControl.CalculateGravity(90, 0), 4);
            Assert.Equal(-0.0308, PayoffWeightCalculatorControl.CalculateGravity(45, 10000) - PayoffWeightCalculatorControl.CalculateGravity(45, 0), 4);
        }

        [Fact]
        public void GasAndMoistAirDensities()
        {
            // Pressures are in hPa and temperatures in °C: at 1013.25 hPa and 0 °C, helium is
            // 0.1786 and dry air 1.2923; saturated air at 20 °C is 1.1936, and 1 m³ holds 44.615
            // mol.
            Assert.Equal(0.1786, PayoffWeightCalculatorControl.GasDensity(1013.25, PayoffWeightCalculatorControl.R_He, 0), 4);
            Assert.Equal(1.2923, PayoffWeightCalculatorControl.MoistAirDensity(1013.25, 0, 0), 4);
            Assert.Equal(1.1936, PayoffWeightCalculatorControl.MoistAirDensity(1013.25, 20, 23.39), 4);
            Assert.Equal(44.615, PayoffWeightCalculatorControl.NumberOfMolesFromGasLaw(1013.25, 1, 0), 3);
        }

        [Fact]
        public void VapourPressuresOverWaterAndIce()
        {
            // Saturation vapour pressure over water at 0 and 20 °C, and over ice at 0.01 and -20
            // °C.
            Assert.Equal(6.112, PayoffWeightCalculatorControl.VaporPressLiquid(0), 2);
            Assert.Equal(23.39, PayoffWeightCalculatorControl.VaporPressLiquid(20), 2);
            Assert.Equal(6.1071, PayoffWeightCalculatorControl.VaporPressIce(0.01), 4);
            Assert.Equal(1.032, PayoffWeightCalculatorControl.VaporPressIce(-20), 2);
        }

        [Fact]
        public void FrostPointAndItsNaNCases()
        {
            // CalculateFrostpoint is an instance method, so a bare control is made; 0 % humidity
            // or -300 °C gives NaN.
            var calculator = new PayoffWeightCalculatorControl();
            Assert.Equal(0, calculator.CalculateFrostpoint(0, 100), 1);
            Assert.Equal(-8.9, calculator.CalculateFrostpoint(-10, 100), 1);
            Assert.True(double.IsNaN(calculator.CalculateFrostpoint(20, 0)));
            Assert.True(double.IsNaN(calculator.CalculateFrostpoint(-300, 50)));
        }
    }
}
