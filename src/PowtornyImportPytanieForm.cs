using System;
using System.Windows.Forms;

namespace DokumentLibrary
{
    /// <summary>
    /// Asks whether a document changed in the ERP since its import is replaced or skipped;
    /// Zapamietaj keeps the answer for the next documents.
    /// </summary>
    public partial class PowtornyImportPytanieForm : Form
    {
        public enum Odpowiedz { Zastap, Pomin }

        public Odpowiedz Odp = Odpowiedz.Pomin;

        public PowtornyImportPytanieForm()
        {
            InitializeComponent();
        }

        public string NumerDok
        {
            set { lPytanie.Text = "Dokument " + value + " został zmieniony w Optimie po imporcie. Zastąpić go?"; }
        }

        public bool Zapamietaj { get { return cbZapamietaj.Checked; } }

        private void bZastap_Click(object sender, EventArgs e)
        {
            Odp = Odpowiedz.Zastap;
            this.Close();
        }

        private void bPomin_Click(object sender, EventArgs e)
        {
            Odp = Odpowiedz.Pomin;
            this.Close();
        }
    }
}
