/*
 * Shows import progress in a small window that does not block its caller. A caller creates it,
 * calls LoadWindow with the expected row count, calls UpdateProgressBar once per processed row and
 * ends with CloseWindow. After the designer layout is built, the title and label text are replaced
 * from resources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrefDataImporter
{
    public class FormPDIProgressLoadData : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar ProgressBar;
        private System.Windows.Forms.Timer Temporizador;
        private System.Windows.Forms.Label labelImportData;

        public FormPDIProgressLoadData()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because the label it sets is created there;
            // otherwise the designer's hardcoded texts would stay on screen.
            LanguageSelect();
        }

        #region Methods
        private void LanguageSelect()
        {
            this.Text = Properties.Resources.FORM_PROGRESSLOAD_TITLE;
            this.labelImportData.Text = Properties.Resources.FORM_PROGRESSLOAD_LABEL;
        }

        public void LoadWindow(int quantity)
        {
            ProgressBar.Maximum = quantity;
            this.Show();
        }

        public void UpdateProgressBar()
        {
            ProgressBar.Increment(1);
        }

        public void CloseWindow()
        {
            this.Close();
        }
        #endregion

        #region Methods generated

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPDIProgressLoadData));
            this.ProgressBar = new System.Windows.Forms.ProgressBar();
            this.Temporizador = new System.Windows.Forms.Timer(this.components);
            this.labelImportData = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ProgressBar
            // 
            this.ProgressBar.Location = new System.Drawing.Point(21, 44);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new System.Drawing.Size(359, 18);
            this.ProgressBar.TabIndex = 0;
            // 
            // labelImportData
            // 
            this.labelImportData.AutoSize = true;
            this.labelImportData.Location = new System.Drawing.Point(109, 19);
            this.labelImportData.Name = "labelImportData";
            this.labelImportData.Size = new System.Drawing.Size(181, 13);
            this.labelImportData.TabIndex = 1;
            this.labelImportData.Text = "Importando datos, espere por favor...";
            // 
            // FormPDIProgressLoadData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 79);
            this.Controls.Add(this.labelImportData);
            this.Controls.Add(this.ProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormPDIProgressLoadData";
            this.Text = "PrefDataImporter - Importación en progreso...";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
