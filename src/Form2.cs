using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using QRCoder;

namespace VelvaRix
{
    /// <summary>
    /// Advanced Setup: a QR code of the device-owner provisioning data, carrying the provider code
    /// and the credentials from QuateTor's static fields.
    /// </summary>
    public class Form2 : Form
    {
        private PictureBox pictureBox1;
        private IContainer components = null;

        public Form2()
        {
            InitializeComponent();
            // These keys are Android's device-owner provisioning extras. The admin extras bundle
            // is serialized as a nested JSON object.
            Dictionary<string, object> provisioning = new Dictionary<string, object>
            {
                { "android.app.extra.PROVISIONING_DEVICE_ADMIN_COMPONENT_NAME", ConfigurationManager.AppSettings["qrComponentName"] },
                { "android.app.extra.PROVISIONING_DEVICE_ADMIN_PACKAGE_DOWNLOAD_LOCATION", ConfigurationManager.AppSettings["qrDownloadLocation"] },
                { "android.app.extra.PROVISIONING_DEVICE_ADMIN_SIGNATURE_CHECKSUM", ConfigurationManager.AppSettings["qrSignatureChecksum"] },
                { "android.app.extra.PROVISIONING_ADMIN_EXTRAS_BUNDLE", new Dictionary<string, object>
                    {
                        { "provider_code", QuateTor.pcode },
                        { "username", QuateTor.uname },
                        { "password", QuateTor.upass }
                    }
                }
            };
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(new JavaScriptSerializer().Serialize(provisioning), QRCodeGenerator.ECCLevel.M))
            using (QRCode code = new QRCode(data))
            {
                // Each QR module is 8 pixels. Zoom then scales the image to the 700x700 client
                // area without distortion.
                this.pictureBox1.Image = code.GetGraphic(8);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();

            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;

            this.ClientSize = new Size(700, 700);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form2";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Advanced Setup";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
