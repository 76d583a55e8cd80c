/*
 * Implements a modal dialog where the user picks a SQL Server, a database and either integrated
 * security or a user and password. The controls themselves hold the state. The SqlConnectionString
 * property builds a connection string from them and, when set, spreads one back over them. On OK,
 * the input is checked field by field, then tried against the server. When the dialog was opened
 * from a registry key, the result is saved back to that key through DataProvider.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

namespace Preference.PrefDataSourceNet
{
   /// <summary>
   /// Interaction logic for DataSourceDialog.xaml
   /// </summary>
   public partial class DataSourceDialog : Window
   {
      #region Constructors

      public DataSourceDialog()
      {
         InitializeComponent();
      }

      public DataSourceDialog(string strConnectionString)
      {
         InitializeComponent();
         SqlConnectionString = strConnectionString;
      }

      /// <summary>
      /// Remembering the key is what makes OnOkClick persist the result; if the key holds no
      /// server, the controls stay blank.
      /// </summary>
      public DataSourceDialog(RegistryKey registryKey)
      {
         InitializeComponent();
         RegistryKey = registryKey;
         SqlConnectionString = DataProvider.GetConnectionString(registryKey);
      }

      #endregion

      #region Properties

      public string DataBase
      {
         get { return this.sqlDatabase.Text; }
         set { this.sqlDatabase.Text = value; }
      }

      public string Password
      {
         get { return this.password.Password; }
         set { this.password.Password = value; }
      }

      private RegistryKey RegistryKey { get; set; }

      public string Server
      {
         get { return this.sqlServer.Text; }
         set { this.sqlServer.Text = value; }
      }

      /// <summary>
      /// Each read builds a fresh string from the current control values, so it always reflects the
      /// latest edits.
      /// </summary>
      public string SqlConnectionString
      {
         get { return GetConnectionString(); }
         set { SetConnectionString(value); }
      }

      public bool TrustedConnection
      {
         get { return (bool)this.trustedConnection.IsChecked; }
         set { this.trustedConnection.IsChecked = value; }
      }

      public string UserID
      {
         get { return this.userID.Text; }
         set { this.userID.Text = value; }
      }

      #endregion

      #region Event Handlers

      private void OnTrustedConnectionChecked(object sender, RoutedEventArgs e)
      {
         this.userID.IsEnabled = false;
         this.password.IsEnabled = false;
      }

      private void OnTrustedConnectionUnChecked(object sender, RoutedEventArgs e)
      {
         this.userID.IsEnabled = true;
         this.password.IsEnabled = true;
      }

      /// <summary>
      /// Handles the validation and setting of the connectionstring
      /// </summary>
      private void OnOkClick(object sender, RoutedEventArgs e)
      {
         // ValidateConnection guarantees a server and database, so a failed connection reaches the
         // catch block as an exception thrown by TryConnection.
         if (!ValidateConnection())
            return;

         // Disable the OK Button here
         this.ok.IsEnabled = false;

         // Display a hourglass for cursor
         this.Cursor = Cursors.Wait;

         try
         {
            DataProvider.TryConnection(SqlConnectionString);

            // Restore the wait cursor
            this.Cursor = null;

            // Close the dialog
            this.DialogResult = true;

            // Persist values into registry
            if (RegistryKey != null)
               DataProvider.SetConnectionString(RegistryKey, SqlConnectionString);

            // Close dialog
            Close();
         }
         catch (Exception ex)
         {
            // Restore the wait cursor
            this.Cursor = null;

            // Notify the user of failed access
            MessageBox.Show(ex.Message,
               "Error", MessageBoxButton.OK, MessageBoxImage.Error);

            // Enable the OK Button again
            this.ok.IsEnabled = true;
         }
      }

      private void OnSourceInitialized(object sender, EventArgs e)
      {
         // Create event handler here so XAML doesn't bind the handler with a brick
         this.trustedConnection.Checked += OnTrustedConnectionChecked;

         IconHelper.RemoveIcon(this);
      }

      /// <summary>
      /// Check the current ConnectionString within DropDownOpened
      /// allow for user to change options after this dialog is opened
      /// </summary>
      private void OnSqlDatabaseDropDownOpened(object sender, EventArgs e)
      {
         // The list is rebuilt from the current field values on every opening, so changing the
         // server or credentials after the dialog opened is picked up.
         this.Cursor = Cursors.Wait;

         // The old list is dropped first, so a failed lookup, whose exception is swallowed below,
         // leaves an empty list rather than stale names.
         this.sqlDatabase.ItemsSource = null;

         try
         {
            this.sqlDatabase.ItemsSource = DataProvider.GetDatabases(SqlConnectionString);
         }
         catch
         {
         }
         finally
         {
            this.Cursor = null;
         }
      }

      private void OnSqlServerDropDownOpened(object sender, EventArgs e)
      {
         this.Cursor = Cursors.Wait;
         this.sqlServer.ItemsSource = null;
         // GetServers reports its own errors and returns null when none are found, which simply
         // leaves the list empty.
         this.sqlServer.ItemsSource = DataProvider.GetServers();
         this.Cursor = null;
      }

      #endregion

      #region Helpers

      private string GetConnectionString()
      {
         SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
         builder.DataSource = this.Server;
         builder.InitialCatalog = this.DataBase;
         builder.IntegratedSecurity = this.TrustedConnection;

         // With integrated security the user and password are left out of the string, even if the
         // fields still hold text.
         if (!this.TrustedConnection)
         {
            builder.UserID = this.UserID;
            builder.Password = this.Password;
         }

         return builder.ConnectionString;
      }

      private void SetConnectionString(string strConnectionString)
      {
         // A null or empty string leaves all controls unchanged.
         if (string.IsNullOrEmpty(strConnectionString))
            return;

         SqlConnectionStringBuilder builder =
            new SqlConnectionStringBuilder(strConnectionString);

         this.Server = builder.DataSource;
         this.DataBase = builder.InitialCatalog;
         // Set before the credential check, so with integrated security the stored user and
         // password are not loaded into the disabled fields.
         this.TrustedConnection = builder.IntegratedSecurity;

         if (!TrustedConnection)
         {
            this.UserID = builder.UserID;
            this.Password = builder.Password;
         }
      }

      /// <summary>
      /// Server and database are required in both modes; user and password are required only
      /// without integrated security. Only the first missing field is reported, checked in that
      /// order.
      /// </summary>
      private bool ValidateConnection()
      {
         if (TrustedConnection)
         {
            if (string.IsNullOrEmpty(Server))
            {
               MessageBox.Show("Select a Server", "Error",
                  MessageBoxButton.OK, MessageBoxImage.Error);
               return false;
            }

            if (string.IsNullOrEmpty(DataBase))
            {
               MessageBox.Show("Select a Database", "Error",
                  MessageBoxButton.OK, MessageBoxImage.Error);
               return false;
            }
         }
         else
         {
            if (string.IsNullOrEmpty(Server))
            {
               MessageBox.Show("Select a Server", "Error",
                  MessageBoxButton.OK, MessageBoxImage.Error);
               return false;
            }

            if (string.IsNullOrEmpty(DataBase))
            {
               MessageBox.Show("Select a Database", "Error",
                  MessageBoxButton.OK, MessageBoxImage.Error);
               return false;
            }

            if (string.IsNullOrEmpty(UserID))
            {
               MessageBox.Show("Enter the User", "Error",
                  MessageBoxButton.OK, MessageBoxImage.Error);
               return false;
            }

            if (string.IsNullOrEmpty(Password))
            {
               MessageBox.Show("Enter the Password", "Error",
                  MessageBoxButton.OK, MessageBoxImage.Error);
               return false;
            }
         }

         return true;
      }
      #endregion
   }
}
