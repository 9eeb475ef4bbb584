using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace SwilControls
{
    /// <summary>A labelled check box on the ribbon.</summary>
    public class SwilCheckBoxHost : SwilLabelHost
    {
        public SwilCheckBoxHost(string name, string label, int labelWidth, bool visible) : base(new CheckBox(), name, label, labelWidth, 20, visible)
        {
        }

        public bool Checked
        {
            get { return ((CheckBox)Input).Checked; }
            set { ((CheckBox)Input).Checked = value; }
        }
    }

    /// <summary>
    /// A labelled radio button on the ribbon. The radio buttons of one ribbon group are one
    /// choice: checking one unchecks the others.
    /// </summary>
    public class SwilRadioButtonHost : SwilLabelHost
    {
        public SwilRadioButtonHost(string name, string label, int labelWidth, bool visible) : base(new RadioButton(), name, label, labelWidth, 20, visible)
        {
            ((RadioButton)Input).CheckedChanged += new EventHandler(Radio_CheckedChanged);
        }

        public bool Checked
        {
            get { return ((RadioButton)Input).Checked; }
            set { ((RadioButton)Input).Checked = value; }
        }

        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            if (!Checked || Control.Parent == null)
            {
                return;
            }
            foreach (Control item in Control.Parent.Controls)
            {
                foreach (Control each in item.Controls)
                {
                    if (each is RadioButton && each != Input)
                    {
                        ((RadioButton)each).Checked = false;
                    }
                }
            }
        }
    }

    /// <summary>A labelled text box on the ribbon.</summary>
    public class SwilRibbonTextBox : SwilLabelHost
    {
        public SwilRibbonTextBox(string name, string label, int labelWidth, int width, bool visible) : base(new TextBox(), name, label, labelWidth, width, visible)
        {
        }

        public string Text
        {
            get { return Input.Text; }
            set { Input.Text = value; }
        }
    }

    /// <summary>A labelled text box for a decimal number.</summary>
    public class SwilRibbonTextBoxNumeric : SwilRibbonTextBox
    {
        public SwilRibbonTextBoxNumeric(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible)
        {
        }

        /// <summary>The decimal value of the text; 0 when it is empty or not a number.</summary>
        public object GetText
        {
            get
            {
                decimal value;
                return decimal.TryParse(Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0m;
            }
        }
    }

    /// <summary>A labelled text box for a whole number (int).</summary>
    public class SwilRibbonTextBoxInt : SwilRibbonTextBox
    {
        public SwilRibbonTextBoxInt(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible)
        {
        }

        /// <summary>The int value of the text; 0 when it is empty, not a whole number or out of range.</summary>
        public object GetText
        {
            get
            {
                int value;
                return int.TryParse(Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0;
            }
        }
    }

    /// <summary>A labelled text box for a whole number (long).</summary>
    public class SwilRibbonTextBoxLongInt : SwilRibbonTextBox
    {
        public SwilRibbonTextBoxLongInt(string name, string label, int labelWidth, int width, bool visible) : base(name, label, labelWidth, width, visible)
        {
        }

        /// <summary>The long value of the text; 0 when it is empty, not a whole number or out of range.</summary>
        public object GetText
        {
            get
            {
                long value;
                return long.TryParse(Text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : 0L;
            }
        }
    }

    /// <summary>A labelled date picker on the ribbon, showing dates in the user's date format.</summary>
    public class SwilRibbonDatePicker : SwilLabelHost
    {
        public SwilRibbonDatePicker(string name, string label, int labelWidth, int width)
            : base(new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = SystemClass.General.objSystemDef.DateFormat }, name, label, labelWidth, width, true)
        {
        }

        public DateTime Value
        {
            get { return ((DateTimePicker)Input).Value; }
            set { ((DateTimePicker)Input).Value = value; }
        }
    }

    /// <summary>A time picker on the ribbon.</summary>
    public class SwilRibbonTimePicker : SwilLabelHost
    {
        public SwilRibbonTimePicker() : base(new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true }, "", "", 0, 80, true)
        {
        }

        /// <summary>The time picked, to the second (its text is "HH:mm:ss").</summary>
        public TimeSpan Value
        {
            get
            {
                DateTime time = ((DateTimePicker)Input).Value;
                return new TimeSpan(time.Hour, time.Minute, time.Second);
            }
        }
    }

    /// <summary>
    /// A labelled drop-down list on the ribbon; SelectedValue is the value of the chosen entry.
    /// </summary>
    public class SwilComboBoxHost : SwilLabelHost
    {
        public SwilComboBoxHost(string name, string label, int labelWidth, int width, bool visible)
            : this(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, name, label, labelWidth, width, visible)
        {
        }

        /// <summary>A host of another combo box (e.g. an auto-complete picker).</summary>
        protected SwilComboBoxHost(ComboBox combo, string name, string label, int labelWidth, int width, bool visible) : base(combo, name, label, labelWidth, width, visible)
        {
            // With its own binding context the list fills before the ribbon is on a form.
            combo.BindingContext = new BindingContext();
        }

        protected ComboBox Combo
        {
            get { return (ComboBox)Input; }
        }

        /// <summary>The value of the chosen entry; null when none is chosen.</summary>
        public object SelectedValue
        {
            get { return Combo.SelectedValue; }
        }

        /// <summary>
        /// Lists the rows of the table, showing textColumn; the value of an entry is its
        /// valueColumn. The first entry is chosen.
        /// </summary>
        public void SetData(DataTable table, string valueColumn, string textColumn)
        {
            Combo.DataSource = null;
            Combo.DisplayMember = textColumn;
            Combo.ValueMember = valueColumn;
            Combo.DataSource = table;
        }
    }
}
