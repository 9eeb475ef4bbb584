/*
 * Provides a product picker combo box whose rows come from the product web services. SetWS creates
 * the service clients and makes the product master's unique column the display member and PKProdID
 * the value member. SetData then fills dtList from one of three queries, chosen by the public
 * flags, and SetDropDownByID reloads dtList for a single id. Pressing Enter runs
 * GetSelectedProduct, which checks the typed text through UIGeneral.ValidateProduct and then
 * reports an unknown product, resolves a barcode, or selects the returned id. SetData uses the
 * service fields without a null check, so SetWS must have run first.
 */
using System;
using System.Linq;
using BrironexControlsWPF;
using wsTrekkerWinServices;
using GeneralClass;
using BrironexDataControls.DataSets;
using SystemClass;
using BaseForms;
using System.Data;
namespace DynamicForms.CustomControls
{
    class cboProduct : BrironexComboBox
    {
        /// <summary>
        /// Service clients created in SetWS: objwsGeneral serves the flag-driven list queries,
        /// objwsProductList the prefix and by-id lists, and objwsProductService the barcode lookup.
        /// </summary>
        wsGeneralService objwsGeneral;
        wsProductMaster objwsProduct;
        wsProductService objwsProductService;
        wsProductList objwsProductList;
        //variables declared for selecting different kind of ddlist
        public bool OnlyActualProduct = false;
        /// <summary>
        /// Checked only when OnlyActualProduct is false; ExcludeProduct is then left out of the
        /// list.
        /// </summary>
        public bool PromotionProduct = false;
        public bool OnlyUniqueIDProducts = false;
        /// <summary>
        /// The id is written straight into the promotion filter, e.g. 42 gives "... And PKProdID !=
        /// 42".
        /// </summary>
        public long ExcludeProduct = 0;
        /// <summary>
        /// Passed to wsGetProdList in the default branch; it stays DBNull.Value until a caller sets
        /// a date.
        /// </summary>
        public object TrnDate = DBNull.Value;
        public string Product = "";
        public cboProduct()
        {
            SetEvents();
        }
        public void SetEvents()
        {
            this.KeyUp += new System.Windows.Input.KeyEventHandler(cboProduct_KeyUp);
        }

