/*
 * Lets COM clients, through the registered ProgId, open a modal query form for a given form
 * identifier.
 */
using System;
using System.Runtime.InteropServices;
using Trekker07.Utilities;

namespace DynamicForms
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]

    [ComSourceInterfaces(typeof(IDynamicReport)), System.Runtime.InteropServices.Guid("4B72FC46-C543-4101-80DD-7777848d1357")]
    [ProgId("DynamicForms.DisplayReport")]
    public class DynamicReport : IDynamicReport, IDisposable
    {
        /// <summary>
        /// COM activation by ProgId needs a public parameterless constructor.
        /// </summary>
        public DynamicReport()
        {

        }
        /// <summary>
        /// Returns only after the user closes the form, because ShowDialog is modal.
        /// </summary>
        public void ShowReport(object FormID)
        {
            frmQuery fQuery = new frmQuery(FormID);
            fQuery.ShowDialog();
        }

        public void Dispose()
        {
            
        }
    }
}
