/*
 * Presents a fixed-size Windows Forms window that chooses a database through one Connection
 * object, picks a file and runs one of several importers. Connecting through buttonChangeSdb shows
 * the server and database and fills comboBoxTariff, and the tariff importers will not run until a
 * tariff is selected there. The file button and the import button both branch on the selected tab
 * page and its radio buttons. The import reads the connection string from the shared Connection
 * and the path from textBoxFile at the moment of the click.
 */
using System;
using System.Windows.Forms;
using PrefDataImporter.Properties;

namespace PrefDataImporter
{
    /// <summary>
    /// Main window: chooses the database, the kind of data and the file to import.
    /// </summary>
    public class FormPDI : Form
    {
        private System.Windows.Forms.PictureBox pictureBoxTop;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelSubtitle;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelServerValue;
        private System.Windows.Forms.Label labelDatabase;
        private System.Windows.Forms.Label labelDatabaseValue;
        private System.Windows.Forms.Button buttonChangeSdb;
        private System.Windows.Forms.Label labelImportFor;
        private System.Windows.Forms.TabControl tabControlImport;
        private System.Windows.Forms.TabPage tabPageTariff;
        private System.Windows.Forms.GroupBox groupBoxTariff;
        private System.Windows.Forms.ComboBox comboBoxTariff;
        private System.Windows.Forms.GroupBox groupBoxTypeTariff;
        private System.Windows.Forms.RadioButton radioButtonMaterial;
        private System.Windows.Forms.RadioButton radioButtonNormalTariff;
        private System.Windows.Forms.RadioButton radioButtonLargeTariff;
        private System.Windows.Forms.GroupBox groupBoxTypeFile;
        private System.Windows.Forms.RadioButton radioButtonExcel;
        private System.Windows.Forms.RadioButton radioButtonAccess;
        private System.Windows.Forms.RadioButton radioButtonXml;
        private System.Windows.Forms.RadioButton radioButtonTxt;
        private System.Windows.Forms.TabPage tabPageCustProv;
        private System.Windows.Forms.GroupBox groupBoxCustProv;
        private System.Windows.Forms.RadioButton radioButtonCustomer;
        private System.Windows.Forms.RadioButton radioButtonProvider;
        private System.Windows.Forms.TabPage tabPageMaterials;
        private System.Windows.Forms.GroupBox groupBoxMaterials;
        private System.Windows.Forms.RadioButton radioButtonPurchaseData;
        private System.Windows.Forms.RadioButton radioButtonStockLevel;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.TextBox textBoxFile;
        private System.Windows.Forms.Button buttonFile;
        private System.Windows.Forms.Button buttonImport;

        /// <summary>
        /// The Server and Database shown after ObtainsConnection succeeds and the
        /// SQLServerConnectionString read by ButtonImportClick all come from this one object, which
        /// lives as long as the form.
        /// </summary>
        private readonly Connection connection = new Connection();

        public FormPDI()
        {
            // InitializeComponent must run before LanguageSelect, which sets Text on the controls
            // that InitializeComponent creates; in the other order those fields are still null.
            InitializeComponent();
            LanguageSelect();
        }

