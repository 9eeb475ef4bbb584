using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1Ribbon;

namespace Trekker07.Custom_Controls
{
    /// <summary>
    /// A ribbon group of toggle buttons, one per grouping field (the item's Name is the field).
    /// ToggleButtonList holds the fields toggled on, in the order they were toggled on: the first
    /// is the outermost grouping.
    /// </summary>
    public class rgbToggleButtonGroup : RibbonGroup
    {
        private readonly List<string> toggledOn = new List<string>();

        protected rgbToggleButtonGroup(string name, string text, params string[] fields)
        {
            Name = name;
            Text = text;
            foreach (string field in fields)
            {
                CheckBox toggle = new CheckBox { Appearance = Appearance.Button, Text = field, AutoSize = true };
                toggle.CheckedChanged += new EventHandler(Toggle_CheckedChanged);
                Items.Add(new RibbonControlHost(toggle) { Name = field });
            }
        }

        /// <summary>The fields toggled on (strings), in the order they were toggled on.</summary>
        public ICollection ToggleButtonList
        {
            get { return toggledOn.ToArray(); }
        }

        private void Toggle_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox toggle = (CheckBox)sender;
            toggledOn.Remove(toggle.Text);
            if (toggle.Checked)
            {
                toggledOn.Add(toggle.Text);
            }
        }
    }

    /// <summary>Grouping by the product's category, marketing group, brand or the product.</summary>
    public class rgbProduct : rgbToggleButtonGroup
    {
        public rgbProduct() : base("rgbProduct", "Product", "Category", "Marketing", "Brand", "Product")
        {
        }
    }

    /// <summary>Grouping by the party's region or area.</summary>
    public class rgbArea : rgbToggleButtonGroup
    {
        public rgbArea() : base("rgbArea", "Area", "Region", "Area")
        {
        }
    }

    /// <summary>Grouping by the party's station or locality.</summary>
    public class rgbStation : rgbToggleButtonGroup
    {
        public rgbStation() : base("rgbStation", "Station", "Station", "Locality")
        {
        }
    }
}
