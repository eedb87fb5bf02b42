namespace DokumentLibrary
{
    partial class infoBox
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

        private System.Windows.Forms.Label etykieta(string tekst, int x, int y)
        {
            System.Windows.Forms.Label l = new System.Windows.Forms.Label();
            l.AutoSize = true;
            l.Location = new System.Drawing.Point(x, y);
            l.Text = tekst;
            this.Controls.Add(l);
            return l;
        }

        private void InitializeComponent()
        {
            this.lIle = etykieta("", 12, 9);
            this.dgvKategorie = new System.Windows.Forms.DataGridView();
            this.dgvRejestry = new System.Windows.Forms.DataGridView();
            this.cbRodzaj = new System.Windows.Forms.ComboBox();
            this.cbRejestr = new System.Windows.Forms.ComboBox();
            this.dtpOd = new System.Windows.Forms.DateTimePicker();
            this.dtpDo = new System.Windows.Forms.DateTimePicker();
            this.nudPaczka = new System.Windows.Forms.NumericUpDown();
            this.cbAgreguj = new System.Windows.Forms.CheckBox();
            this.cbRozliczaj = new System.Windows.Forms.CheckBox();
            this.cbSesjaPoKazdym = new System.Windows.Forms.CheckBox();
            this.bImportuj = new System.Windows.Forms.Button();
            this.bAnuluj = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.dgvKategorie.Location = new System.Drawing.Point(12, 30);
            this.dgvKategorie.Size = new System.Drawing.Size(270, 150);
            this.dgvKategorie.ReadOnly = true;
            this.dgvRejestry.Location = new System.Drawing.Point(294, 30);
            this.dgvRejestry.Size = new System.Drawing.Size(270, 150);
            this.dgvRejestry.ReadOnly = true;
            etykieta("Rodzaj", 12, 193);
            this.cbRodzaj.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRodzaj.Location = new System.Drawing.Point(80, 190);
            this.cbRodzaj.Name = "cbRodzaj";
            etykieta("Dziennik", 294, 193);
            this.cbRejestr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRejestr.Location = new System.Drawing.Point(362, 190);
            this.cbRejestr.Name = "cbRejestr";
            etykieta("Data od", 12, 223);
            this.dtpOd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpOd.Location = new System.Drawing.Point(80, 220);
            this.dtpOd.Name = "dtpOd";
            etykieta("Data do", 294, 223);
            this.dtpDo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDo.Location = new System.Drawing.Point(362, 220);
            this.dtpDo.Name = "dtpDo";
            etykieta("Paczka", 12, 253);
            this.nudPaczka.Location = new System.Drawing.Point(80, 250);
            this.nudPaczka.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudPaczka.Name = "nudPaczka";
            this.nudPaczka.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.cbSesjaPoKazdym.AutoSize = true;
            this.cbSesjaPoKazdym.Location = new System.Drawing.Point(294, 252);
            this.cbSesjaPoKazdym.Name = "cbSesjaPoKazdym";
            this.cbSesjaPoKazdym.Text = "Zapis po każdym dokumencie";
            this.cbAgreguj.AutoSize = true;
            this.cbAgreguj.Location = new System.Drawing.Point(12, 282);
            this.cbAgreguj.Name = "cbAgreguj";
            this.cbAgreguj.Text = "Agreguj pozycje";
            this.cbRozliczaj.AutoSize = true;
            this.cbRozliczaj.Location = new System.Drawing.Point(294, 282);
            this.cbRozliczaj.Name = "cbRozliczaj";
            this.cbRozliczaj.Text = "Rozliczaj";
            this.bImportuj.Location = new System.Drawing.Point(408, 312);
            this.bImportuj.Name = "bImportuj";
            this.bImportuj.Text = "Importuj";
            this.bImportuj.Click += new System.EventHandler(this.bImportuj_Click);
            this.bAnuluj.Location = new System.Drawing.Point(489, 312);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Text = "Anuluj";
            this.bAnuluj.Click += new System.EventHandler(this.bAnuluj_Click);
            this.ClientSize = new System.Drawing.Size(576, 347);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.dgvKategorie, this.dgvRejestry, this.cbRodzaj, this.cbRejestr, this.dtpOd,
                this.dtpDo, this.nudPaczka, this.cbSesjaPoKazdym, this.cbAgreguj, this.cbRozliczaj, this.bImportuj, this.bAnuluj });
            this.Name = "infoBox";
            this.Text = "Import dekretów";
            this.VisibleChanged += new System.EventHandler(this.infoBox_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lIle;
        private System.Windows.Forms.DataGridView dgvKategorie;
        private System.Windows.Forms.DataGridView dgvRejestry;
        private System.Windows.Forms.ComboBox cbRodzaj;
        private System.Windows.Forms.ComboBox cbRejestr;
        private System.Windows.Forms.DateTimePicker dtpOd;
        private System.Windows.Forms.DateTimePicker dtpDo;
        private System.Windows.Forms.NumericUpDown nudPaczka;
        private System.Windows.Forms.CheckBox cbAgreguj;
        private System.Windows.Forms.CheckBox cbRozliczaj;
        private System.Windows.Forms.CheckBox cbSesjaPoKazdym;
        private System.Windows.Forms.Button bImportuj;
        private System.Windows.Forms.Button bAnuluj;
    }
}
