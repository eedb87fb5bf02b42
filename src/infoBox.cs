/*
 * Shows a pre-import summary built from the dsKsiegowosc1 data set, which the caller fills, along
 * with ileDokumentow and SesId, before showing the form. Each time the form becomes visible it
 * rebuilds the count label, binds both grids, refills the kind and journal lists from their Symbol
 * columns and sets the date range from the headers, so one instance can be shown again with new
 * data. After it closes, the caller reads the chosen options through the read-only properties,
 * which return the controls' current values.
 */
using System;
using System.Windows.Forms;

namespace DokumentLibrary
{
    /// <summary>
    /// Summary of the ledger import (documents, counts by kind and journal) with the choices that
    /// saveDekToOptima takes; Importuj is true only after the Importuj button.
    /// </summary>
    public partial class infoBox : Form
    {
        public dsKsiegowosc dsKsiegowosc1 = new dsKsiegowosc();
        public int ileDokumentow;
        public int SesId;
        bool importuj = false;

        public infoBox()
        {
            InitializeComponent();
        }

        private void infoBox_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            // Reset on every showing, so a form reused after an earlier import keeps no stale yes;
            // only bImportuj_Click sets it again.
            importuj = false;
            lIle.Text = "Dokumentów do importu: " + ileDokumentow + ", sesja " + SesId;
            dgvKategorie.DataSource = dsKsiegowosc1.Kategorie;
            dgvRejestry.DataSource = dsKsiegowosc1.Rejestry;
            wypelnij(cbRodzaj, dsKsiegowosc1.Kategorie);
            wypelnij(cbRejestr, dsKsiegowosc1.Rejestry);
            // Compute gives DBNull when DekNag is empty or every DeN_DataDok is null, and the
            // is-checks below then fall back to today; otherwise the pickers span the earliest to
            // the latest document date.
            object od = dsKsiegowosc1.DekNag.Compute("min(DeN_DataDok)", "");
            object doo = dsKsiegowosc1.DekNag.Compute("max(DeN_DataDok)", "");
            dtpOd.Value = od is DateTime ? (DateTime)od : DateTime.Today;
            dtpDo.Value = doo is DateTime ? (DateTime)doo : DateTime.Today;
        }

        /// <summary>
        /// Adds an empty first entry, then each Symbol value once in row order, and selects the
        /// empty entry, so Rodzaj and Rejestr read as an empty string until the user picks one;
        /// rows Z, A, Z give the items "", Z, A.
        /// </summary>
        private static void wypelnij(ComboBox cb, System.Data.DataTable symbole)
        {
            cb.Items.Clear();
            cb.Items.Add("");
            foreach (System.Data.DataRow row in symbole.Rows)
            {
                if (!cb.Items.Contains(row["Symbol"].ToString()))
                    cb.Items.Add(row["Symbol"].ToString());
            }
            cb.SelectedIndex = 0;
        }

        public bool Importuj { get { return importuj; } }
        public bool Agreguj { get { return cbAgreguj.Checked; } }
        public bool Rozliczaj { get { return cbRozliczaj.Checked; } }
        public bool SesjaPoKazdym { get { return cbSesjaPoKazdym.Checked; } }
        public int Paczka { get { return (int)nudPaczka.Value; } }
        public string Rodzaj { get { return cbRodzaj.Text; } }
        public string Rejestr { get { return cbRejestr.Text; } }
        public DateTime DataOd { get { return dtpOd.Value; } }
        public DateTime DataDo { get { return dtpDo.Value; } }

        private void bImportuj_Click(object sender, EventArgs e)
        {
            importuj = true;
            this.Close();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
