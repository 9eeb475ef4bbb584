namespace SystemClass
{
    /// <summary>
    /// The settings of the signed-in user and the company (General.objSystemDef), set by the
    /// program's start.
    /// </summary>
    public class SystemDef
    {
        /// <summary>Id of the signed-in user.</summary>
        public long UserID { get; set; }

        /// <summary>Id of the user's default location.</summary>
        public long UserDefLocationID { get; set; }

        /// <summary>The user's location filter (the locations the user may see).</summary>
        public string UserLocationID { get; set; } = "";

        public bool IsAdmin { get; set; }

        public bool IsPurchaseManager { get; set; }

        /// <summary>Display format of dates.</summary>
        public string DateFormat { get; set; } = "dd/MM/yyyy";

        /// <summary>Print on a dot-matrix printer.</summary>
        public bool DotMatrixPrinter { get; set; }

        /// <summary>Print on a thermal printer.</summary>
        public bool ThermalPrinter { get; set; }

        /// <summary>Company contact, used in mail texts.</summary>
        public string Contact2 { get; set; } = "";

        /// <summary>Company address, used in mail texts.</summary>
        public string CompanyAdd { get; set; } = "";

        /// <summary>Company name, used in mail texts.</summary>
        public string CompanyName { get; set; } = "";

        /// <summary>Series restriction passed on to the series list.</summary>
        public string RestrictedSeries { get; set; } = "";

        /// <summary>Default document series; "" when none.</summary>
        public string DefaultSeries { get; set; } = "";

        /// <summary>Size pictures are stored in.</summary>
        public int ImageWidth { get; set; } = 200;

        public int ImageHeight { get; set; } = 200;
    }
}
