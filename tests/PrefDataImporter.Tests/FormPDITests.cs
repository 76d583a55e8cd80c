using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PrefDataImporter.Tests
{
    public class FormPDITests
    {
        /// <summary>
        /// A wrong name gives a null FieldInfo, so the call throws instead of returning a default.
        /// </summary>
        private static T Field<T>(FormPDI form, string name)
        {
            return (T)typeof(FormPDI).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Every control below parent, each one followed by its own descendants.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void MainWindowShowsItsTextsAndTheFileButtonFiltersByFileType()
        {
            using (var form = new FormPDI())
            {
                form.Show();
                // Controls allowed to have empty text: the value labels, file box, picture and tab
                // control.
                var blank = new[] { "labelServerValue", "labelDatabaseValue", "textBoxFile", "pictureBoxTop", "tabControlImport" };
                Assert.Equal("PrefDataImporter", form.Text);
                Assert.Empty(All(form).Where(c => !blank.Contains(c.Name) && string.IsNullOrEmpty(c.Text)).Select(c => c.Name));
                Assert.Contains(All(form), c => c.Text == "Cambiar de servidor de SQL Server y BD");

                Field<RadioButton>(form, "radioButtonAccess").Checked = true;
                var filters = new List<string>();
                // The file dialog is modal, so a timer collects the items of its combo boxes,
                // where the file-type filters show, and closes it.
                using (var timer = new Timer { Interval = 50 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        // Any open form other than the main window is taken as the dialog.
                        foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                        {
                            filters.AddRange(All(dialog).OfType<ComboBox>().SelectMany(c => c.Items.Cast<object>()).Select(i => i.ToString()));
                            dialog.Close();
                        }
                    };
                    timer.Start();
                    Field<Button>(form, "buttonFile").PerformClick();
                }
                Assert.Contains("Access Files", filters);
                Assert.DoesNotContain("Excel Files", filters);
            }
        }

        [Fact]
        public void ImportButtonRunsTheImporterThatThePageNames()
        {
            using (var server = new StandInServer())
            using (var form = new FormPDI())
            {
                form.Show();
                var connection = Field<Connection>(form, "connection");
                connection.SQLServerConnectionString = server.ConnectionString;
                var import = Field<Button>(form, "buttonImport");
                var path = Path.GetTempFileName();
                // The price uses a decimal comma; the check below expects 0.75.
                File.WriteAllText(path, "<Tarifa><Material referencia=\"JUNTA01\" precio=\"0,75\"/></Tarifa>");
                Field<TextBox>(form, "textBoxFile").Text = path;

                // With no tariff selected, the click stops at this single message.
                Assert.Equal(new[] { "Tarifa.\n\nNo ha seleccionado ninguna Tarifa." }, Dialogs.Run(import.PerformClick));

                var tariffs = Field<ComboBox>(form, "comboBoxTariff");
                connection.AddRecordsCombobox(tariffs);
                tariffs.SelectedIndex = 0;
                Field<RadioButton>(form, "radioButtonXml").Checked = true;
                Assert.Equal("Se han importado las Tarifas de forma correcta.", Dialogs.Run(import.PerformClick).Last());
                Assert.Equal(0.75, server.Query("SELECT Value FROM TariffsContent WHERE Reference = 'JUNTA01'")[0][0]);

                // The selected tab decides which importer runs; index 2 holds the stock-level
                // option.
                Field<TabControl>(form, "tabControlImport").SelectedIndex = 2;
                Field<RadioButton>(form, "radioButtonStockLevel").Checked = true;
                Field<TextBox>(form, "textBoxFile").Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Importacion.xlsx");
                Assert.Equal("Se han importado los Rangos de Stock de forma correcta.", Dialogs.Run(import.PerformClick).Last());
                Assert.Equal(2, server.Query("SELECT COUNT(*) FROM NivelesStock")[0][0]);
            }
        }
    }
}
