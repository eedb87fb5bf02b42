namespace DokumentLibrary
{
    partial class PowtornyImportPytanieForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lPytanie = new System.Windows.Forms.Label();
            this.cbZapamietaj = new System.Windows.Forms.CheckBox();
            this.bZastap = new System.Windows.Forms.Button();
            this.bPomin = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lPytanie.Location = new System.Drawing.Point(12, 9);
            this.lPytanie.Name = "lPytanie";
            this.lPytanie.Size = new System.Drawing.Size(420, 40);
            this.cbZapamietaj.AutoSize = true;
            this.cbZapamietaj.Location = new System.Drawing.Point(12, 60);
            this.cbZapamietaj.Name = "cbZapamietaj";
            this.cbZapamietaj.Text = "Zapamiętaj odpowiedź";
            this.bZastap.Location = new System.Drawing.Point(276, 56);
            this.bZastap.Name = "bZastap";
            this.bZastap.Text = "Zastąp";
            this.bZastap.Click += new System.EventHandler(this.bZastap_Click);
            this.bPomin.Location = new System.Drawing.Point(357, 56);
            this.bPomin.Name = "bPomin";
            this.bPomin.Text = "Pomiń";
            this.bPomin.Click += new System.EventHandler(this.bPomin_Click);
            this.ClientSize = new System.Drawing.Size(444, 91);
            this.Controls.Add(this.lPytanie);
            this.Controls.Add(this.cbZapamietaj);
            this.Controls.Add(this.bZastap);
            this.Controls.Add(this.bPomin);
            this.Name = "PowtornyImportPytanieForm";
            this.Text = "Powtórny import";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lPytanie;
        private System.Windows.Forms.CheckBox cbZapamietaj;
        private System.Windows.Forms.Button bZastap;
        private System.Windows.Forms.Button bPomin;
    }
}
