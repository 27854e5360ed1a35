/*
 * Shows a fixed tool-window dialog that lists the names of a DataSet's tables in a drop-down list,
 * leaving out the table named "HeadLossSiteTable". The constructor fills the list once, after the
 * designer controls exist. Each time the list becomes visible, the first name is selected. The OK
 * button only closes the form, and the caller then reads the chosen name through
 * HeadLossComboDescription.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Data;

namespace DalleRex.PrimeCalc
{
    /// <summary>
    /// Summary description for frmHeadLossAnalysisTimeSelection.
    /// </summary>
    public class frmHeadLossAnalysisTimeSelection : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ComboBox cmbHeadLossTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public string HeadLossComboDescription
        {
            get
            {
                // Requires a selected item: with no tables listed, SelectedItem stays null and
                // this call throws.
                return cmbHeadLossTime.SelectedItem.ToString();
            }
        }

        public frmHeadLossAnalysisTimeSelection(DataSet a_objHeadLossDataSet)
        {
            // Set before InitializeComponent so that ApplyResources loads the control texts and
            // layout for the current culture.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;
            InitializeComponent();

            // Populate the control
            PopulateControl(a_objHeadLossDataSet);
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
            
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHeadLossAnalysisTimeSelection));
            this.cmbHeadLossTime = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbHeadLossTime
            // 
            this.cmbHeadLossTime.AccessibleDescription = null;
            this.cmbHeadLossTime.AccessibleName = null;
            resources.ApplyResources(this.cmbHeadLossTime, "cmbHeadLossTime");
            this.cmbHeadLossTime.BackgroundImage = null;
            this.cmbHeadLossTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHeadLossTime.Font = null;
            this.cmbHeadLossTime.Name = "cmbHeadLossTime";
            this.cmbHeadLossTime.VisibleChanged += new System.EventHandler(this.cmbHeadLossTime_VisibleChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmHeadLossAnalysisTimeSelection
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbHeadLossTime);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "frmHeadLossAnalysisTimeSelection";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// No DialogResult is set here, so the caller learns the choice only through
        /// HeadLossComboDescription after the form closes.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Close the form
            Close();   
        }

        private void cmbHeadLossTime_VisibleChanged(object sender, System.EventArgs e)
        {
            // Each showing starts on the first time; a DropDownList otherwise opens with nothing
            // selected. Hiding keeps the time the user chose.
            if(cmbHeadLossTime.Visible && cmbHeadLossTime.Items.Count > 0)
            {
                cmbHeadLossTime.SelectedItem = cmbHeadLossTime.Items[0];
            }
        }

        private void PopulateControl(DataSet a_objHeadLossDataSet)
        {
            // Loop all the tables
            foreach(DataTable table in a_objHeadLossDataSet.Tables)
            {
                // Case-sensitive exact match; every other table name is added in the order of the
                // DataSet's Tables collection.
                if(table.TableName != "HeadLossSiteTable")
                {
                    cmbHeadLossTime.Items.Add(table.TableName);
                }
            }
        }
    }
}
