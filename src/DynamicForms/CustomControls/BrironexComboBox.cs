/*
 * Extends a WPF combo box so that its list is filled through a data-service object, objwsBase,
 * which is created only when first needed. Opening the drop-down calls SetDropDown. Each load
 * method first calls SetWS when objwsBase is null, then hands off to the base class. Subclasses
 * supply the service by overriding SetWS and can change the query by overriding SetData.
 */
using wsTrekkerWinServices;
using BrironexControlsWPF;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace DynamicForms.CustomControls
{
    public class BrironexComboBox : BrironexControlsWPF.BrironexComboBox
    {
        public BrironexComboBox()
        {
            base.IsDropDownOpenChanged += BrironexComboBox_IsDropDownOpenChanged;
        }

        internal wsMaster objwsBase;
        public int RecordCount;
        /// <summary>
        /// The default record limit for prefix searches is read from a system setting when the
        /// control is constructed.
        /// </summary>
        public int Count = SystemClass.General.objSystemDef.ProductCount;
        public string FormInfo = "";
        public object FormTag = 0;


        private void BrironexComboBox_ValueChange(object sender, EventArgs e)
        {
            // A selected value of -1 opens the master form instead of standing for a record.
            if(GeneralClass.BrironexConvert.ToInt64(base.SelectedValue) == -1)
            {
                OpenMasterForm();
            }
        }

        private void BrironexComboBox_IsDropDownOpenChanged(object sender, C1.WPF.PropertyChangedEventArgs<bool> e)
        {
            if(((C1.WPF.C1ComboBox)sender).IsDropDownOpen)
            {
                SetDropDown();
            }
        }

        public override void OpenMasterForm()
        {
            base.OpenMasterForm();
        }

        public override void SetDropDown()
        {
            if (objwsBase == null)
            {
                SetWS();
            }
            base.SetDropDown();
            base.SetPrefixText(DBNull.Value, true);
        }

        public override void SetDropDown(string Prefix, int RecordCount)
        {

            if (objwsBase == null)
            {
                SetWS();
            }
            // The base SetWS does nothing, so objwsBase can still be null here; then nothing is
            // loaded.
            if (objwsBase != null)
            {
                base.SetDropDown(Prefix, RecordCount);
                SetData(Prefix, RecordCount);
                base.GetddList();
            }
        }

        public override void SetDropDownByID(long PKID)
        {
            if (objwsBase == null)
            {
                SetWS();
            }

            if (objwsBase != null)
            {
                base.SetDropDownByID(PKID);
                objwsBase.wsGetData(PKID);
                base.GetddList();
            }
        }

        public override void SetDropDown(string Prefix)
        {
            if(objwsBase == null)
            {
                SetWS();
            }
            // Uses the system-wide Count as the record limit.
            SetDropDown(Prefix, Count);
        }

        public virtual void SetWS()
        {

        }

        public virtual void SetData(string Prefix, int RecordCount)
        {
            // Passes the prefix and limit straight to the service, so objwsBase must already be
            // set.
            objwsBase.wsGetData(Prefix, RecordCount);
        }
    }
}
