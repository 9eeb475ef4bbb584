using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SystemClass
{
    /// <summary>
    /// The program's session values (signed-in user, main window, folders, recent documents) and
    /// general helpers. The program's start sets the values.
    /// </summary>
    public class General
    {
        /// <summary>
        /// How a form is used; passed on to the validation of a transaction.
        /// </summary>
        public enum FormMode
        {
            A
        }

        /// <summary>
        /// Describes one column of a report grid.
        /// </summary>
        public class ColumnStr
        {
            public string ColumnName { get; set; } = "";

            public string Caption { get; set; } = "";

            /// <summary>CLR type name of the column, such as "System.Decimal".</summary>
            public string DataType { get; set; } = "";

            /// <summary>The grid shows a total of the column in its footer.</summary>
            public bool ShowGrandTotal { get; set; }
        }

        /// <summary>Settings of the signed-in user and the company.</summary>
        public static SystemDef objSystemDef { get; set; } = new SystemDef();

        /// <summary>The program's main window.</summary>
        public static System.Windows.Forms.Form gblMainForm { get; set; }

        /// <summary>The install folder, without a trailing separator.</summary>
        public static string gblstrExecutableDir { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        /// <summary>The product name, used as the caption of messages.</summary>
        public static string gblstrRGProductName { get; set; } = "Trekker07";

        /// <summary>
        /// Recently used documents. Table "LastSeries": the series last used (FKSeriesID) per form
        /// tag (TagName, the key).
        /// </summary>
        public static DataSet gbldsRecentDocument { get; set; } = NewRecentDocument();

        private static readonly byte[] CipherKey;
        private static readonly byte[] CipherIV;

        static General()
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes("Trekker07 data text", Encoding.UTF8.GetBytes("Trekker07.Salt"), 1000))
            {
                CipherKey = derive.GetBytes(32);
                CipherIV = derive.GetBytes(16);
            }
        }

        private static DataSet NewRecentDocument()
        {
            DataSet ds = new DataSet("RecentDocument");
            DataTable dt = ds.Tables.Add("LastSeries");
            dt.PrimaryKey = new DataColumn[] { dt.Columns.Add("TagName", typeof(string)) };
            dt.Columns.Add("FKSeriesID", typeof(long));
            return ds;
        }

        /// <summary>
        /// Encrypts the text (AES) and returns it as Base64 text; the same text always gives the
        /// same result. Empty text stays empty.
        /// </summary>
        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(CipherKey, CipherIV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Returns the text that Encrypt was given. Empty text stays empty.
        /// </summary>
        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(CipherKey, CipherIV))
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        /// <summary>
        /// True when the text is not empty and holds digits only.
        /// </summary>
        public static bool IsDigit(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(IsAsciiDigit);
        }

        /// <summary>
        /// The number made of the digits in the text ("Ctrl12" gives 12); 0 when it has none.
        /// </summary>
        public static long GetNumber(string text)
        {
            string digits = new string((text ?? "").Where(IsAsciiDigit).ToArray());
            return digits.Length == 0 ? 0 : long.Parse(digits);
        }

        private static bool IsAsciiDigit(char c)
        {
            return c >= '0' && c <= '9';
        }
    }
}
