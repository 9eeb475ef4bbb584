/*
 * Shows a dialog in which the user grabs camera frames into pictureBox1. Each capture disposes the
 * frame it replaces. On closing with any result but OK, the last frame is disposed and removed. A
 * caller should therefore read pictureBox1.Image only after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;
using Camera;

namespace Trekker07.Inventory
{
    /// <summary>
    /// Takes a picture with the camera: Capture puts the camera's frame into pictureBox1, OK keeps
    /// it. Closing the dialog any other way leaves pictureBox1 without an image.
    /// </summary>
    public class CaptureImage : Form
    {
        public PictureBox pictureBox1;

        public CaptureImage()
        {
            Text = "Capture Image";
            Size = new System.Drawing.Size(400, 380);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            pictureBox1 = new PictureBox();
            pictureBox1.Dock = DockStyle.Fill;
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;

            Button btnCapture = new Button();
            btnCapture.Text = "Capture";
            btnCapture.Click += new EventHandler(btnCapture_Click);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;

            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;

            FlowLayoutPanel pnlButtons = BaseForms.UIGeneral.CreateButtonStrip(btnCancel, btnOK, btnCapture);

            // The picture fills what the button strip, docked first, leaves.
            Controls.Add(pictureBox1);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnCapture_Click(object sender, EventArgs e)
        {
            // The old frame is released before the new one replaces it, so repeated captures do
            // not pile up undisposed images.
            if (pictureBox1.Image != null)
            {
                pictureBox1.Image.Dispose();
            }
            pictureBox1.Image = CameraDevice.TakeFrame(pictureBox1.Width, pictureBox1.Height);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // DialogResult is OK only through btnOK or Enter. Cancel, Escape and the title bar's
            // close leave another value.
            if (DialogResult != DialogResult.OK && pictureBox1.Image != null)
            {
                pictureBox1.Image.Dispose();
                // Nulling the reference stops a caller from reaching an image already disposed.
                pictureBox1.Image = null;
            }
        }
    }
}