        void cboProduct_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                GetSelectedProduct();
            }
        }

        private void cboProduct_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        public cboProduct(bool UniqueIDProds)
        {
            this.OnlyUniqueIDProducts = UniqueIDProds;
            SetEvents();
        }
        public cboProduct(System.Windows.Thickness Margin, int width, int height, string Name, int TabIndex, bool TabStop)
        {
            this.SetProperties(Margin, width, height, Name, TabIndex, TabStop);
            SetEvents();
        }
        #region Overridden Methods
        public override void SetWS()
        {
            this.FormTag = 127;
            this.FormInfo = "Trekker07.Inventory.ProductMaster";
            objwsGeneral = new wsGeneralService();
            this.objwsProduct = new wsProductMaster();
            this.objwsBase = this.objwsProduct;
            this.UniqueColumn = this.objwsProduct.UniqueColumn;
            this.DisplayMem = this.UniqueColumn;
            this.ValueMem = "PKProdID";
            objwsProductService = new wsProductService();
            this.objwsProductList = new wsProductList();
        }
        //
        //when it calls first time it is called from here
        //
        public override void SetData(string Prefix, int RecordCount)
        {
            System.Data.DataSet ds;
            // The flags are tested in order, so OnlyActualProduct wins when it and
            // PromotionProduct are both set; the last branch runs whenever neither is set.
            if (OnlyActualProduct == true)
            {
                if (SystemClass.General.gblboolIsAliasInProdList)
                {
                    // The two calls differ only in the extra "Alias" argument, which is sent when
                    // the global alias-in-list setting is on.
                    ds = objwsGeneral.wsGetList("tblProd_Mas", "PKProdID", "NameToDisplay", "Status", "IsNull(IsVirtual,0) = 0 And Status='C'", "Alias", true);
                    dtList = ds.Tables[0];
                }
                else
                {
                    ds = objwsGeneral.wsGetList("tblProd_Mas", "PKProdID", "NameToDisplay", "Status", "IsNull(IsVirtual,0) = 0 And Status='C'", true);
                    dtList = ds.Tables[0];
                }
            }
            else if (PromotionProduct == true)
            {
                if (SystemClass.General.gblboolIsAliasInProdList == true)
                {
                    ds = objwsGeneral.wsGetList("tblProd_Mas", "PKProdID", "NameToDisplay", "PKProdID", "IsNull(IsVirtual,0) = 0 And PKProdID != " + ExcludeProduct, "Alias", true);
                    dtList = ds.Tables[0];
                }
                else
                {
                    ds = objwsGeneral.wsGetList("tblProd_Mas", "PKProdID", "NameToDisplay", "PKProdID", "IsNull(IsVirtual,0) = 0 And PKProdID != " + ExcludeProduct, true);
                    dtList = ds.Tables[0];
                }
            }
            else if (PromotionProduct == false)
            {
                // Default list: the call receives the typed Prefix, TrnDate, RecordCount, the
                // alias setting, OnlyUniqueIDProducts and Product.
                BrironexDataControls.DataSets.dsListProduct dsPList = objwsProductList.wsGetProdList(Prefix, 0, 0, TrnDate, false, 0, RecordCount, "", "", SystemClass.General.gblboolIsAliasInProdList,OnlyUniqueIDProducts, Product);
                dtList = dsPList.Tables[0];
            }

        }
        public override void SetDropDownByID(long PKID)
        {
            if (this.objwsBase == null)
            {
                this.SetWS();
            }
            BrironexDataControls.DataSets.dsListProduct dsPList = objwsProductList.wsGetProdList(PKID);
            dtList = dsPList.Tables[0];
            GetddList();
        }

        void GetSelectedProduct()
        {
            if (BrironexConvert.ToString(Text) != "")
            {
                Int64 Barcode = 0;
                // The current SelectedValue is passed as its Int64 string, along with the typed
                // text; Barcode comes back by reference.
                long PKID = UIGeneral.ValidateProduct(BrironexConvert.ToInt64(SelectedValue).ToString(), Text ,ref Barcode);

                // Neither an id nor a barcode was found. The message shows at most 30 characters
                // of the text (a 45-character entry shows its first 30), and the box is cleared.
                if (PKID == 0 && Barcode == 0)
                {
                    GlobalError.Show("ValProd", Text.Substring(0, Math.Min(Text.Length, 30)), System.Windows.Forms.MessageBoxButtons.OK);
                    Text = "";
                }
                else if (Barcode != 0)
                {
                    // A barcode takes precedence over a non-zero PKID because it is tested first.
                    // If the lookup returns no product, the text and selection stay unchanged.
                    dsProduct dsBarcode = new dsProduct();
                    objwsProductService.wsGetProductByBarcode(dsBarcode, BrironexConvert.ToString(Barcode), 0, 0, 0, true, DateTime.Today, 0, false, "");
                    if (dsBarcode.Product.Count > 0)
                    {
                        this.Text = BrironexConvert.ToString(dsBarcode.Product[0].NameToDisplay);
                        // The list is reloaded for the found id before SelectedValue is set, so
                        // the selection can match a row in it.
                        this.SetDropDownByID(dsBarcode.Product[0].PKID);
                        this.SelectedValue = BrironexConvert.ToInt64(dsBarcode.Product[0].PKID);
                    }
                }
                else
                {
                    this.SelectedValue = PKID;
                    // The box shows the name of the product selected, not its id.
                    Text = SelectedItem is DataRowView drProduct ? BrironexConvert.ToString(drProduct[DisplayMem]) : Text;
                }
            }
        }

        #endregion
    }
}