        #region Methods
        /// <summary>
        /// Takes the captions from the Resources strings. The file-type labels (Excel, Access, XML,
        /// TXT) and the '...' on buttonFile are fixed in InitializeComponent instead, and
        /// labelServerValue and labelDatabaseValue stay empty until a connection is made.
        /// </summary>
        private void LanguageSelect()
        {
            this.Text = Resources.LABEL_TITLE;
            this.labelTitle.Text = Resources.LABEL_TITLE;
            this.labelSubtitle.Text = Resources.LABEL_SUBTITLE;
            this.labelServer.Text = Resources.LABEL_SERVER;
            this.labelDatabase.Text = Resources.LABEL_DATABASE;
            this.buttonChangeSdb.Text = Resources.BUTTON_CHANGE_SDB;
            this.labelImportFor.Text = Resources.IMPORT_FOR;
            this.tabPageTariff.Text = Resources.TARIFF_TP_TARIFF;
            this.groupBoxTariff.Text = Resources.TARIFF_GB_TARIFF;
            this.comboBoxTariff.Text = Resources.TARIFF_CB_DEFAULTTEXT;
            this.groupBoxTypeTariff.Text = Resources.TARIFF_GB_TYPETARIFF;
            this.radioButtonMaterial.Text = Resources.TARIFF_MATERIAL;
            this.radioButtonNormalTariff.Text = Resources.TARIFF_RB_NORMALTARIFF;
            this.radioButtonLargeTariff.Text = Resources.TARIFF_RB_LARGETARIFF;
            this.groupBoxTypeFile.Text = Resources.TARIFF_GB_TYPEFILE;
            this.tabPageCustProv.Text = Resources.CUSTPROV_TP_CUSTPROV;
            this.groupBoxCustProv.Text = Resources.CUSTPROV_GB_CUSTPROV;
            this.radioButtonCustomer.Text = Resources.CUSTPROV_RB_CUSTOMER;
            this.radioButtonProvider.Text = Resources.CUSTPROV_RB_PROVIDER;
            this.tabPageMaterials.Text = Resources.MATERIALS_TP_MATERIALS;
            this.groupBoxMaterials.Text = Resources.MATERIALS_GB_MATERIALS;
            this.radioButtonPurchaseData.Text = Resources.MATERIALS_RB_PURCHASEDATA;
            this.radioButtonStockLevel.Text = Resources.MATERIALS_RB_STOCKLEVEL;
            this.labelFile.Text = Resources.LABEL_FILE;
            this.buttonImport.Text = Resources.BUTTON_IMPORT;
        }

