namespace DokumentLibrary
{
    partial class dokForm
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
            this.lNaglowek = new System.Windows.Forms.Label();
            this.dgvElementy = new System.Windows.Forms.DataGridView();
            this.bZapisz = new System.Windows.Forms.Button();
            this.bAnuluj = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvElementy)).BeginInit();
            this.SuspendLayout();
            // 
            // lNaglowek
            // 
            this.lNaglowek.Location = new System.Drawing.Point(12, 9);
            this.lNaglowek.Name = "lNaglowek";
            this.lNaglowek.Size = new System.Drawing.Size(660, 20);
            this.lNaglowek.TabIndex = 0;
            // 
            // dgvElementy
            // 
            this.dgvElementy.Location = new System.Drawing.Point(12, 32);
            this.dgvElementy.Name = "dgvElementy";
            this.dgvElementy.ReadOnly = true;
            this.dgvElementy.Size = new System.Drawing.Size(660, 300);
            this.dgvElementy.TabIndex = 1;
            // 
            // bZapisz
            // 
            this.bZapisz.Location = new System.Drawing.Point(516, 340);
            this.bZapisz.Name = "bZapisz";
            this.bZapisz.Size = new System.Drawing.Size(75, 23);
            this.bZapisz.TabIndex = 2;
            this.bZapisz.Text = "Zapisz";
            this.bZapisz.UseVisualStyleBackColor = true;
            this.bZapisz.Click += new System.EventHandler(this.bZapisz_Click);
            // 
            // bAnuluj
            // 
            this.bAnuluj.Location = new System.Drawing.Point(597, 340);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Size = new System.Drawing.Size(75, 23);
            this.bAnuluj.TabIndex = 3;
            this.bAnuluj.Text = "Anuluj";
            this.bAnuluj.UseVisualStyleBackColor = true;
            this.bAnuluj.Click += new System.EventHandler(this.bAnuluj_Click);
            // 
            // dokForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 375);
            this.Controls.Add(this.bAnuluj);
            this.Controls.Add(this.bZapisz);
            this.Controls.Add(this.dgvElementy);
            this.Controls.Add(this.lNaglowek);
            this.Name = "dokForm";
            this.Text = "Dokument";
            this.Load += new System.EventHandler(this.dokForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvElementy)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lNaglowek;
        private System.Windows.Forms.DataGridView dgvElementy;
        private System.Windows.Forms.Button bZapisz;
        private System.Windows.Forms.Button bAnuluj;
    }
}
