/*
 * Base dialog for picking weights: a subclass passes the XML element name and a title. The
 * constructor fills a checked list from weights.xml in the working folder, one name-and-weight
 * item per element, and TotalWeight sums the ticked items, giving 0 when none are ticked.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace PayoffWeightCalculationLibrary
{
    /// <summary>
    /// Lists the weights.xml items of one kind; the user ticks those that apply, and TotalWeight is
    /// the sum of the ticked weights in grams.
    /// </summary>
    public class WeightSelectionDialog : Form
    {
        private CheckedListBox weightsCheckedListBox;
        private FlowLayoutPanel buttonsPanel;
        private Button okButton;
        private Button cancelButton;

        protected WeightSelectionDialog(string itemElementName, string title)
        {
            InitializeComponent();
            Text = title;

            try
            {
                // A missing file leaves the list empty; a parse error shows a message box and
                // keeps the items added before it.
                if (File.Exists("weights.xml"))
                {
                    foreach (XElement element in XElement.Load("weights.xml").Elements(itemElementName))
                    {
                        weightsCheckedListBox.Items.Add(new PayoffWeightCalculatorControl.BalloonType(element.Element("name").Value,
                            double.Parse(element.Element("weight").Value)));
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Error parsing weights.xml: " + e.Message);
            }
        }

        public double TotalWeight
        {
            get { return weightsCheckedListBox.CheckedItems.Cast<PayoffWeightCalculatorControl.BalloonType>().Sum(item => item.Weight); }
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values, which close the dialog when it is shown
        /// modally; AcceptButton and CancelButton bind them to Enter and Escape.
        /// </summary>
        private void InitializeComponent()
        {
            this.weightsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // weightsCheckedListBox
            // 
            this.weightsCheckedListBox.CheckOnClick = true;
            this.weightsCheckedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.weightsCheckedListBox.Name = "weightsCheckedListBox";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.okButton);
            this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonsPanel.Height = 35;
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = "Cancel";
            // 
            // WeightSelectionDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(300, 260);
            this.Controls.Add(this.weightsCheckedListBox);
            this.Controls.Add(this.buttonsPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.buttonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
