/*
 * Turns balloon, payload and weather inputs typed into a Windows Forms control into the payoff
 * weight that gives a requested lift percentage. It reports that weight with helium volume, helium
 * mass, balloon diameter, net force and an approximate rise rate. The constructor fills a combo
 * box from an XML file of saved configurations, and choosing one writes its values into the text
 * boxes, which are bound to application settings. The calculate button scans candidate payoff
 * weights; for each one CalculateLiftPercentage reads the text boxes again, iterates a helium
 * volume to convergence and derives forces through the static physics helpers. The candidate
 * closest to the requested lift percentage is reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PayoffWeightCalculationLibrary
{
    public class PayoffWeightCalculatorControl : UserControl
    {
        //Class Constants
        public const double R_Universal = 8.3144598; //[J/(mol*K)] - Universal Gas Constant
        /// <summary>
        /// GasDensity uses this with the surface and in-flight pressure and temperature to get
        /// helium density in kg/m^3.
        /// </summary>
        public const double R_He = 2077;//[J/(kg*K)] - Specific Gas Constant for Helium
        /// <summary>
        /// MoistAirDensity uses this for the dry-air part of the density before the vapour
        /// correction.
        /// </summary>
        public const double R_Air = 287.05;//[J/(kg*K)] - Specific Gas Constant for Air

        #region Windows Form Control Designer

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupBox groupBox1;
        private Label label1;
        private TextBox humidityTextBox;
        private Label label4;
        private TextBox temperatureTextBox;
        private Label label3;
        private TextBox pressureTextBox;
        private Label label2;
        private Button payloadWeightButton;
        private TextBox payloadWeightTextBox;
        private Label label5;
        private TextBox balloonWeightWhileFillingTextBox;
        private Label label7;
        private Label label6;
        private TextBox altitudeTextBox;
        private TextBox latitudeTextBox;
        private Button liftPercentageQuestionButton;
        private Label label8;
        private TextBox liftPercentageTextBox;
        private GroupBox groupBox2;
        private RichTextBox resultsRichTextBox;
        private Button calculatePayoffButton;
        private Label label9;
        private ComboBox defaultConfigurationsComboBox;
        private Button balloonWeightWhileFillingButton;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructs the PayoffWeightCalculatorControl.  
        /// </summary>
        public PayoffWeightCalculatorControl()
        {
            InitializeComponent();
            
            //Parse Default Configurations
            try
            {
                // Clearing first means the list holds only what this load finds; if the file is
                // absent the combo box stays empty.
                defaultConfigurationsComboBox.Items.Clear();
                // The path is relative, so the file is looked up in the process's current working
                // directory.
                if (File.Exists("defaultConfigurations.xml"))
                {
                    XElement weightsRoot = XElement.Load("defaultConfigurations.xml");

                    IEnumerable<XElement> elements = weightsRoot.Elements("configuration");

                    foreach (XElement element in elements)
                    {
                        DefaultConfiguration config = new DefaultConfiguration();
                        // A missing child element makes Element return null and .Value throw,
                        // which lands in the catch below; configurations added before the failing
                        // one stay in the list.
                        config.Name = element.Element("name").Value;
                        // double.Parse uses the current culture, so the decimal separator in the
                        // file must match the machine's settings.
                        config.BalloonWeightWhileFilling = double.Parse(element.Element("balloonWeightWhileFilling").Value);
                        config.PayloadWeight = double.Parse(element.Element("payloadWeight").Value);
                        config.Pressure = double.Parse(element.Element("pressure").Value);
                        config.Temperature = double.Parse(element.Element("temperature").Value);
                        config.Humidity = double.Parse(element.Element("humidity").Value);
                        config.Latitude = double.Parse(element.Element("latitude").Value);
                        config.Altitude = double.Parse(element.Element("altitude").Value);
                        config.LiftPercentage = double.Parse(element.Element("liftPercentage").Value);
                        defaultConfigurationsComboBox.Items.Add(config);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error parsing weights.xml: " + e.Message);
            }
        }
        #endregion

        #region Event Handlers
        private void payloadWeightButton_Click(object sender, EventArgs e)
        {
            PayloadWeightSelectionDialog PWSD = new PayloadWeightSelectionDialog();
            // TotalWeight is read only on OK; cancelling leaves the text box as it was.
            if(PWSD.ShowDialog() == DialogResult.OK)
            {
                payloadWeightTextBox.Text = string.Format("{0:0.0}", PWSD.TotalWeight);
            }
            // The dialog is disposed on both the OK and the cancel path.
            PWSD.Dispose();
        }

        private void balloonWeightTextBox_Enter(object sender, EventArgs e)
        {
        }

        private void liftPercentageQuestionButton_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this,
                "The \"Lift Percentage\" is the ratio of net upwards force to weight force.  This is typically set to 45% for balloons < 3000 g, and 15% for 3000 g and up (saves helium and prevents stressing the latex).  ",
                "Lift Percentage Help",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        }

        private void defaultConfigurationsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null after the Leave handler sets the index to -1, which also raises
            // this event, so the null check keeps the boxes unchanged then.
            DefaultConfiguration config = (DefaultConfiguration)defaultConfigurationsComboBox.SelectedItem;
            if (config != null)
            {
                // The "0." format rounds to a whole number, e.g. 1200.6 shows as 1201, while
                // latitude below keeps five decimals.
                balloonWeightWhileFillingTextBox.Text = string.Format("{0:0.}", config.BalloonWeightWhileFilling);
                payloadWeightTextBox.Text = string.Format("{0:0.0}", config.PayloadWeight);
                pressureTextBox.Text = string.Format("{0:0.}", config.Pressure);
                temperatureTextBox.Text = string.Format("{0:0.}", config.Temperature);
                humidityTextBox.Text = string.Format("{0:0.}", config.Humidity);
                latitudeTextBox.Text = string.Format("{0:0.00000}", config.Latitude);
                altitudeTextBox.Text = string.Format("{0:0.}", config.Altitude);
                liftPercentageTextBox.Text = string.Format("{0:0.}", config.LiftPercentage);
            }
        }

        private void defaultConfigurationsComboBox_Leave(object sender, EventArgs e)
        {
            // Resetting the selection lets the user pick the same configuration again later and
            // still raise SelectedIndexChanged.
            defaultConfigurationsComboBox.SelectedIndex = -1;
        }
        #endregion

        /// <summary>
        /// Holds one parsed entry from the XML file; ToString returning Name is what the combo box
        /// shows for each item.
        /// </summary>
        private class DefaultConfiguration
        {
            public string Name { get; set; }
            public double BalloonWeightWhileFilling { get; set; }
            public double PayloadWeight { get; set; }
            public double Pressure { get; set; }
            public double Temperature { get; set; }
            public double Humidity { get; set; }
            public double Latitude { get; set; }
            public double Altitude { get; set; }
            public double LiftPercentage { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        internal class BalloonType
        {
            public string Name { get; private set; }
            public double Weight { get; private set; }

            public BalloonType(string name, double weight)
            {
                Name = name;
                Weight = weight;
            }

            /// <summary>
            /// List controls show items through ToString, so this makes them display Name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        private void calculatePayoffButton_Click(object sender, EventArgs e)
        {
            //Save Options
            PayoffWeightCalculationLibrary.Properties.Settings.Default.Save();

            resultsRichTextBox.Clear();

            try
            {
                //First, parse all inputs
                double balloonWeightWhileFillingG = double.Parse(balloonWeightWhileFillingTextBox.Text);
                double payloadWeightG = double.Parse(payloadWeightTextBox.Text);
                // L and Y are used only for gravity when converting net force to pounds-force.
                double L = double.Parse(latitudeTextBox.Text);
                double Y = double.Parse(altitudeTextBox.Text);
                double L0 = double.Parse(liftPercentageTextBox.Text);

                //Brute Force Calculate the result
                double resultHeliumVolume = 0;
                double resultHeliumWeight = 0;
                double resultBalloonDiameter = 0;
                double resultBuoyantForce = 0;
                double resultWeightForce = 0;

                // Starting at MaxValue makes the first finite error win, so the results are set by
                // the first candidate whose lift percentage is a number.
                double minError = double.MaxValue;
                double payoffWeightFinal = 0;
                //Iterate over candidate payoff weights, 
                //and find the one most closely matching the input lift percentage
                int payoffWeight;
                // Candidates step by 5 g from half the payload to five times payload plus balloon;
                // e.g. payload 1000 g and balloon 1200 g scans 500 to 10995 g, 2100 candidates,
                // each recomputing the full model.
                for (payoffWeight = (int) (payloadWeightG/2);
                    payoffWeight < (payloadWeightG + balloonWeightWhileFillingG)*5; payoffWeight += 5)
                {
                    double heliumVolume;
                    double heliumWeight;
                    double balloonDiameter;
                    double buoyantForce;
                    double weightForce;
                    double liftPercentage = CalculateLiftPercentage(payoffWeight, out heliumVolume, out heliumWeight,
                        out balloonDiameter, out buoyantForce, out weightForce);
                    // The strict less-than keeps the lighter candidate on ties; if every lift
                    // percentage is NaN nothing is chosen and all results print as zero.
                    if (Math.Abs(liftPercentage - L0) < minError)
                    {
                        minError = Math.Abs(liftPercentage - L0);
                        resultHeliumVolume = heliumVolume;
                        resultHeliumWeight = heliumWeight;
                        resultBalloonDiameter = balloonDiameter;
                        resultBuoyantForce = buoyantForce;
                        resultWeightForce = weightForce;
                        payoffWeightFinal = payoffWeight;
                    }
                }

                // Weights are in grams, so multiplying by 0.00220462 gives pounds.
                resultsRichTextBox.AppendText(string.Format("Payoff Weight:\t\t{0:0.} [g]\t\t( {1:0.00} [lb] )\r\n",
                    payoffWeightFinal, payoffWeightFinal*0.00220462));
                resultsRichTextBox.AppendText(String.Format("Helium Volume:\t\t{0:0.00} [m^3]\t( {1:0.00} [ft^3] )\r\n",
                    resultHeliumVolume, resultHeliumVolume*35.3147));
                resultsRichTextBox.AppendText(String.Format("Helium Weight:\t\t{0:0.} [g]\t\t( {1:0.00} [lb] )\r\n",
                    resultHeliumWeight, resultHeliumWeight*0.00220462));
                resultsRichTextBox.AppendText(String.Format("Balloon Diameter:\t{0:0.00} [m]\t\t( {1:0.00} [ft] )\r\n",
                    resultBalloonDiameter, resultBalloonDiameter*3.28084));

                // This is the net lift of the chosen candidate in newtons.
                double netForce = resultBuoyantForce - resultWeightForce;
                double gravity = CalculateGravity(L, Y);
                resultsRichTextBox.AppendText(String.Format("Net Force:\t\t{0:0.00} [N]\t( {1:0.00} [lbf] )\r\n", netForce,
                    netForce/gravity*2.20462));

                // Free lift is L0 percent of balloon plus payload in grams; e.g. 2000 g at 25%
                // gives 500 g, and 132*sqrt(500)/(2500)^(1/3)/60 is about 3.6 m/s.
                double riseRate = 132*Math.Pow(((L0/100.0)*(balloonWeightWhileFillingG + payloadWeightG)),
                    0.5)/Math.Pow((((L0/100.0)*(balloonWeightWhileFillingG + payloadWeightG)) +
                                   (balloonWeightWhileFillingG + payloadWeightG)), (1.0/3.0))/60;
                resultsRichTextBox.AppendText(String.Format("Approx Rise Rate:\t{0:0.0} [m/s]\t( {1:0.0} [mi/hr] )",
                    riseRate, riseRate*2.23694));
            }
            catch (FormatException ex)
            {
                // Only FormatException is caught, which covers bad text in any box, including
                // those read inside CalculateLiftPercentage.
                MessageBox.Show("Error parsing inputs: " + ex.Message);
            }
        }

        /// <summary>
        /// Payoff weight comes in grams; the method re-reads every input from the text boxes, so it
        /// works only on this control's current inputs and returns lift as a percentage.
        /// </summary>
        private double CalculateLiftPercentage(double payoffWeight, out double outputHeliumVolume,
            out double outputHeliumWeight, out double outputBalloonDiameter, out double outputBuoyantForce,
            out double outputWeightForce)
        {
            //First, parse all inputs
            double balloonWeightWhileFillingKg = double.Parse(balloonWeightWhileFillingTextBox.Text)/1000.0;
            double payloadWeightKg = double.Parse(payloadWeightTextBox.Text)/1000.0;
            double P = double.Parse(pressureTextBox.Text);
            double T = double.Parse(temperatureTextBox.Text);
            // Humidity enters the model only through this frost point, which is fed to both
            // vapour-pressure helpers.
            double FPT = CalculateFrostpoint(T, double.Parse(humidityTextBox.Text));
            double L = double.Parse(latitudeTextBox.Text);
            double Y = double.Parse(altitudeTextBox.Text);

            //Convert payoffWeight from g to kg
            payoffWeight /= 1000.0;
            // The first estimate ignores helium mass and divides payoff plus balloon mass by the
            // air-minus-helium density difference.
            double heliumVolumeM3 = PayoffWeightToHeliumVolume(payoffWeight, balloonWeightWhileFillingKg, P, T, FPT);
            // Moles come from the volume at input pressure and temperature; times 4.002602 g/mol
            // and over 1000 gives kilograms.
            double heliumMol = NumberOfMolesFromGasLaw(P, heliumVolumeM3, T);
            double heliumWeightKg = heliumMol*4.002602/1000;
            // Starting previous volume at 0 forces at least one refinement unless the first volume
            // is 0.1 m^3 or less; the loop then repeats until two successive volumes differ by at
            // most 0.1 m^3.
            double heliumVolumeM3Prev = 0;

            //Multiple calculations
            while (Math.Abs(heliumVolumeM3 - heliumVolumeM3Prev) > .1)
            {
                heliumVolumeM3Prev = heliumVolumeM3;
                heliumVolumeM3 = PayoffWeightToHeliumVolumeWithHeliumWeight(payoffWeight, balloonWeightWhileFillingKg,
                    heliumWeightKg, P, T, FPT);
                heliumMol = NumberOfMolesFromGasLaw(P, heliumVolumeM3, T);
                heliumWeightKg = heliumMol*4.002602/1000;
            }

            // The helium's own weight is already taken off in the buoyant force below.
            double total_Weight_kg = payloadWeightKg + balloonWeightWhileFillingKg;
            // The frost point is turned into a vapour pressure over ice here, while the volume
            // helpers use VaporPressLiquid at the same frost point.
            double P_ldv_mb = VaporPressIce(FPT);
            double D_air_kg_m3 = MoistAirDensity(P, T, P_ldv_mb);
            double D_he_kg_m3 = GasDensity(P, R_He, T);
            double g = CalculateGravity(L, Y);
            double BuoyantForce_N = BuoyantForce(D_air_kg_m3, D_he_kg_m3, heliumVolumeM3, g);
            double WeightForce_N = total_Weight_kg*g;
            double HeliumRadius_m = SphereVolumeToRadius(heliumVolumeM3);
            // Diameter is twice the radius of a sphere holding the converged helium volume.
            double b_m = HeliumRadius_m*2;

            double NetForce_N = BuoyantForce_N - WeightForce_N;
            // The divisor counts only balloon and payload. The percentage is the net lift relative
            // to the hardware weight.
            double L0 = (NetForce_N/((balloonWeightWhileFillingKg + payloadWeightKg)*g))*100;

            outputHeliumVolume = heliumVolumeM3;
            // Helium mass is returned in grams to match the caller's display.
            outputHeliumWeight = heliumWeightKg*1000;
            outputBalloonDiameter = b_m;
            outputBuoyantForce = BuoyantForce_N;
            outputWeightForce = WeightForce_N;
            return L0;
        }

        /// <summary>
        /// Example: 1.5 kg to lift with air at 1.209 and helium at 0.167 kg/m^3 gives 1.5/1.042,
        /// about 1.44 m^3.
        /// </summary>
        public static double PayoffWeightToHeliumVolume(double payoffWeightKg, double balloonWeightKg,
            double surfacePressure, double surfaceTemperature, double surfaceFPT)
        {
            double Surface_P_ldv = VaporPressLiquid(surfaceFPT);
            double D_air_surface = MoistAirDensity(surfacePressure, surfaceTemperature, Surface_P_ldv);
            double D_he_surface = GasDensity(surfacePressure, R_He, surfaceTemperature);
            double heliumVolumeM3 = (payoffWeightKg + balloonWeightKg)/(D_air_surface - D_he_surface);
            return heliumVolumeM3;
        }

        public static double PayoffWeightToHeliumVolumeWithHeliumWeight(double payoffWeightKg, double balloonWeightKg,
            double heliumWeightKg, double surfacePressure, double surfaceTemperature, double surfaceFPT)
        {
            double Surface_P_ldv = VaporPressLiquid(surfaceFPT);
            double D_air_surface = MoistAirDensity(surfacePressure, surfaceTemperature, Surface_P_ldv);
            // Unlike PayoffWeightToHeliumVolume, the helium mass is added to the mass to lift, so
            // the air's whole density lifts it.
            double heliumVolumeM3 = (payoffWeightKg + balloonWeightKg + heliumWeightKg)/D_air_surface;
            return heliumVolumeM3;
        }

        public double CalculateFrostpoint(double temperature, double humidity)
        {
            // Stays NaN when the Kelvin temperature is not positive or the vapour pressure is not
            // positive, such as humidity 0; the NaN then carries through every density and lift
            // value.
            double FPT = double.NaN;
            double temperatureK = temperature + 273.15;
            if (temperatureK > 0)
            {
                // The exponent matches VaporPressLiquid's, but without its division by 100 this
                // value is 100 times what that method returns.
                double P_ldv_mb =
                    Math.Pow(
                        Math.E,
                        -5800.2206/temperatureK +
                        1.3914993 -
                        0.048640239*temperatureK +
                        0.000041764768*Math.Pow(temperatureK, 2) -
                        0.000000014452093*Math.Pow(temperatureK, 3) +
                        6.5459673*Math.Log(temperatureK));
                // Humidity is a percentage, so 50 gives half the saturation pressure.
                double P_v_mb = humidity*P_ldv_mb/100.0;
                if (P_v_mb > 0)
                {
                    // Inverts a log-linear vapour-pressure relation to a Kelvin temperature, then
                    // subtracts 273.15 to return degrees C.
                    FPT = -2663.5/(Math.Log10(P_v_mb) - 12.537) - 273.15;
                }
            }
            return FPT;
        }

        /// <summary>
        /// Returns Moles of a certain gas as given by the Gas Law (method must be called on significantly high pressure gas)
        /// </summary>
        /// <param name="P">Pressure of gas to be [mb]</param>
        /// <param name="V">Volume of gas to be [m^3]</param>
        /// <param name="T">Temperature of gas [C]</param>
        /// <returns>Moles of gas as given by the Gas Law</returns>
        public static double NumberOfMolesFromGasLaw(double P, double V, double T)
        {
            // Example: 1013.25 mbar, 1 m^3 and 0 C give 101325/(8.3144598*273.15), about 44.6 mol.
            P *= 100; // From mbar to Pa
            T += 273.15;
            return P*V/(R_Universal*T);
        }

        public double SphereVolumeToRadius(double sphereVolume)
        {
            // Inverts V = 4/3*pi*r^3; a volume of about 4.19 m^3 gives a radius of 1 m.
            return Math.Pow(sphereVolume/(4/3.0*Math.PI), 1.0/3.0);
        }

        /// <summary>
        /// Returns vapor pressure of a liquid
        /// </summary>
        /// <param name="T">Temperature [C]</param>
        /// <returns>Vapor pressure of a liquid [mbar]</returns>
        public static double VaporPressLiquid(double T)
        {
            // The Kelvin value feeds the exponential and the log; the final division by 100 sets
            // the unit to mbar.
            T += 273.15; //Convert to K
            double pressure =
                Math.Exp(-5800.2206/T +
                         1.3914993 -
                         0.048640239*T +
                         0.000041764768*Math.Pow(T, 2) -
                         0.000000014452093*Math.Pow(T, 3) +
                         6.5459673*Math.Log(T))/100;
            return pressure;
        }

        public static double VaporPressIce(double T)
        {
            T += 273.15; //Convert to K
            // Takes degrees C; the result is passed to MoistAirDensity, which treats it as mbar.
            double pressure = Math.Pow(10, -9.09718*(273.16/T - 1) - 3.56654*Math.Log10(273.16/T) + 0.876793*(1 - T/273.16) + Math.Log10(6.1071));
            return pressure;
        }

        public static double CalculateGravity(double latitude, double altitude)
        {
            double G = 6.67428e-11; //[m^3/(kg*s^2)] - Gravtiational Constant
            double M = 5.9736e24; //[kg] - Mass of the Earth
            double Re = 6.371e6; //[m] - Radial Distance to the center of the earth
            // The first term depends on latitude only; the second is zero at altitude 0 and
            // negative above it. At latitude 0 and altitude 0 the result is 9.7803267714, and at
            // 90 degrees about 9.832.
            double gravity = 9.7803267714*(1 + 0.00193185138639*Math.Pow(Math.Sin(latitude*Math.PI/180), 2))/
                             Math.Sqrt(1 - 0.00669437999013*Math.Pow(Math.Sin(latitude*Math.PI/180), 2)) +
                             (G*M/Math.Pow(Re + altitude, 2) - G*M/Math.Pow(Re, 2));
            return gravity;
        }

        public static double MoistAirDensity(double P, double T, double Pv)
        {
            // Both pressures are converted before the ratio, so Pv/P is unitless; with Pv 0 the
            // correction factor is 1.
            P *= 100; //Convert mbar to Pa
            T += 273.15;
            Pv *= 100; //Convert mbar to Pa
            // Example: 1000 mbar and 15 C with no vapour give 100000/(287.05*288.15), about 1.209
            // kg/m^3; vapour lowers it.
            double Dair = P/(R_Air*T)*(1 - .378*Pv/P);
            return Dair;
        }

        public static double GasDensity(double P, double R, double T)
        {
            P *= 100; //Convert mbar to Pa
            T += 273.15;
            // Example: helium at 1000 mbar and 15 C gives 100000/(2077*288.15), about 0.167
            // kg/m^3.
            double Dgas = P/(R*T);
            return Dgas;
        }

        public static double BuoyantForce(double Dair, double Dgas, double V, double g)
        {
            // Example: (1.209-0.167)*1.44 m^3*9.81 is about 14.7 N; it goes negative if the gas is
            // denser than the air.
            double Fb = (Dair - Dgas)*V*g;
            return Fb;
        }

        private void balloonWeightWhileFillingButton_Click(object sender, EventArgs e)
        {
            BalloonWeightSelectionDialog BWSD = new BalloonWeightSelectionDialog();
            if (BWSD.ShowDialog() == DialogResult.OK)
            {
                // The weight is shown with one decimal; cancelling leaves the box unchanged.
                balloonWeightWhileFillingTextBox.Text = string.Format("{0:0.0}", BWSD.TotalWeight);
            }
            BWSD.Dispose();
        }

        #region Windows Form Control Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path disposes the container; the base call runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the event handlers; the eight input text
        /// boxes are bound to same-named properties in Settings.Default and update them on every
        /// change, which is what Save in the calculate handler stores.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.balloonWeightWhileFillingButton = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.defaultConfigurationsComboBox = new System.Windows.Forms.ComboBox();
            this.calculatePayoffButton = new System.Windows.Forms.Button();
            this.liftPercentageQuestionButton = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.liftPercentageTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.altitudeTextBox = new System.Windows.Forms.TextBox();
            this.latitudeTextBox = new System.Windows.Forms.TextBox();
            this.balloonWeightWhileFillingTextBox = new System.Windows.Forms.TextBox();
            this.payloadWeightButton = new System.Windows.Forms.Button();
            this.payloadWeightTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.humidityTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.temperatureTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pressureTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.resultsRichTextBox = new System.Windows.Forms.RichTextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.balloonWeightWhileFillingButton);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.defaultConfigurationsComboBox);
            this.groupBox1.Controls.Add(this.calculatePayoffButton);
            this.groupBox1.Controls.Add(this.liftPercentageQuestionButton);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.liftPercentageTextBox);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.altitudeTextBox);
            this.groupBox1.Controls.Add(this.latitudeTextBox);
            this.groupBox1.Controls.Add(this.balloonWeightWhileFillingTextBox);
            this.groupBox1.Controls.Add(this.payloadWeightButton);
            this.groupBox1.Controls.Add(this.payloadWeightTextBox);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.humidityTextBox);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.temperatureTextBox);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.pressureTextBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(465, 311);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Payoff Weight Calculation";
            // 
            // balloonWeightWhileFillingButton
            // 
            this.balloonWeightWhileFillingButton.Location = new System.Drawing.Point(276, 17);
            this.balloonWeightWhileFillingButton.Name = "balloonWeightWhileFillingButton";
            this.balloonWeightWhileFillingButton.Size = new System.Drawing.Size(39, 23);
            this.balloonWeightWhileFillingButton.TabIndex = 12;
            this.balloonWeightWhileFillingButton.Text = "...";
            this.balloonWeightWhileFillingButton.UseVisualStyleBackColor = true;
            this.balloonWeightWhileFillingButton.Click += new System.EventHandler(this.balloonWeightWhileFillingButton_Click);
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 268);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(114, 13);
            this.label9.TabIndex = 21;
            this.label9.Text = "Default Configurations:";
            // 
            // defaultConfigurationsComboBox
            // 
            this.defaultConfigurationsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.defaultConfigurationsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.defaultConfigurationsComboBox.FormattingEnabled = true;
            this.defaultConfigurationsComboBox.Location = new System.Drawing.Point(6, 284);
            this.defaultConfigurationsComboBox.Name = "defaultConfigurationsComboBox";
            this.defaultConfigurationsComboBox.Size = new System.Drawing.Size(298, 21);
            this.defaultConfigurationsComboBox.TabIndex = 20;
            this.defaultConfigurationsComboBox.SelectedIndexChanged += new System.EventHandler(this.defaultConfigurationsComboBox_SelectedIndexChanged);
            this.defaultConfigurationsComboBox.Leave += new System.EventHandler(this.defaultConfigurationsComboBox_Leave);
            // 
            // calculatePayoffButton
            // 
            this.calculatePayoffButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.calculatePayoffButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.calculatePayoffButton.Location = new System.Drawing.Point(322, 275);
            this.calculatePayoffButton.Name = "calculatePayoffButton";
            this.calculatePayoffButton.Size = new System.Drawing.Size(137, 30);
            this.calculatePayoffButton.TabIndex = 9;
            this.calculatePayoffButton.Text = "Calculate Payoff";
            this.calculatePayoffButton.UseVisualStyleBackColor = true;
            this.calculatePayoffButton.Click += new System.EventHandler(this.calculatePayoffButton_Click);
            // 
            // liftPercentageQuestionButton
            // 
            this.liftPercentageQuestionButton.Location = new System.Drawing.Point(276, 200);
            this.liftPercentageQuestionButton.Name = "liftPercentageQuestionButton";
            this.liftPercentageQuestionButton.Size = new System.Drawing.Size(28, 23);
            this.liftPercentageQuestionButton.TabIndex = 10;
            this.liftPercentageQuestionButton.Text = "?";
            this.liftPercentageQuestionButton.UseVisualStyleBackColor = true;
            this.liftPercentageQuestionButton.Click += new System.EventHandler(this.liftPercentageQuestionButton_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(68, 205);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Lift Percentage [%]";
            // 
            // liftPercentageTextBox
            // 
            this.liftPercentageTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "liftPercentage", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.liftPercentageTextBox.Location = new System.Drawing.Point(170, 202);
            this.liftPercentageTextBox.Name = "liftPercentageTextBox";
            this.liftPercentageTextBox.Size = new System.Drawing.Size(100, 20);
            this.liftPercentageTextBox.TabIndex = 8;
            this.liftPercentageTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.liftPercentage;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(105, 179);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "Altitude [m]";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(92, 153);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "Latitude [deg]";
            // 
            // altitudeTextBox
            // 
            this.altitudeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "altitude", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.altitudeTextBox.Location = new System.Drawing.Point(170, 176);
            this.altitudeTextBox.Name = "altitudeTextBox";
            this.altitudeTextBox.Size = new System.Drawing.Size(100, 20);
            this.altitudeTextBox.TabIndex = 7;
            this.altitudeTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.altitude;
            // 
            // latitudeTextBox
            // 
            this.latitudeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "latitude", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.latitudeTextBox.Location = new System.Drawing.Point(170, 150);
            this.latitudeTextBox.Name = "latitudeTextBox";
            this.latitudeTextBox.Size = new System.Drawing.Size(100, 20);
            this.latitudeTextBox.TabIndex = 6;
            this.latitudeTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.latitude;
            // 
            // balloonWeightWhileFillingTextBox
            // 
            this.balloonWeightWhileFillingTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "balloonWeightWhileFilling", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.balloonWeightWhileFillingTextBox.Location = new System.Drawing.Point(170, 19);
            this.balloonWeightWhileFillingTextBox.Name = "balloonWeightWhileFillingTextBox";
            this.balloonWeightWhileFillingTextBox.Size = new System.Drawing.Size(100, 20);
            this.balloonWeightWhileFillingTextBox.TabIndex = 1;
            this.balloonWeightWhileFillingTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.balloonWeightWhileFilling;
            // 
            // payloadWeightButton
            // 
            this.payloadWeightButton.Location = new System.Drawing.Point(276, 44);
            this.payloadWeightButton.Name = "payloadWeightButton";
            this.payloadWeightButton.Size = new System.Drawing.Size(39, 23);
            this.payloadWeightButton.TabIndex = 11;
            this.payloadWeightButton.Text = "...";
            this.payloadWeightButton.UseVisualStyleBackColor = true;
            this.payloadWeightButton.Click += new System.EventHandler(this.payloadWeightButton_Click);
            // 
            // payloadWeightTextBox
            // 
            this.payloadWeightTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "payloadWeight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.payloadWeightTextBox.Location = new System.Drawing.Point(170, 46);
            this.payloadWeightTextBox.Name = "payloadWeightTextBox";
            this.payloadWeightTextBox.Size = new System.Drawing.Size(100, 20);
            this.payloadWeightTextBox.TabIndex = 2;
            this.payloadWeightTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.payloadWeight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(67, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Payload Weight [g]";
            // 
            // humidityTextBox
            // 
            this.humidityTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "humidity", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.humidityTextBox.Location = new System.Drawing.Point(170, 124);
            this.humidityTextBox.Name = "humidityTextBox";
            this.humidityTextBox.Size = new System.Drawing.Size(100, 20);
            this.humidityTextBox.TabIndex = 5;
            this.humidityTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.humidity;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(81, 127);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Humidity [RH %]";
            // 
            // temperatureTextBox
            // 
            this.temperatureTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "temperature", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.temperatureTextBox.Location = new System.Drawing.Point(170, 98);
            this.temperatureTextBox.Name = "temperatureTextBox";
            this.temperatureTextBox.Size = new System.Drawing.Size(100, 20);
            this.temperatureTextBox.TabIndex = 4;
            this.temperatureTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.temperature;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(60, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Temperature [deg C]";
            // 
            // pressureTextBox
            // 
            this.pressureTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PayoffWeightCalculationLibrary.Properties.Settings.Default, "pressure", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.pressureTextBox.Location = new System.Drawing.Point(170, 72);
            this.pressureTextBox.Name = "pressureTextBox";
            this.pressureTextBox.Size = new System.Drawing.Size(100, 20);
            this.pressureTextBox.TabIndex = 3;
            this.pressureTextBox.Text = global::PayoffWeightCalculationLibrary.Properties.Settings.Default.pressure;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(93, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(71, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Pressure [mb]";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Balloon Weight While Filling [g]";
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.resultsRichTextBox);
            this.groupBox2.Location = new System.Drawing.Point(3, 320);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(465, 172);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Results";
            // 
            // resultsRichTextBox
            // 
            this.resultsRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resultsRichTextBox.BackColor = System.Drawing.Color.White;
            this.resultsRichTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.resultsRichTextBox.Location = new System.Drawing.Point(6, 19);
            this.resultsRichTextBox.Name = "resultsRichTextBox";
            this.resultsRichTextBox.ReadOnly = true;
            this.resultsRichTextBox.Size = new System.Drawing.Size(453, 147);
            this.resultsRichTextBox.TabIndex = 0;
            this.resultsRichTextBox.Text = "Input the fields above to calculate payoff weight.  ";
            // 
            // PayoffWeightCalculatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "PayoffWeightCalculatorControl";
            this.Size = new System.Drawing.Size(471, 495);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
