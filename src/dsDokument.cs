/*
 * Holds one trade document as a header table Naglowki, its lines in Elements and a tax summary,
 * and writes it into the ERP. importSchemat picks the source by scheme type. For iPos it walks the
 * header rows, reloading Elements and setting currRow before each zapiszDoErp. For other types,
 * procesujPliki reads each pending file of the shared dsPobieraniePlikow.PP list into a fresh
 * dsDokument, may show it in dokForm, saves it and records the result. zapiszDoErp inserts currRow
 * into CDN.TraNag, takes the new id and inserts each Elements row under it into CDN.TraElem.
 */
using System;
using System.Data;
using System.Linq;

namespace DokumentLibrary
{
    public partial class dsDokument
    {
        public enum Format { ECOD, PCMarket, KOLEKTOR }

        /// <summary>
        /// Plain header fields kept beside the tables; dokForm builds its title line from
        /// InvoiceNumber, SellerName and SellerTaxID.
        /// </summary>
        public string InvoiceNumber = "";
        public string InvoiceCurrency = "";
        public string InvoiceMag = "";
        public string SellerILN = "";
        public string SellerTaxID = "";
        public string SellerCode = "";
        public string SellerName = "";
        public string SellerStreetAndNumber = "";
        public string SellerPostalCode = "";
        public string SellerCityName = "";
        public string SellerCountry = "";
        public string SellerAccountNumber = "";
        public int TrNId;
        public int CenaId;
        public decimal ZmienCeneProcent;
        public int TrN_Korekta;
        public int TrN_ZwrIdOpt;
        /// <summary>
        /// zapiszDoErp takes the header's columns from this row, so it has to point at a Naglowki
        /// row before each save; the iPos branch of importSchemat sets it to each header in turn.
        /// </summary>
        public NaglowkiRow currRow;

        /// <summary>
        /// Creates the three typed tables and adds them to Tables, so the accessors below and
        /// lookups by table name reach the same instances.
        /// </summary>
        public dsDokument()
        {
            DataSetName = "dsDokument";
            tableElements = new ElementsDataTable();
            tableTaxSummary = new TaxSummaryDataTable();
            tableNaglowki = new NaglowkiDataTable();
            Tables.Add(tableElements);
            Tables.Add(tableTaxSummary);
            Tables.Add(tableNaglowki);
        }

        public ElementsDataTable Elements { get { return tableElements; } }

        public TaxSummaryDataTable TaxSummary { get { return tableTaxSummary; } }

        public NaglowkiDataTable Naglowki { get { return tableNaglowki; } }

