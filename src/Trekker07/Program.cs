using System;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Trekker07
{
    static class Program
    {
        /// <summary>
        /// The program's start: sets the session values of SystemClass.General from the program's
        /// settings (the appSettings of Trekker07.exe.config; the sign-in service is not part of the
        /// program, so the signed-in user comes from there too), then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SystemClass.General.gblstrExecutableDir = Application.StartupPath;
            SystemClass.General.gblstrRGProductName = ConfigurationManager.AppSettings["ProductName"];
            // Each setting of the user and the company is the appSetting named after it.
            foreach (PropertyInfo property in typeof(SystemClass.SystemDef).GetProperties())
            {
                string value = ConfigurationManager.AppSettings[property.Name];
                if (value != null)
                {
                    property.SetValue(SystemClass.General.objSystemDef, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }

            SystemClass.General.gblMainForm = new frmMain();
            Application.Run(SystemClass.General.gblMainForm);
        }
    }
}
