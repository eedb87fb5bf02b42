using System;
using System.Windows.Forms;

namespace DokumentLibrary
{
    /// <summary>
    /// Shows a document (header and lines) for the user to confirm; zapisz is true only after
    /// Zapisz was pressed.
    /// </summary>
    public partial class dokForm : Form
    {
        public dsDokument dsDokument1;
        public bool zapisz = false;

        public dokForm()
        {
            InitializeComponent();
        }

        private void dokForm_Load(object sender, EventArgs e)
        {
            lNaglowek.Text = dsDokument1.InvoiceNumber + "  " + dsDokument1.InvoiceDate.ToShortDateString() + "  " + dsDokument1.SellerName + " " + dsDokument1.SellerTaxID;
            dgvElementy.DataSource = dsDokument1.Elements;
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            zapisz = true;
            this.Close();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
