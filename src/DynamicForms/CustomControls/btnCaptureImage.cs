/*
 * A button labelled "..." opens the CaptureImage form modally. When the form's picture box holds
 * an image after it closes, the button stores the UIGeneral.GetResizedImage result, sized to the
 * system image width and height, in PictureDefination. Errors go to MessageClass.ErrorHandling,
 * and the form is disposed whether or not an error occurs.
 */
using BrironexControlsWPF;
using System;
using System.Windows.Controls;
using BaseForms;
using SystemClass;
using System.Windows;
namespace DynamicForms.CustomControls
{
    public  class btnCaptureImage:BrironexButton
    {
        /// <summary>
        /// Keeps its previous value when the form closes with no image, so an earlier capture
        /// survives a cancelled one.
        /// </summary>
        public string PictureDefination = "";
        public btnCaptureImage():base()
        {
            Content = "...";
            Click += new RoutedEventHandler(btnCaptureImage_Click);
        }

        private void btnCaptureImage_Click(object sender, EventArgs e)
        {
            Trekker07.Inventory.CaptureImage frmCapture = new Trekker07.Inventory.CaptureImage();
            try
            {
            
                    frmCapture.ShowDialog();
                    if (frmCapture.pictureBox1.Image != null)
                    {
                        PictureDefination = UIGeneral.GetResizedImage(frmCapture.pictureBox1.Image, SystemClass.General.objSystemDef.ImageWidth, SystemClass.General.objSystemDef.ImageHeight);
                    }
                
                 
            }
            catch (Exception ex)
            {
                MessageClass.ErrorHandling(100, ex, true, ex.Message, "ProductMaster_GetImage");
            }
            finally
            {
                frmCapture.Dispose();
                frmCapture = null;
            }
         }
    }
}
