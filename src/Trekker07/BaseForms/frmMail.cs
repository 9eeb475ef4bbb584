using System;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using SystemClass;

namespace BaseForms
{
    /// <summary>
    /// Composes and sends a mail (to, BCC, subject, text, an optional attachment file) through
    /// System.Net.Mail. The SMTP server, its credentials and the sender address are those of the
    /// program's configuration file (system.net/mailSettings). In schedule mode (SetSchedule) the
    /// mail is sent as soon as the window is shown, and the window closes once it is sent.
    /// </summary>
    public class frmMail : Form
    {
        /// <summary>Schedule mode: send at once when shown, without waiting for the user.</summary>
        public bool SetSchedule;

        private readonly string AttachmentFile = "";
        private readonly bool DeleteAttachment;
        private TextBox txtTo;
        private TextBox txtBcc;
        private TextBox txtSubject;
        private TextBox txtMessage;

        /// <summary>
        /// A mail of the mail schedule ScheduleID with the file AttachmentFile attached; the file
        /// is deleted once the mail is sent when DeleteAttachment is true (a report exported
        /// for the mail only).
        /// </summary>
        public frmMail(long ScheduleID, string To, string Message, string AttachmentFile, bool DeleteAttachment, string Subject, string BCC) : this(To, Message, Subject, BCC)
        {
            Text = "Mail (schedule " + ScheduleID + ")";
            this.AttachmentFile = AttachmentFile;
            this.DeleteAttachment = DeleteAttachment;
            Label lblAttachment = new Label();
            lblAttachment.Text = "Attachment: " + Path.GetFileName(AttachmentFile);
            lblAttachment.Dock = DockStyle.Bottom;
            Controls.Add(lblAttachment);
        }

        public frmMail(string To, string Message, string Subject, string BCC)
        {
            Text = "Mail";
            Size = new Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;

            TableLayoutPanel tblHeader = new TableLayoutPanel();
            tblHeader.Dock = DockStyle.Top;
            tblHeader.ColumnCount = 2;
            tblHeader.AutoSize = true;
            tblHeader.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            txtTo = AddField(tblHeader, "To", To);
            txtBcc = AddField(tblHeader, "BCC", BCC);
            txtSubject = AddField(tblHeader, "Subject", Subject);

            txtMessage = new TextBox();
            txtMessage.Multiline = true;
            txtMessage.ScrollBars = ScrollBars.Vertical;
            txtMessage.Dock = DockStyle.Fill;
            txtMessage.Text = Message;

            Button btnSend = new Button();
            btnSend.Text = "Send";
            btnSend.Click += (sender, e) => SendMail();
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel pnlButtons = UIGeneral.CreateButtonStrip(btnCancel, btnSend);

            Controls.Add(txtMessage);
            Controls.Add(tblHeader);
            Controls.Add(pnlButtons);
            CancelButton = btnCancel;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (SetSchedule)
            {
                SendMail();
            }
        }

        /// <summary>
        /// Sends the mail as it stands in the window; the window closes when it is sent and stays
        /// open, with the error shown, when it is not.
        /// </summary>
        private void SendMail()
        {
            try
            {
                // The sender address comes from the configuration file (mailSettings, from).
                using (MailMessage mail = new MailMessage())
                {
                    mail.To.Add(txtTo.Text);
                    if (txtBcc.Text.Trim() != "")
                    {
                        mail.Bcc.Add(txtBcc.Text);
                    }
                    mail.Subject = txtSubject.Text;
                    mail.Body = txtMessage.Text;
                    if (AttachmentFile != "")
                    {
                        mail.Attachments.Add(new Attachment(AttachmentFile));
                    }
                    using (SmtpClient smtp = new SmtpClient())
                    {
                        smtp.Send(mail);
                    }
                }
                if (DeleteAttachment && AttachmentFile != "")
                {
                    File.Delete(AttachmentFile);
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageClass.ErrorHandling("MailNotSent", ex, true, "The mail could not be sent: " + ex.Message, "frmMail.SendMail");
            }
        }

        private static TextBox AddField(TableLayoutPanel tbl, string caption, string text)
        {
            Label lbl = new Label();
            lbl.Text = caption;
            lbl.AutoSize = true;
            lbl.Anchor = AnchorStyles.Left;
            TextBox txt = new TextBox();
            txt.Name = "txt" + caption;
            txt.Text = text;
            txt.Dock = DockStyle.Fill;
            tbl.Controls.Add(lbl);
            tbl.Controls.Add(txt);
            return txt;
        }
    }
}
