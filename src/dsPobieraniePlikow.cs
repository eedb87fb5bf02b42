/*
 * Keeps the list of files to import and their outcomes, stored as XML in the configuration
 * directory. Zaczytaj reloads the list, and pobierzPlikiZkatalogu adds files not yet listed from
 * Settings1.ZrzutKatalog with Stan 1. SaveAfterFileInfo sets Stan 2 along with the code, message
 * and count of an ImportResoult, and Serializuj writes the list back. Both lookups match on the
 * full path. Zaczytaj has to run before files are added, or files that are already listed would be
 * added again.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace DokumentLibrary
{
    /// <summary>
    /// The list of files to import (Stan 1 to do, 2 done, with the outcome), kept as XML beside
    /// the configuration.
    /// </summary>
    public class dsPobieraniePlikow : DataSet
    {
        /// <summary>
        /// A static instance shared by every caller that uses PP.
        /// </summary>
        public static dsPobieraniePlikow PP = new dsPobieraniePlikow();

        private PlikiDataTable tablePliki;

        public dsPobieraniePlikow()
        {
            DataSetName = "dsPobieraniePlikow";
            tablePliki = new PlikiDataTable();
            Tables.Add(tablePliki);
        }

        public PlikiDataTable Pliki { get { return tablePliki; } }

        public static string getPath()
        {
            // The XML file sits in the same directory as the file named by dsKonfiguracja.getPath.
            return Path.Combine(Path.GetDirectoryName(dsKonfiguracja.getPath()), "dsPobieraniePlikow.xml");
        }

        public void Zaczytaj()
        {
            // Clearing first matters because ReadXml adds rows to the existing table. With no
            // file, the list stays empty.
            Pliki.Clear();
            if (File.Exists(getPath()))
                ReadXml(getPath());
        }

        public void Serializuj()
        {
            WriteXml(getPath());
        }

        /// <summary>
        /// Adds the files of Settings1.ZrzutKatalog with the scheme's extension that the list lacks.
        /// </summary>
        public void pobierzPlikiZkatalogu(dsSchematyImportu.ImportSchematRow schemat, bool zapisz)
        {
            string[] pliki = Directory.GetFiles(Properties.Settings1.Default.ZrzutKatalog, "*." + schemat.Isc_FileExt);
            // Sorting makes new rows follow path order rather than the order the file system
            // returns.
            Array.Sort(pliki);
            foreach (string sciezka in pliki)
            {
                // The exact, case-sensitive path match in znajdz decides whether a file is new;
                // only new files get a row with Stan 1.
                if (znajdz(sciezka) == null)
                {
                    PlikiRow row = Pliki.NewPlikiRow();
                    row.SciezkaPliku = sciezka;
                    row.NazwaPliku = getFileNameFromPath(sciezka);
                    row.Stan = 1;
                    Pliki.AddPlikiRow(row);
                }
            }
            if (zapisz)
                Serializuj();
        }

        /// <summary>
        /// Linear search that returns the first row with exactly this path, or null.
        /// </summary>
        private PlikiRow znajdz(string sciezka)
        {
            foreach (PlikiRow row in Pliki)
            {
                if (row.SciezkaPliku == sciezka)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// Asks for one file; "" when the user cancels.
        /// </summary>
        public static string pytajOplik(string katalog, string rozszerzenie)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = katalog;
                // The filter shows only the given extension; for example, xml gives xml|*.xml.
                dlg.Filter = rozszerzenie + "|*." + rozszerzenie;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            }
        }

        public static string getFileNameFromPath(string sciezka)
        {
            return Path.GetFileName(sciezka);
        }

        /// <summary>
        /// Marks a file done with its outcome, and saves the list when zapisz.
        /// </summary>
        public void SaveAfterFileInfo(string sciezka, bool zapisz, dsSchematyImportu.ImportSchematRow schemat, dsSchematyImportu.ImportResoult wynik, string nazwaPliku)
        {
            PlikiRow row = znajdz(sciezka);
            if (row == null)
            {
                row = Pliki.NewPlikiRow();
                row.SciezkaPliku = sciezka;
                Pliki.AddPlikiRow(row);
            }
            row.NazwaPliku = nazwaPliku;
            row.Stan = 2;
            row.Kod = wynik.Kod;
            row.Komunikat = wynik.Komunikat;
            row.Ilosc = wynik.Ilosc;
            if (zapisz)
                Serializuj();
        }

        public class PlikiDataTable : TypedTable<PlikiRow>
        {
            /// <summary>
            /// Stan defaults to 1, and Kod and Ilosc to 0.
            /// </summary>
            public PlikiDataTable() : base("Pliki", "SciezkaPliku", "", "NazwaPliku", "", "Stan", 1, "Kod", 0, "Komunikat", "", "Ilosc", 0) { }

            public PlikiRow NewPlikiRow() { return (PlikiRow)NewRow(); }

            public void AddPlikiRow(PlikiRow row) { Rows.Add(row); }
        }

        public class PlikiRow : DataRow
        {
            internal PlikiRow(DataRowBuilder rb) : base(rb) { }

            public string SciezkaPliku { get { return (string)this["SciezkaPliku"]; } set { this["SciezkaPliku"] = value; } }
            public string NazwaPliku { get { return (string)this["NazwaPliku"]; } set { this["NazwaPliku"] = value; } }
            public int Stan { get { return (int)this["Stan"]; } set { this["Stan"] = value; } }
            public int Kod { get { return (int)this["Kod"]; } set { this["Kod"] = value; } }
            public string Komunikat { get { return (string)this["Komunikat"]; } set { this["Komunikat"] = value; } }
            public int Ilosc { get { return (int)this["Ilosc"]; } set { this["Ilosc"] = value; } }
        }
    }
}