        /// <summary>
        /// Kind 1 scheme: iPos documents from its server, else the document files of the list.
        /// </summary>
        public void importSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazForm, bool ekranPosredni, bool import, bool procedura)
        {
            // With import false nothing is read or written, whatever the other flags are.
            if (import)
            {
                if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.iPos)
                {
                    getNagFromiPos(schemat);
                    foreach (NaglowkiRow nag in Naglowki)
                    {
                        // zapiszDoErp writes every row of Elements, so the table is emptied for
                        // each header; without this, the lines of earlier headers would be written
                        // again under the next one.
                        Elements.Clear();
                        getElemFromiPos(schemat.Isc_Serwer, nag.TrN_ExtId);
                        // Set after the lines are loaded and before the save, because zapiszDoErp
                        // reads the header from currRow.
                        currRow = nag;
                        zapiszDoErp(Erp.conn);
                    }
                }
                else
                {
                    // Every type other than iPos is read from files; pokazForm becomes
                    // procesujPliki's pokazEkran.
                    procesujPliki(schemat, pokazForm);
                }
            }
        }

        /// <summary>
        /// Imports the files of the list that are still to do, each confirmed in dokForm when
        /// pokazEkran, and marks each imported one done; a file that fails is logged and left to do.
        /// </summary>
        public void procesujPliki(dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran)
        {
            dsPobieraniePlikow.PP.Zaczytaj();
            // When ZrzutKatalog is empty, which is its default, the folder is not scanned and only
            // files already on the list with Stan 1 are processed.
            if (Properties.Settings1.Default.ZrzutKatalog != "")
                dsPobieraniePlikow.PP.pobierzPlikiZkatalogu(schemat, false);
            // Select returns an array of rows, so SaveAfterFileInfo can change Pliki inside the
            // loop without disturbing the iteration.
            foreach (DataRow row in dsPobieraniePlikow.PP.Pliki.Select("Stan = 1"))
            {
                dsPobieraniePlikow.PlikiRow plik = (dsPobieraniePlikow.PlikiRow)row;
                try
                {
                    // A new dsDokument per file keeps the header and lines of one file from
                    // carrying into the next.
                    dsDokument dok = new dsDokument();
                    dok.readFilie(plik.SciezkaPliku, (dsSchematyImportu.TypSchematu)schemat.Isc_Typ);
                    // Without the screen every file is saved; with it, zapisz stays false unless
                    // Zapisz was pressed, so Anuluj or closing the window leaves the file unsaved
                    // and unmarked.
                    bool zapisz = !pokazEkran;
                    if (pokazEkran)
                    {
                        dokForm form = new dokForm();
                        form.dsDokument1 = dok;
                        form.ShowDialog();
                        zapisz = form.zapisz;
                    }
                    if (zapisz)
                    {
                        int id = dok.zapiszDoErp(Erp.conn);
                        // For example, a file read into three lines and saved as header id 57 is
                        // recorded with ImportResoult(57, "", 3).
                        dsPobieraniePlikow.PP.SaveAfterFileInfo(plik.SciezkaPliku, false, schemat, new dsSchematyImportu.ImportResoult(id, "", dok.Elements.Count), plik.NazwaPliku);
                    }
                }
                catch (Exception ex)
                {
                    // The failure is logged at level 2 and the loop goes on to the next file; this
                    // file never reaches SaveAfterFileInfo.
                    Biblioteka.Log.LogAdd("Błąd importu pliku " + plik.SciezkaPliku + ": " + ex, 2);
                }
            }
            // Runs once after the loop, also when some files failed, since every failure is caught
            // inside it.
            dsPobieraniePlikow.PP.Serializuj();
        }

        /// <summary>
        /// Writes the current document (its header row and Elements) into CDN.TraNag and
        /// CDN.TraElem; returns the new TrN_TrNId.
        /// </summary>
        public int zapiszDoErp(System.Data.SqlClient.SqlConnection conn)
        {
            // actuailzeCurRow is called before currRow's values are taken, so anything it changes
            // in currRow reaches the insert.
            actuailzeCurRow();
            // pary leaves out TrN_TrNID (matched without regard to case), so the identity column
            // is not inserted; with the 25 Naglowki columns this gives 24 pairs, @p0 to @p23, and
            // wstaw returns the max TrN_TrNId read after the insert.
            int id = SqlZapis.wstaw(conn, "CDN.TraNag", "TrN_TrNId", SqlZapis.pary(currRow, "TrN_TrNID"));
            foreach (ElementsRow e in Elements)
                SqlZapis.wstaw(conn, "CDN.TraElem", null, new object[] { "TrE_TrNId", id }.Concat(SqlZapis.pary(e)).ToArray());
            return id;
        }

        /// <summary>
        /// Each default fixes its column's type and the value of new rows: 0 makes an int column,
        /// "" a string column and 0m a decimal one, so the typed getters below read 0, "" or 0m on
        /// a fresh row.
        /// </summary>
        public class ElementsDataTable : TypedTable<ElementsRow>
        {
            public ElementsDataTable() : base("Elements", "Lp", 0, "EAN", "", "CatalogNumber", "", "Code", "", "Name", "", "Description", "",
                "UnitOfMeasure", "", "PackItemUnitOfMeasure", "", "InvoiceUnitPacksize", 0m, "InvoiceQuantity", 0m, "InvoiceUnitNetPrice", 0m,
                "TaxRate", 0m, "TaxAmount", 0m, "NetAmount", 0m, "SellPrice", 0m, "BasePrice", 0m, "OptimaId", 0) { }

            /// <summary>
            /// NewRow goes through TypedTable's NewRowFromBuilder, so the cast holds; the row joins
            /// the table only through AddElementsRow.
            /// </summary>
            public ElementsRow NewElementsRow() { return (ElementsRow)NewRow(); }

            public void AddElementsRow(ElementsRow row) { Rows.Add(row); }
        }

        public class ElementsRow : DataRow
        {
            /// <summary>
            /// Internal constructor, reached through Activator with non-public binding flags in
            /// TypedTable.NewRowFromBuilder.
            /// </summary>
            internal ElementsRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each getter unboxes straight to the column's type, so a column set to DBNull makes
            /// it throw InvalidCastException.
            /// </summary>
            public int Lp { get { return (int)this["Lp"]; } set { this["Lp"] = value; } }
            public string EAN { get { return (string)this["EAN"]; } set { this["EAN"] = value; } }
            public string CatalogNumber { get { return (string)this["CatalogNumber"]; } set { this["CatalogNumber"] = value; } }
            public string Code { get { return (string)this["Code"]; } set { this["Code"] = value; } }
            public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
            public string Description { get { return (string)this["Description"]; } set { this["Description"] = value; } }
            public string UnitOfMeasure { get { return (string)this["UnitOfMeasure"]; } set { this["UnitOfMeasure"] = value; } }
            public string PackItemUnitOfMeasure { get { return (string)this["PackItemUnitOfMeasure"]; } set { this["PackItemUnitOfMeasure"] = value; } }
            public decimal InvoiceUnitPacksize { get { return (decimal)this["InvoiceUnitPacksize"]; } set { this["InvoiceUnitPacksize"] = value; } }
            public decimal InvoiceQuantity { get { return (decimal)this["InvoiceQuantity"]; } set { this["InvoiceQuantity"] = value; } }
            public decimal InvoiceUnitNetPrice { get { return (decimal)this["InvoiceUnitNetPrice"]; } set { this["InvoiceUnitNetPrice"] = value; } }
            public decimal TaxRate { get { return (decimal)this["TaxRate"]; } set { this["TaxRate"] = value; } }
            public decimal TaxAmount { get { return (decimal)this["TaxAmount"]; } set { this["TaxAmount"] = value; } }
            public decimal NetAmount { get { return (decimal)this["NetAmount"]; } set { this["NetAmount"] = value; } }
            public decimal SellPrice { get { return (decimal)this["SellPrice"]; } set { this["SellPrice"] = value; } }
            public decimal BasePrice { get { return (decimal)this["BasePrice"]; } set { this["BasePrice"] = value; } }
            public int OptimaId { get { return (int)this["OptimaId"]; } set { this["OptimaId"] = value; } }
        }

        public class TaxSummaryDataTable : TypedTable<TaxSummaryRow>
        {
            /// <summary>
            /// All five columns here are strings defaulting to "", so tax rates and amounts are
            /// held as text, unlike the decimal TaxRate and TaxAmount of Elements.
            /// </summary>
            public TaxSummaryDataTable() : base("TaxSummary", "TaxRate", "", "TaxAmount", "", "TaxableBasis", "", "TaxableAmount", "", "GrossAmount", "") { }

            public TaxSummaryRow NewTaxSummaryRow() { return (TaxSummaryRow)NewRow(); }

            public void AddTaxSummaryRow(TaxSummaryRow row) { Rows.Add(row); }
        }

        public class TaxSummaryRow : DataRow
        {
            internal TaxSummaryRow(DataRowBuilder rb) : base(rb) { }

            public string TaxRate { get { return (string)this["TaxRate"]; } set { this["TaxRate"] = value; } }
            public string TaxAmount { get { return (string)this["TaxAmount"]; } set { this["TaxAmount"] = value; } }
            public string TaxableBasis { get { return (string)this["TaxableBasis"]; } set { this["TaxableBasis"] = value; } }
            public string TaxableAmount { get { return (string)this["TaxableAmount"]; } set { this["TaxableAmount"] = value; } }
            public string GrossAmount { get { return (string)this["GrossAmount"]; } set { this["GrossAmount"] = value; } }
        }

        public class NaglowkiDataTable : TypedTable<NaglowkiRow>
        {
            /// <summary>
            /// The date columns take DateTime.Today when this table is built, so every new header
            /// row of one dsDokument defaults to the day that dataset was created; TrN_TrNID's 0 is
            /// never written, as zapiszDoErp leaves it out.
            /// </summary>
            public NaglowkiDataTable() : base("Naglowki", "TrN_TrNID", 0, "TrN_Numer", 0, "TrN_NumerPelny", "", "TrN_Seria", "",
                "TrN_DataDok", DateTime.Today, "TrN_DataOpe", DateTime.Today, "TrN_DataWys", DateTime.Today, "TrN_Termin", DateTime.Today,
                "TrN_Rok", 0, "TrN_Miesiac", 0, "TrN_TypNB", 0, "TrN_Opis", "", "TrN_PodId", 0, "TrN_PodmiotGLN", "", "TrN_PodNipKraj", "",
                "TrN_PodNipE", "", "TrN_PodKod", "", "TrN_FPlId", 0, "TrN_DdfId", 0, "TrN_ExtId", "", "TrN_Korekta", 0, "TrN_ZwrIdOpt", 0,
                "TrN_Waluta", "", "MAG_Symbol", "", "TrN_Lines", 0) { }

            public NaglowkiRow NewNaglowkiRow() { return (NaglowkiRow)NewRow(); }

            public void AddNaglowkiRow(NaglowkiRow row) { Rows.Add(row); }
        }

        public class NaglowkiRow : DataRow
        {
            internal NaglowkiRow(DataRowBuilder rb) : base(rb) { }

            public int TrN_TrNID { get { return (int)this["TrN_TrNID"]; } set { this["TrN_TrNID"] = value; } }
            public int TrN_Numer { get { return (int)this["TrN_Numer"]; } set { this["TrN_Numer"] = value; } }
            public string TrN_NumerPelny { get { return (string)this["TrN_NumerPelny"]; } set { this["TrN_NumerPelny"] = value; } }
            public string TrN_Seria { get { return (string)this["TrN_Seria"]; } set { this["TrN_Seria"] = value; } }
            public DateTime TrN_DataDok { get { return (DateTime)this["TrN_DataDok"]; } set { this["TrN_DataDok"] = value; } }
            public DateTime TrN_DataOpe { get { return (DateTime)this["TrN_DataOpe"]; } set { this["TrN_DataOpe"] = value; } }
            public DateTime TrN_DataWys { get { return (DateTime)this["TrN_DataWys"]; } set { this["TrN_DataWys"] = value; } }
            public DateTime TrN_Termin { get { return (DateTime)this["TrN_Termin"]; } set { this["TrN_Termin"] = value; } }
            public int TrN_Rok { get { return (int)this["TrN_Rok"]; } set { this["TrN_Rok"] = value; } }
            public int TrN_Miesiac { get { return (int)this["TrN_Miesiac"]; } set { this["TrN_Miesiac"] = value; } }
            public int TrN_TypNB { get { return (int)this["TrN_TypNB"]; } set { this["TrN_TypNB"] = value; } }
            public string TrN_Opis { get { return (string)this["TrN_Opis"]; } set { this["TrN_Opis"] = value; } }
            public int TrN_PodId { get { return (int)this["TrN_PodId"]; } set { this["TrN_PodId"] = value; } }
            public string TrN_PodmiotGLN { get { return (string)this["TrN_PodmiotGLN"]; } set { this["TrN_PodmiotGLN"] = value; } }
            public string TrN_PodNipKraj { get { return (string)this["TrN_PodNipKraj"]; } set { this["TrN_PodNipKraj"] = value; } }
            public string TrN_PodNipE { get { return (string)this["TrN_PodNipE"]; } set { this["TrN_PodNipE"] = value; } }
            public string TrN_PodKod { get { return (string)this["TrN_PodKod"]; } set { this["TrN_PodKod"] = value; } }
            public int TrN_FPlId { get { return (int)this["TrN_FPlId"]; } set { this["TrN_FPlId"] = value; } }
            public int TrN_DdfId { get { return (int)this["TrN_DdfId"]; } set { this["TrN_DdfId"] = value; } }
            public string TrN_ExtId { get { return (string)this["TrN_ExtId"]; } set { this["TrN_ExtId"] = value; } }
            public int TrN_Korekta { get { return (int)this["TrN_Korekta"]; } set { this["TrN_Korekta"] = value; } }
            public int TrN_ZwrIdOpt { get { return (int)this["TrN_ZwrIdOpt"]; } set { this["TrN_ZwrIdOpt"] = value; } }
            public string TrN_Waluta { get { return (string)this["TrN_Waluta"]; } set { this["TrN_Waluta"] = value; } }
            public string MAG_Symbol { get { return (string)this["MAG_Symbol"]; } set { this["MAG_Symbol"] = value; } }
            public int TrN_Lines { get { return (int)this["TrN_Lines"]; } set { this["TrN_Lines"] = value; } }
        }

        public class KorektaZamowieniaDataTable : DataTable { }

        public class FsDoKorektyDataTable : DataTable { }

        public class FakturyDataTable : DataTable { }

        public class ListaTrnDataTable : DataTable { }
    }
}
