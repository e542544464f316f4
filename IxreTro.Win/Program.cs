using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Xpo.DB;
using IxreTro.Module;

namespace IxreTro.Win {
    static class Program {
        /// <summary>
        /// Reads the settings (App.config's ClientName), creates the folders the program writes into
        /// and starts the application on the client's SQLite database.
        /// </summary>
        [STAThread]
        static void Main() {
            SharedUtil.InitSettings();
            foreach (var folder in new[] { SharedUtil.ImagesFolder, SharedUtil.ReportRepxFolder, SharedUtil.AssetsFolder, SharedUtil.TempFolder })
                Directory.CreateDirectory(folder);
            // the camera stores 800x600 pictures
            ImageIO.StoredPictureHeight = 600;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var winApplication = new IxreTroWindowsFormsApplication();
            winApplication.ConnectionString = SQLiteConnectionProvider.GetConnectionString(SharedUtil.DataSourceName);
            winApplication.Setup();
            winApplication.Start();
        }
    }
}
