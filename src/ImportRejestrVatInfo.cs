/*
 * Dialog that collects the year, month, register and batch settings for a VAT register import.
 * After it closes, the caller reads OK, Rok, Miesiac, Porcje and SaveEach. OK is true only when
 * Pobierz was clicked.
 */
using System;
using System.Windows.Forms;

namespace DokumentLibrary
{
    public partial class ImportRejestrVatInfo : Form
    {
        bool ok = false;
        public ImportRejestrVatInfo()
        {
            InitializeComponent();
        }

        private void ImportRejestrVatInfo_Load(object sender, EventArgs e)
        {
            // Preselects the previous month: in January this gives month 12 and the previous year.
            nudMiesiac.Value = DateTime.Now.AddMonths(-1).Month;
            nudRok.Value = DateTime.Now.AddMonths(-1).Year;
            tRejestr.Text = dsKsiegowosc.DefaultRejestrVAT;
        }

        private void tRejestr_TextChanged(object sender, EventArgs e)
        {
            // The static default register is updated on every keystroke, even when the dialog is
            // later closed without Pobierz.
            dsKsiegowosc.DefaultRejestrVAT = tRejestr.Text;
        }
        public int Miesiac
        {
            get
            {
                return (int)nudMiesiac.Value;
            }
        }
        public int Rok
        {
            get
            {
                return (int)nudRok.Value;
            }
        }
        public bool OK
        {
            get
            {
                return ok;
            }
        }

        public bool SaveEach
        {
            get
            {
                return cbSaveEach.Checked ;
            }
        }

        /// <summary>
        /// 0 means no batching; with the box checked and the default of 10, this returns 10.
        /// </summary>
        public int Porcje
        {
            get
            {
                if (cbPorcjami.Checked)
                    return (int)nudPorcje.Value;
                else
                    return 0;
            }
        }

        private void bPobierz_Click(object sender, EventArgs e)
        {
            ok = true;
            this.Close();
        }

        private void nudPorcje_ValueChanged(object sender, EventArgs e)
        {

        }

        private void cbPorcjami_CheckedChanged(object sender, EventArgs e)
        {
            nudPorcje.Enabled = cbPorcjami.Checked;
        }
    }
}