        /// <summary>
        /// Shows the server and the database chosen and fills the tariffs.
        /// </summary>
        private void ButtonChangeSdbClick(object sender, EventArgs e)
        {
            bool connected;
            try
            {
                connected = connection.ObtainsConnection();
            }
            catch (System.IO.FileNotFoundException)
            {
                // The dialog's WPF assemblies cannot be loaded (as under Mono): the message ObtainsConnection gives on its failures.
                MessageBox.Show(Resources.WINDOW_CHANGESBD_ERROR, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // On false, the labels and the tariff list keep whatever they showed before.
            if (connected)
            {
                labelServerValue.Text = connection.Server;
                labelDatabaseValue.Text = connection.Database;
                connection.AddRecordsCombobox(comboBoxTariff);
            }
        }

        /// <summary>
        /// Chooses the file, with the filter of the file type of a material tariff.
        /// </summary>
        private void ButtonFileClick(object sender, EventArgs e)
        {
            // Only the material tariff case passes the four file-type radio buttons. Customers,
            // providers, materials and the other two tariff types use the one-argument overload.
            if (tabControlImport.SelectedTab == tabPageTariff && radioButtonMaterial.Checked)
                connection.OpenDialogFile(textBoxFile, radioButtonExcel, radioButtonAccess, radioButtonXml, radioButtonTxt);
            else
                connection.OpenDialogFile(textBoxFile);
        }

        /// <summary>
        /// Runs the importer of the page and the radio buttons chosen.
        /// </summary>
        private void ButtonImportClick(object sender, EventArgs e)
        {
            // This value is read on each click rather than stored, so the import uses whatever the
            // connection holds at that moment. Neither it nor the file path is checked for
            // emptiness in this method.
            var sqlConn = connection.SQLServerConnectionString;
            var pathFile = textBoxFile.Text;

            if (tabControlImport.SelectedTab == tabPageTariff)
            {
                // SelectedItem is null when no list item is picked. Text typed into the box, or
                // the default caption set by LanguageSelect, does not count, so the import stops
                // with a warning.
                if (comboBoxTariff.SelectedItem == null)
                {
                    MessageBox.Show(Resources.TARIFF_NONSELECT, "PrefDataImporter", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                var tariffName = comboBoxTariff.SelectedItem.ToString();

                if (radioButtonMaterial.Checked)
                {
                    // The file-type radio buttons matter only in this branch. The colour and
                    // weight importers get the same path, tariff name and 0, but no file type.
                    var importTariff = new ImportTariff(sqlConn, pathFile, tariffName, 0);
                    // The four file-type buttons share groupBoxTypeFile, so exactly one of them is
                    // checked; Txt is the fallback when the first three are not.
                    if (radioButtonExcel.Checked)
                        importTariff.Excel();
                    else if (radioButtonAccess.Checked)
                        importTariff.Access();
                    else if (radioButtonXml.Checked)
                        importTariff.Xml();
                    else
                        importTariff.Txt();
                }
                else if (radioButtonNormalTariff.Checked)
                    new ImportTariffColor(sqlConn, pathFile, tariffName, 0).Import();
                else
                    new ImportTariffWeight(sqlConn, pathFile, tariffName, 0).Import();
            }
            else if (tabControlImport.SelectedTab == tabPageCustProv)
            {
                if (radioButtonCustomer.Checked)
                    new ImportCliProv(sqlConn, pathFile).ExcelCustomers();
                else
                    new ImportCliProv(sqlConn, pathFile).ExcelProviders();
            }
            else
            {
                // This branch runs for any tab other than the first two, which in this form can
                // only be tabPageMaterials.
                if (radioButtonPurchaseData.Checked)
                    new ImportMaterials(sqlConn, pathFile).ExcelPurProviders();
                else
                    new ImportMaterials(sqlConn, pathFile).ExcelStockLevels();
            }
        }
        #endregion

        #region Methods generated

        /// <summary>
        /// labelTitle and labelSubtitle are children of pictureBoxTop, so their positions are
        /// relative to the stretched banner and their transparent background shows the image.
        /// Material, Excel, Customer and PurchaseData start checked, which gives ButtonImportClick
        /// a defined branch on every page before the user picks anything.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxTop = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelSubtitle = new System.Windows.Forms.Label();
            this.labelServer = new System.Windows.Forms.Label();
            this.labelServerValue = new System.Windows.Forms.Label();
            this.labelDatabase = new System.Windows.Forms.Label();
            this.labelDatabaseValue = new System.Windows.Forms.Label();
            this.buttonChangeSdb = new System.Windows.Forms.Button();
            this.labelImportFor = new System.Windows.Forms.Label();
            this.tabControlImport = new System.Windows.Forms.TabControl();
            this.tabPageTariff = new System.Windows.Forms.TabPage();
            this.groupBoxTariff = new System.Windows.Forms.GroupBox();
            this.comboBoxTariff = new System.Windows.Forms.ComboBox();
            this.groupBoxTypeTariff = new System.Windows.Forms.GroupBox();
            this.radioButtonMaterial = new System.Windows.Forms.RadioButton();
            this.radioButtonNormalTariff = new System.Windows.Forms.RadioButton();
            this.radioButtonLargeTariff = new System.Windows.Forms.RadioButton();
            this.groupBoxTypeFile = new System.Windows.Forms.GroupBox();
            this.radioButtonExcel = new System.Windows.Forms.RadioButton();
            this.radioButtonAccess = new System.Windows.Forms.RadioButton();
            this.radioButtonXml = new System.Windows.Forms.RadioButton();
            this.radioButtonTxt = new System.Windows.Forms.RadioButton();
            this.tabPageCustProv = new System.Windows.Forms.TabPage();
            this.groupBoxCustProv = new System.Windows.Forms.GroupBox();
            this.radioButtonCustomer = new System.Windows.Forms.RadioButton();
            this.radioButtonProvider = new System.Windows.Forms.RadioButton();
            this.tabPageMaterials = new System.Windows.Forms.TabPage();
            this.groupBoxMaterials = new System.Windows.Forms.GroupBox();
            this.radioButtonPurchaseData = new System.Windows.Forms.RadioButton();
            this.radioButtonStockLevel = new System.Windows.Forms.RadioButton();
            this.labelFile = new System.Windows.Forms.Label();
            this.textBoxFile = new System.Windows.Forms.TextBox();
            this.buttonFile = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.tabControlImport.SuspendLayout();
            this.tabPageTariff.SuspendLayout();
            this.groupBoxTariff.SuspendLayout();
            this.groupBoxTypeTariff.SuspendLayout();
            this.groupBoxTypeFile.SuspendLayout();
            this.tabPageCustProv.SuspendLayout();
            this.groupBoxCustProv.SuspendLayout();
            this.tabPageMaterials.SuspendLayout();
            this.groupBoxMaterials.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxTop
            // 
            this.pictureBoxTop.Image = Resources.PrefDataImporter_top_700x80;
            this.pictureBoxTop.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxTop.Name = "pictureBoxTop";
            this.pictureBoxTop.Size = new System.Drawing.Size(560, 64);
            this.pictureBoxTop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxTop.TabStop = false;
            this.pictureBoxTop.Controls.Add(this.labelTitle);
            this.pictureBoxTop.Controls.Add(this.labelSubtitle);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(12, 9);
            this.labelTitle.Name = "labelTitle";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.AutoSize = true;
            this.labelSubtitle.BackColor = System.Drawing.Color.Transparent;
            this.labelSubtitle.Location = new System.Drawing.Point(14, 38);
            this.labelSubtitle.Name = "labelSubtitle";
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(12, 78);
            this.labelServer.Name = "labelServer";
            // 
            // labelServerValue
            // 
            this.labelServerValue.AutoSize = true;
            this.labelServerValue.Location = new System.Drawing.Point(110, 78);
            this.labelServerValue.Name = "labelServerValue";
            // 
            // labelDatabase
            // 
            this.labelDatabase.AutoSize = true;
            this.labelDatabase.Location = new System.Drawing.Point(12, 100);
            this.labelDatabase.Name = "labelDatabase";
            // 
            // labelDatabaseValue
            // 
            this.labelDatabaseValue.AutoSize = true;
            this.labelDatabaseValue.Location = new System.Drawing.Point(110, 100);
            this.labelDatabaseValue.Name = "labelDatabaseValue";
            // 
            // buttonChangeSdb
            // 
            this.buttonChangeSdb.Location = new System.Drawing.Point(300, 82);
            this.buttonChangeSdb.Name = "buttonChangeSdb";
            this.buttonChangeSdb.Size = new System.Drawing.Size(245, 30);
            this.buttonChangeSdb.TabIndex = 0;
            this.buttonChangeSdb.Click += new System.EventHandler(this.ButtonChangeSdbClick);
            // 
            // labelImportFor
            // 
            this.labelImportFor.AutoSize = true;
            this.labelImportFor.Location = new System.Drawing.Point(12, 128);
            this.labelImportFor.Name = "labelImportFor";
            // 
            // tabControlImport
            // 
            this.tabControlImport.Controls.Add(this.tabPageTariff);
            this.tabControlImport.Controls.Add(this.tabPageCustProv);
            this.tabControlImport.Controls.Add(this.tabPageMaterials);
            this.tabControlImport.Location = new System.Drawing.Point(12, 146);
            this.tabControlImport.Name = "tabControlImport";
            this.tabControlImport.SelectedIndex = 0;
            this.tabControlImport.Size = new System.Drawing.Size(533, 190);
            this.tabControlImport.TabIndex = 1;
            // 
            // tabPageTariff
            // 
            this.tabPageTariff.Controls.Add(this.groupBoxTariff);
            this.tabPageTariff.Controls.Add(this.groupBoxTypeTariff);
            this.tabPageTariff.Controls.Add(this.groupBoxTypeFile);
            this.tabPageTariff.Name = "tabPageTariff";
            this.tabPageTariff.Padding = new System.Windows.Forms.Padding(3);
            // 
            // groupBoxTariff
            // 
            this.groupBoxTariff.Controls.Add(this.comboBoxTariff);
            this.groupBoxTariff.Location = new System.Drawing.Point(6, 6);
            this.groupBoxTariff.Name = "groupBoxTariff";
            this.groupBoxTariff.Size = new System.Drawing.Size(512, 50);
            // 
            // comboBoxTariff
            // 
            this.comboBoxTariff.Location = new System.Drawing.Point(10, 19);
            this.comboBoxTariff.Name = "comboBoxTariff";
            this.comboBoxTariff.Size = new System.Drawing.Size(490, 21);
            // 
            // groupBoxTypeTariff
            // 
            this.groupBoxTypeTariff.Controls.Add(this.radioButtonMaterial);
            this.groupBoxTypeTariff.Controls.Add(this.radioButtonNormalTariff);
            this.groupBoxTypeTariff.Controls.Add(this.radioButtonLargeTariff);
            this.groupBoxTypeTariff.Location = new System.Drawing.Point(6, 62);
            this.groupBoxTypeTariff.Name = "groupBoxTypeTariff";
            this.groupBoxTypeTariff.Size = new System.Drawing.Size(250, 95);
            // 
            // radioButtonMaterial
            // 
            this.radioButtonMaterial.AutoSize = true;
            this.radioButtonMaterial.Checked = true;
            this.radioButtonMaterial.Location = new System.Drawing.Point(10, 20);
            this.radioButtonMaterial.Name = "radioButtonMaterial";
            // 
            // radioButtonNormalTariff
            // 
            this.radioButtonNormalTariff.AutoSize = true;
            this.radioButtonNormalTariff.Location = new System.Drawing.Point(10, 43);
            this.radioButtonNormalTariff.Name = "radioButtonNormalTariff";
            // 
            // radioButtonLargeTariff
            // 
            this.radioButtonLargeTariff.AutoSize = true;
            this.radioButtonLargeTariff.Location = new System.Drawing.Point(10, 66);
            this.radioButtonLargeTariff.Name = "radioButtonLargeTariff";
            // 
            // groupBoxTypeFile
            // 
            this.groupBoxTypeFile.Controls.Add(this.radioButtonExcel);
            this.groupBoxTypeFile.Controls.Add(this.radioButtonAccess);
            this.groupBoxTypeFile.Controls.Add(this.radioButtonXml);
            this.groupBoxTypeFile.Controls.Add(this.radioButtonTxt);
            this.groupBoxTypeFile.Location = new System.Drawing.Point(268, 62);
            this.groupBoxTypeFile.Name = "groupBoxTypeFile";
            this.groupBoxTypeFile.Size = new System.Drawing.Size(250, 95);
            // 
            // radioButtonExcel
            // 
            this.radioButtonExcel.AutoSize = true;
            this.radioButtonExcel.Checked = true;
            this.radioButtonExcel.Location = new System.Drawing.Point(10, 20);
            this.radioButtonExcel.Name = "radioButtonExcel";
            this.radioButtonExcel.Text = "Excel";
            // 
            // radioButtonAccess
            // 
            this.radioButtonAccess.AutoSize = true;
            this.radioButtonAccess.Location = new System.Drawing.Point(10, 43);
            this.radioButtonAccess.Name = "radioButtonAccess";
            this.radioButtonAccess.Text = "Access";
            // 
            // radioButtonXml
            // 
            this.radioButtonXml.AutoSize = true;
            this.radioButtonXml.Location = new System.Drawing.Point(125, 20);
            this.radioButtonXml.Name = "radioButtonXml";
            this.radioButtonXml.Text = "XML";
            // 
            // radioButtonTxt
            // 
            this.radioButtonTxt.AutoSize = true;
            this.radioButtonTxt.Location = new System.Drawing.Point(125, 43);
            this.radioButtonTxt.Name = "radioButtonTxt";
            this.radioButtonTxt.Text = "TXT";
            // 
            // tabPageCustProv
            // 
            this.tabPageCustProv.Controls.Add(this.groupBoxCustProv);
            this.tabPageCustProv.Name = "tabPageCustProv";
            this.tabPageCustProv.Padding = new System.Windows.Forms.Padding(3);
            // 
            // groupBoxCustProv
            // 
            this.groupBoxCustProv.Controls.Add(this.radioButtonCustomer);
            this.groupBoxCustProv.Controls.Add(this.radioButtonProvider);
            this.groupBoxCustProv.Location = new System.Drawing.Point(6, 6);
            this.groupBoxCustProv.Name = "groupBoxCustProv";
            this.groupBoxCustProv.Size = new System.Drawing.Size(512, 75);
            // 
            // radioButtonCustomer
            // 
            this.radioButtonCustomer.AutoSize = true;
            this.radioButtonCustomer.Checked = true;
            this.radioButtonCustomer.Location = new System.Drawing.Point(10, 20);
            this.radioButtonCustomer.Name = "radioButtonCustomer";
            // 
            // radioButtonProvider
            // 
            this.radioButtonProvider.AutoSize = true;
            this.radioButtonProvider.Location = new System.Drawing.Point(10, 43);
            this.radioButtonProvider.Name = "radioButtonProvider";
            // 
            // tabPageMaterials
            // 
            this.tabPageMaterials.Controls.Add(this.groupBoxMaterials);
            this.tabPageMaterials.Name = "tabPageMaterials";
            this.tabPageMaterials.Padding = new System.Windows.Forms.Padding(3);
            // 
            // groupBoxMaterials
            // 
            this.groupBoxMaterials.Controls.Add(this.radioButtonPurchaseData);
            this.groupBoxMaterials.Controls.Add(this.radioButtonStockLevel);
            this.groupBoxMaterials.Location = new System.Drawing.Point(6, 6);
            this.groupBoxMaterials.Name = "groupBoxMaterials";
            this.groupBoxMaterials.Size = new System.Drawing.Size(512, 75);
            // 
            // radioButtonPurchaseData
            // 
            this.radioButtonPurchaseData.AutoSize = true;
            this.radioButtonPurchaseData.Checked = true;
            this.radioButtonPurchaseData.Location = new System.Drawing.Point(10, 20);
            this.radioButtonPurchaseData.Name = "radioButtonPurchaseData";
            // 
            // radioButtonStockLevel
            // 
            this.radioButtonStockLevel.AutoSize = true;
            this.radioButtonStockLevel.Location = new System.Drawing.Point(10, 43);
            this.radioButtonStockLevel.Name = "radioButtonStockLevel";
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new System.Drawing.Point(12, 350);
            this.labelFile.Name = "labelFile";
            // 
            // textBoxFile
            // 
            this.textBoxFile.Location = new System.Drawing.Point(120, 347);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new System.Drawing.Size(385, 20);
            this.textBoxFile.TabIndex = 2;
            // 
            // buttonFile
            // 
            this.buttonFile.Location = new System.Drawing.Point(511, 345);
            this.buttonFile.Name = "buttonFile";
            this.buttonFile.Size = new System.Drawing.Size(34, 23);
            this.buttonFile.TabIndex = 3;
            this.buttonFile.Text = "...";
            this.buttonFile.Click += new System.EventHandler(this.ButtonFileClick);
            // 
            // buttonImport
            // 
            this.buttonImport.Location = new System.Drawing.Point(445, 380);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(100, 28);
            this.buttonImport.TabIndex = 4;
            this.buttonImport.Click += new System.EventHandler(this.ButtonImportClick);
            // 
            // FormPDI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 420);
            this.Controls.Add(this.pictureBoxTop);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.labelServerValue);
            this.Controls.Add(this.labelDatabase);
            this.Controls.Add(this.labelDatabaseValue);
            this.Controls.Add(this.buttonChangeSdb);
            this.Controls.Add(this.labelImportFor);
            this.Controls.Add(this.tabControlImport);
            this.Controls.Add(this.labelFile);
            this.Controls.Add(this.textBoxFile);
            this.Controls.Add(this.buttonFile);
            this.Controls.Add(this.buttonImport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormPDI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.tabControlImport.ResumeLayout(false);
            this.tabPageTariff.ResumeLayout(false);
            this.groupBoxTariff.ResumeLayout(false);
            this.groupBoxTypeTariff.ResumeLayout(false);
            this.groupBoxTypeTariff.PerformLayout();
            this.groupBoxTypeFile.ResumeLayout(false);
            this.groupBoxTypeFile.PerformLayout();
            this.tabPageCustProv.ResumeLayout(false);
            this.groupBoxCustProv.ResumeLayout(false);
            this.groupBoxCustProv.PerformLayout();
            this.tabPageMaterials.ResumeLayout(false);
            this.groupBoxMaterials.ResumeLayout(false);
            this.groupBoxMaterials.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
