/*
 * Holds VAT register and journal entry data and writes it into the ERP tables under CDN.
 * importUnifactor fills VatNag and VatElem, and the shared contractor table, from a
 * semicolon-separated file. saveVatToOptima and saveDekToOptima choose header rows and pass them,
 * with a per-record write action, to zapiszPorcjami, which wraps the writes in transactions. Each
 * header is inserted before its lines so that its new ERP id can be stored on them. Each written
 * header is then logged with dodajImportDoLoga against the session. The nested typed tables define
 * the columns and defaults of each table, and the instance constructor registers every one of
 * them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Biblioteka;

namespace DokumentLibrary
{
    /// <summary>
    /// What an import session imports; the numbers are the scheme kinds of uruchomSchemat.
    /// </summary>
    public enum RodzajImportu { Vat = 3, Dekrety = 4 }

    public partial class dsKsiegowosc
    {
        /// <summary>
        /// State of a logged record; -1 in dbo.ImpElem means withdrawn.
        /// </summary>
        public enum StanImportu { zaimportowany = 1, poniety = 2 }

        static dsKsiegowosc()
        {
            VatNagSelect = "select * from dbo.VatNagImpView";
            VatElemSelect = "select * from dbo.VatElemImpView where VaT_VaNID in (select VaN_VaNID from dbo.VatNagImpView)";
            VatNagSelect2 = "select * from dbo.VatNagImpView2";
            VatElemSelect2 = "select * from dbo.VatElemImpView";
            AgrRodzaj = "select DeN_Kategoria as Symbol, count(*) as Ilosc from dbo.DekNagImpView";
            AgrDziennik = "select DeN_Dziennik as Symbol, count(*) as Ilosc from dbo.DekNagImpView ";
            DataOstKsiCzystego = "select max(DeN_DataDok) from CDN.DekretyNag";
            DekNagSelect = "select * from dbo.DekNagImpView";
            // Pairs each entry id with an account from dbo.KontaImpView that has no matching
            // Acc_Numer in CDN.Konta; the two columns match the BledneKonta table.
            // WarunekBlednychKont is the same condition written as a bracketed id subquery.
            LISTABLEDNYCHKONT = "select DeN_DeNId, Konto from dbo.KontaImpView where Konto NOT IN (select Acc_Numer from CDN.Konta)";
            WarunekBlednychKont = "(select DeN_DeNId from dbo.KontaImpView where Konto NOT IN (select Acc_Numer from CDN.Konta))";
            DekElemSelect = "select * from dbo.DekElemImpView";
            DekElemSelectAgregowane = "select * from dbo.DekElemAgrImpView";
            MapowanieSelect = "select * from dbo.Mapowanie";
            MapowanieUpdate = "update dbo.Mapowanie set Map_Dziennik = @Dziennik, Map_Symbole = @Symbole where Map_Id = @Id";
            MapowanieDelete = "delete from dbo.Mapowanie where Map_Id = @Id";
            MapowanieAdd = "insert into dbo.Mapowanie (Map_Typ, Map_Dziennik, Map_Symbole) values (@Typ, @Dziennik, @Symbole)";
        }

        /// <summary>
        /// Registers the eleven typed tables, keeping each one both in its field and in Tables.
        /// </summary>
        public dsKsiegowosc()
        {
            DataSetName = "dsKsiegowosc";
            Tables.Add(tableVatNag = new VatNagDataTable());
            Tables.Add(tableVatElem = new VatElemDataTable());
            Tables.Add(tableDekNag = new DekNagDataTable());
            Tables.Add(tableDekElem = new DekElemDataTable());
            Tables.Add(tableImportElem = new ImportElemDataTable());
            Tables.Add(tableSymbole = new SymboleDataTable());
            Tables.Add(tableMapowanie = new MapowanieDataTable());
            Tables.Add(tableKategorie = new KategorieDataTable());
            Tables.Add(tableRejestry = new RejestryDataTable());
            Tables.Add(tableId = new IdDataTable());
            Tables.Add(tableBledneKonta = new BledneKontaDataTable());
        }

        /// <summary>
        /// Writes VatNag with its VatElem lines into the ERP, each record logged in the session;
        /// porcje records share a transaction (0: all of them), or each its own when zapisKazdego.
        /// </summary>
        public void saveVatToOptima(int sesja, int porcje, bool zapisKazdego, dsSchematyImportu.ImportSchematRow schemat)
        {
            // Select() returns the rows as an array, so the list is a snapshot of VatNag taken
            // before any write starts.
            List<DataRow> rekordy = new List<DataRow>(VatNag.Select());
            zapiszPorcjami(rekordy, porcje, zapisKazdego, r =>
            {
                VatNagRow nag = (VatNagRow)r;
                // The header is written first because the int returned for it becomes VaT_VaNID of
                // each line. VaN_DeklRokMies is stored in the ERP column VaN_RokMies.
                int id = SqlZapis.wstaw(Erp.conn, "CDN.VatNag", "VaN_VaNID", "VaN_RokMies", nag.VaN_DeklRokMies, "VaN_Rejestr", nag.VaN_Rejestr,
                    "VaN_Typ", nag.VaN_Typ, "VaN_Dokument", nag.VaN_Dokument, "VaN_IdentKsieg", nag.VaN_IdentKsieg, "VaN_DataWys", nag.VaN_DataWys,
                    "VaN_KntNIP", nag.VaN_KntNIP, "VaN_KntNazwa", nag.VaN_KntNazwa);
                // Lines are found by the local VaN_VaNID, while the ERP lines get the returned id.
                // A header with no lines is still written and logged.
                foreach (VatElemRow e in VatElem.Select("VaT_VaNID = " + nag.VaN_VaNID))
                    SqlZapis.wstaw(Erp.conn, "CDN.VatElem", null, "VaT_VaNID", id, "VaT_Stawka", e.VaT_Stawka, "VaT_Netto", e.VaT_Netto, "VaT_VAT", e.VaT_VAT);
                // Because logging comes after the line inserts, a record is logged only when all
                // of its inserts succeeded. The log entry ties the local id to the ERP id.
                dodajImportDoLoga(RodzajImportu.Vat, nag.VaN_VaNID, id, sesja, StanImportu.zaimportowany);
            });
        }

        /// <summary>
        /// Writes the DekNag records of the chosen kind, journal and dates (at most ile when ile &gt; 0)
        /// with their DekElem lines into the ERP, the journal mapped through getMapDziennik.
        /// </summary>
        public void saveDekToOptima(int sesja, int paczka, bool sesjaPoKazdym, int ile, string rodzaj, string rejestr, DateTime dataOd, DateTime dataDo, bool rozliczaj)
        {
            List<DataRow> rekordy = new List<DataRow>();
            foreach (DekNagRow nag in DekNag)
            {
                // A positive ile caps the accepted records, so ile = 3 stops after the third
                // match; zero or a negative value means no cap. The check runs before the filters,
                // so skipped records do not count toward the cap.
                if (ile > 0 && rekordy.Count >= ile) break;
                // A null or empty rodzaj or rejestr turns that filter off; otherwise the match is
                // exact and case-sensitive.
                if ((rodzaj ?? "") != "" && nag.DeN_Kategoria != rodzaj) continue;
                if ((rejestr ?? "") != "" && nag.DeN_Dziennik != rejestr) continue;
                // Only the date parts are compared, and both ends are inclusive. With dataOd and
                // dataDo on the same day, an entry at 23:59 that day still passes.
                if (nag.DeN_DataDok.Date < dataOd.Date || nag.DeN_DataDok.Date > dataDo.Date) continue;
                rekordy.Add(nag);
            }
            zapiszPorcjami(rekordy, paczka, sesjaPoKazdym, r =>
            {
                DekNagRow nag = (DekNagRow)r;
                // DeN_IdentKsieg joins DeN_KodDowodu, DeN_NrDowodu, DeN_Miesiac and DeN_Rok with
                // '/', with no zero padding. For example, FV, 12, 3 and year R give FV/12/3/R. The
                // journal is translated through getMapDziennik, and rozliczaj is stored on every
                // header.
                int id = SqlZapis.wstaw(Erp.conn, "CDN.DekretyNag", "DeN_DeNId", "DeN_Dziennik", getMapDziennik(nag.DeN_Dziennik, RodzajImportu.Dekrety),
                    "DeN_IdentKsieg", nag.DeN_KodDowodu + "/" + nag.DeN_NrDowodu + "/" + nag.DeN_Miesiac + "/" + nag.DeN_Rok,
                    "DeN_DataDok", nag.DeN_DataDok, "DeN_Dokument", nag.DeN_Dokument, "DeN_Opis", nag.DeN_Opis, "DeN_Rozliczaj", rozliczaj);
                // Lines are matched on the local DeN_DeNId, and each one is written with the ERP
                // header id.
                foreach (DekElemRow e in DekElem.Select("DeE_DeNId = " + nag.DeN_DeNId))
                    SqlZapis.wstaw(Erp.conn, "CDN.DekretyElem", null, "DeE_DeNId", id, "DeE_KontoWn", e.DeE_KontoWn, "DeE_KontoMa", e.DeE_KontoMa,
                        "DeE_Kwota", e.DeE_Kwota, "DeE_Opis", e.DeE_Opis);
                dodajImportDoLoga(RodzajImportu.Dekrety, nag.DeN_DeNId, id, sesja, StanImportu.zaimportowany);
            });
        }

        /// <summary>
        /// Runs zapisz for each record inside explicit transactions on Erp.conn, with wPorcji
        /// records per transaction. With 5 records and porcja 2, BEGIN comes before records 1, 3
        /// and 5 and COMMIT after 2 and 4; the closing check then commits record 5 alone. On any
        /// exception the open batch is rolled back and earlier commits stay. The remaining records
        /// are not written, and the error is logged rather than rethrown.
        /// </summary>
        private void zapiszPorcjami(List<DataRow> rekordy, int porcja, bool kazdy, Action<DataRow> zapisz)
        {
            // kazdy forces one record per transaction, and a porcja of 0 or less puts every record
            // in one. With int.MaxValue, ++n % wPorcji stays non-zero, so only the closing check
            // commits.
            int wPorcji = kazdy ? 1 : (porcja > 0 ? porcja : int.MaxValue);
            int n = 0;
            try
            {
                foreach (DataRow r in rekordy)
                {
                    // A transaction opens whenever n is a multiple of wPorcji, that is, before the
                    // first record of each batch. An empty list therefore opens none.
                    if (n % wPorcji == 0) SqlZapis.wykonaj(Erp.conn, "BEGIN TRANSACTION");
                    zapisz(r);
                    if (++n % wPorcji == 0) SqlZapis.wykonaj(Erp.conn, "COMMIT TRANSACTION");
                }
                // Commits the last, partial batch; when the count divides evenly, the loop has
                // already committed it.
                if (n % wPorcji != 0) SqlZapis.wykonaj(Erp.conn, "COMMIT TRANSACTION");
            }
            catch (Exception ex)
            {
                Log.LogAdd("Błąd podczas zapisu do Optimy, porcja wycofana: " + ex, 0, "");
                SqlZapis.wykonaj(Erp.conn, "ROLLBACK TRANSACTION");
            }
        }

        public void usunVatOptima(int id)
        {
            SqlZapis.wykonaj(Erp.conn, "delete from CDN.VatElem where VaT_VaNID = @p0; delete from CDN.VatNag where VaN_VaNID = @p0", id);
        }

        public void usunDekretOptima(int id)
        {
            SqlZapis.wykonaj(Erp.conn, "delete from CDN.DekretyElem where DeE_DeNId = @p0; delete from CDN.DekretyNag where DeN_DeNId = @p0", id);
        }

        /// <summary>
        /// Reads a Unifactor file: the lines that share Numer make one VatNag record, each line one
        /// VatElem; each NIP one contractor, its code being the NIP.
        /// </summary>
        public void importUnifactor(string filePath, dsSchematyImportu.ImportSchematRow schemat)
        {
            // All three tables are cleared first, including the contractor table of
            // Erp.ERP.kontrahenci. A missing file therefore leaves them empty, and a run holds
            // only the rows of this file.
            VatNag.Clear();
            VatElem.Clear();
            dsKontrahenci.KontrahenciDataTable kontrahenci = Erp.ERP.kontrahenci.Kontrahenci;
            kontrahenci.Clear();
            if (!File.Exists(filePath))
            {
                Log.LogAdd("Brak pliku do importu: " + filePath, 0, "");
                return;
            }
            Dictionary<string, VatNagRow> numery = new Dictionary<string, VatNagRow>();
            // The whole file is read as UTF-8. The first line is skipped as a header, and blank
            // lines are skipped as well.
            string[] lines = File.ReadAllLines(filePath, Encoding.UTF8);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Trim() == "") continue;
                // Fields by position: 0 VaN_Dokument and VaN_IdentKsieg, 1 VaN_DataWys as
                // yyyy-MM-dd, 2 VaN_DeklRokMies, 3 VaN_Rejestr, 4 VaN_Typ, 5 VaN_KntNIP, 6
                // VaN_KntNazwa, and 7 to 9 VaT_Stawka, VaT_Netto and VaT_VAT. A line with fewer
                // than ten fields throws.
                string[] f = lines[i].Split(';');
                VatNagRow nag;
                // The header is built from the first line with a given number. Later lines with
                // that number only add a VatElem, and their fields 1 to 6 are not read.
                if (!numery.TryGetValue(f[0], out nag))
                {
                    nag = VatNag.NewVatNagRow();
                    // Ids follow the order of first appearance, so the third distinct number gets
                    // 3. This holds because VatNag was cleared and only this loop adds rows.
                    nag.VaN_VaNID = VatNag.Count + 1;
                    nag.VaN_Dokument = f[0];
                    nag.VaN_IdentKsieg = f[0];
                    nag.VaN_DataWys = DateTime.ParseExact(f[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    nag.VaN_DeklRokMies = int.Parse(f[2]);
                    nag.VaN_Rejestr = f[3];
                    nag.VaN_Typ = int.Parse(f[4]);
                    nag.VaN_KntNIP = f[5];
                    nag.VaN_KntNazwa = f[6];
                    VatNag.AddVatNagRow(nag);
                    numery.Add(f[0], nag);
                }
                VatElemRow e = VatElem.NewVatElemRow();
                e.VaT_VaNID = nag.VaN_VaNID;
                // With the invariant culture, '.' is the decimal separator and ',' is a group
                // separator. So 100.50 reads as one hundred and a half, while 100,50 reads as
                // 10050.
                e.VaT_Stawka = decimal.Parse(f[7], CultureInfo.InvariantCulture);
                e.VaT_Netto = decimal.Parse(f[8], CultureInfo.InvariantCulture);
                e.VaT_VAT = decimal.Parse(f[9], CultureInfo.InvariantCulture);
                VatElem.AddVatElemRow(e);
                // Single quotes are doubled for the filter expression. A contractor is added once
                // per NIP, with the NIP in the first two columns and the name in the third.
                if (kontrahenci.Select("Knt_Kod = '" + f[5].Replace("'", "''") + "'").Length == 0)
                    kontrahenci.Rows.Add(f[5], f[5], f[6]);
            }
        }

        /// <summary>
        /// Columns are passed to TypedTable as pairs of name and default value. NewVatNagRow and
        /// AddVatNagRow are typed wrappers over NewRow and Rows.Add.
        /// </summary>
        public class VatNagDataTable : TypedTable<VatNagRow>
        {
            public VatNagDataTable() : base("VatNag", "VaN_VaNID", 0, "VaN_DeklRokMies", 0, "VaN_Rejestr", "", "VaN_Typ", 0, "VaN_Dokument", "",
                "VaN_IdentKsieg", "", "VaN_DataWys", DateTime.Today, "VaN_KntNIP", "", "VaN_KntNazwa", "") { }

            public VatNagRow NewVatNagRow() { return (VatNagRow)NewRow(); }

            public void AddVatNagRow(VatNagRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Typed access to a VatNag row. Each getter casts the stored value directly, so a DBNull
        /// in a column throws InvalidCastException.
        /// </summary>
        public class VatNagRow : DataRow
        {
            internal VatNagRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// The local id: VatElem rows point to it through VaT_VaNID, and it is logged next to
            /// the ERP id.
            /// </summary>
            public int VaN_VaNID { get { return (int)this["VaN_VaNID"]; } set { this["VaN_VaNID"] = value; } }
            public int VaN_DeklRokMies { get { return (int)this["VaN_DeklRokMies"]; } set { this["VaN_DeklRokMies"] = value; } }
            public string VaN_Rejestr { get { return (string)this["VaN_Rejestr"]; } set { this["VaN_Rejestr"] = value; } }
            public int VaN_Typ { get { return (int)this["VaN_Typ"]; } set { this["VaN_Typ"] = value; } }
            public string VaN_Dokument { get { return (string)this["VaN_Dokument"]; } set { this["VaN_Dokument"] = value; } }
            public string VaN_IdentKsieg { get { return (string)this["VaN_IdentKsieg"]; } set { this["VaN_IdentKsieg"] = value; } }
            public DateTime VaN_DataWys { get { return (DateTime)this["VaN_DataWys"]; } set { this["VaN_DataWys"] = value; } }
            public string VaN_KntNIP { get { return (string)this["VaN_KntNIP"]; } set { this["VaN_KntNIP"] = value; } }
            public string VaN_KntNazwa { get { return (string)this["VaN_KntNazwa"]; } set { this["VaN_KntNazwa"] = value; } }
        }

        /// <summary>
        /// Lines of a VatNag record, linked by VaT_VaNID; the three amounts default to 0m.
        /// </summary>
        public class VatElemDataTable : TypedTable<VatElemRow>
        {
            public VatElemDataTable() : base("VatElem", "VaT_VaNID", 0, "VaT_Stawka", 0m, "VaT_Netto", 0m, "VaT_VAT", 0m) { }

            public VatElemRow NewVatElemRow() { return (VatElemRow)NewRow(); }

            public void AddVatElemRow(VatElemRow row) { Rows.Add(row); }
        }

        public class VatElemRow : DataRow
        {
            internal VatElemRow(DataRowBuilder rb) : base(rb) { }

            public int VaT_VaNID { get { return (int)this["VaT_VaNID"]; } set { this["VaT_VaNID"] = value; } }
            public decimal VaT_Stawka { get { return (decimal)this["VaT_Stawka"]; } set { this["VaT_Stawka"] = value; } }
            public decimal VaT_Netto { get { return (decimal)this["VaT_Netto"]; } set { this["VaT_Netto"] = value; } }
            public decimal VaT_VAT { get { return (decimal)this["VaT_VAT"]; } set { this["VaT_VAT"] = value; } }
        }

        /// <summary>
        /// Journal entry headers read by saveDekToOptima. DeN_DeNId links the DekElem lines, and
        /// DeN_KodDowodu, DeN_NrDowodu, DeN_Miesiac and DeN_Rok together form the ERP
        /// DeN_IdentKsieg.
        /// </summary>
        public class DekNagDataTable : TypedTable<DekNagRow>
        {
            public DekNagDataTable() : base("DekNag", "DeN_DeNId", 0, "DeN_KodDowodu", "", "DeN_NrDowodu", 0, "DeN_Miesiac", 0, "DeN_Rok", 0,
                "DeN_Kategoria", "", "DeN_Dziennik", "", "DeN_DataDok", DateTime.Today, "DeN_Dokument", "", "DeN_Opis", "") { }
        }

        public class DekNagRow : DataRow
        {
            internal DekNagRow(DataRowBuilder rb) : base(rb) { }

            public int DeN_DeNId { get { return (int)this["DeN_DeNId"]; } set { this["DeN_DeNId"] = value; } }
            public string DeN_KodDowodu { get { return (string)this["DeN_KodDowodu"]; } set { this["DeN_KodDowodu"] = value; } }
            public int DeN_NrDowodu { get { return (int)this["DeN_NrDowodu"]; } set { this["DeN_NrDowodu"] = value; } }
            public int DeN_Miesiac { get { return (int)this["DeN_Miesiac"]; } set { this["DeN_Miesiac"] = value; } }
            public int DeN_Rok { get { return (int)this["DeN_Rok"]; } set { this["DeN_Rok"] = value; } }
            public string DeN_Kategoria { get { return (string)this["DeN_Kategoria"]; } set { this["DeN_Kategoria"] = value; } }
            public string DeN_Dziennik { get { return (string)this["DeN_Dziennik"]; } set { this["DeN_Dziennik"] = value; } }
            public DateTime DeN_DataDok { get { return (DateTime)this["DeN_DataDok"]; } set { this["DeN_DataDok"] = value; } }
            public string DeN_Dokument { get { return (string)this["DeN_Dokument"]; } set { this["DeN_Dokument"] = value; } }
            public string DeN_Opis { get { return (string)this["DeN_Opis"]; } set { this["DeN_Opis"] = value; } }
        }

        /// <summary>
        /// Lines of a DekNag entry, linked by DeE_DeNId, each carrying DeE_KontoWn, DeE_KontoMa and
        /// DeE_Kwota.
        /// </summary>
        public class DekElemDataTable : TypedTable<DekElemRow>
        {
            public DekElemDataTable() : base("DekElem", "DeE_DeNId", 0, "DeE_KontoWn", "", "DeE_KontoMa", "", "DeE_Kwota", 0m, "DeE_Opis", "") { }
        }

        public class DekElemRow : DataRow
        {
            internal DekElemRow(DataRowBuilder rb) : base(rb) { }

            public int DeE_DeNId { get { return (int)this["DeE_DeNId"]; } set { this["DeE_DeNId"] = value; } }
            public string DeE_KontoWn { get { return (string)this["DeE_KontoWn"]; } set { this["DeE_KontoWn"] = value; } }
            public string DeE_KontoMa { get { return (string)this["DeE_KontoMa"]; } set { this["DeE_KontoMa"] = value; } }
            public decimal DeE_Kwota { get { return (decimal)this["DeE_Kwota"]; } set { this["DeE_Kwota"] = value; } }
            public string DeE_Opis { get { return (string)this["DeE_Opis"]; } set { this["DeE_Opis"] = value; } }
        }

        /// <summary>
        /// Import log rows with eleven columns. ImportElemRow exposes six of them as properties;
        /// the other five are reached by column name.
        /// </summary>
        public class ImportElemDataTable : TypedTable<ImportElemRow>
        {
            public ImportElemDataTable() : base("ImportElem", "ImE_Id", 0, "ImE_ImpId", 0, "ImE_RemoteId", 0, "ImE_OptimaId", 0, "ImE_Stan", 0,
                "ImE_Rok", 0, "ImE_Miesiac", 0, "IdentyfikatorKsiegowy", "", "ImE_TSImport", DateTime.Today, "ImE_TSOptima", DateTime.Today, "NewDokId", 0) { }
        }

        public class ImportElemRow : DataRow
        {
            internal ImportElemRow(DataRowBuilder rb) : base(rb) { }

            public int ImE_Id { get { return (int)this["ImE_Id"]; } set { this["ImE_Id"] = value; } }
            public int ImE_OptimaId { get { return (int)this["ImE_OptimaId"]; } set { this["ImE_OptimaId"] = value; } }
            public string IdentyfikatorKsiegowy { get { return (string)this["IdentyfikatorKsiegowy"]; } set { this["IdentyfikatorKsiegowy"] = value; } }
            public DateTime ImE_TSImport { get { return (DateTime)this["ImE_TSImport"]; } set { this["ImE_TSImport"] = value; } }
            public DateTime ImE_TSOptima { get { return (DateTime)this["ImE_TSOptima"]; } set { this["ImE_TSOptima"] = value; } }
            public int NewDokId { get { return (int)this["NewDokId"]; } set { this["NewDokId"] = value; } }
        }

        public class SymboleDataTable : TypedTable<SymboleRow>
        {
            public SymboleDataTable() : base("Symbole", "Symbol", "") { }
        }

        public class SymboleRow : DataRow
        {
            internal SymboleRow(DataRowBuilder rb) : base(rb) { }

            public string Symbol { get { return (string)this["Symbol"]; } set { this["Symbol"] = value; } }
        }

        /// <summary>
        /// Rows of dbo.Mapowanie, whose columns match MapowanieSelect and the parameters of the
        /// update, delete and insert commands.
        /// </summary>
        public class MapowanieDataTable : TypedTable<MapowanieRow>
        {
            public MapowanieDataTable() : base("Mapowanie", "Map_Id", 0, "Map_Typ", 0, "Map_Dziennik", "", "Map_Symbole", "") { }

            public MapowanieRow NewMapowanieRow() { return (MapowanieRow)NewRow(); }

            public void AddMapowanieRow(MapowanieRow row) { Rows.Add(row); }
        }

        public class MapowanieRow : DataRow
        {
            internal MapowanieRow(DataRowBuilder rb) : base(rb) { }

            public int Map_Id { get { return (int)this["Map_Id"]; } set { this["Map_Id"] = value; } }
            public int Map_Typ { get { return (int)this["Map_Typ"]; } set { this["Map_Typ"] = value; } }
            public string Map_Dziennik { get { return (string)this["Map_Dziennik"]; } set { this["Map_Dziennik"] = value; } }
            public string Map_Symbole { get { return (string)this["Map_Symbole"]; } set { this["Map_Symbole"] = value; } }
        }

        /// <summary>
        /// Symbol and Ilosc match the column aliases of AgrRodzaj.
        /// </summary>
        public class KategorieDataTable : TypedTable<KategorieRow>
        {
            public KategorieDataTable() : base("Kategorie", "Symbol", "", "Nazwa", "", "Ilosc", 0) { }
        }

        public class KategorieRow : DataRow
        {
            internal KategorieRow(DataRowBuilder rb) : base(rb) { }

            public string Symbol { get { return (string)this["Symbol"]; } set { this["Symbol"] = value; } }
            public string Nazwa { get { return (string)this["Nazwa"]; } set { this["Nazwa"] = value; } }
            public int Ilosc { get { return (int)this["Ilosc"]; } set { this["Ilosc"] = value; } }
        }

        /// <summary>
        /// Symbol and Ilosc match the column aliases of AgrDziennik.
        /// </summary>
        public class RejestryDataTable : TypedTable<RejestryRow>
        {
            public RejestryDataTable() : base("Rejestry", "Symbol", "", "Ilosc", 0) { }
        }

        public class RejestryRow : DataRow
        {
            internal RejestryRow(DataRowBuilder rb) : base(rb) { }

            public string Symbol { get { return (string)this["Symbol"]; } set { this["Symbol"] = value; } }
            public int Ilosc { get { return (int)this["Ilosc"]; } set { this["Ilosc"] = value; } }
        }

        public class IdDataTable : TypedTable<IdRow>
        {
            public IdDataTable() : base("Id", "DeN_DeNId", 0) { }
        }

        public class IdRow : DataRow
        {
            internal IdRow(DataRowBuilder rb) : base(rb) { }

            public int DeN_DeNId { get { return (int)this["DeN_DeNId"]; } set { this["DeN_DeNId"] = value; } }
        }

        /// <summary>
        /// The columns match LISTABLEDNYCHKONT: an entry id and one account missing from CDN.Konta.
        /// An entry therefore appears once for each such account.
        /// </summary>
        public class BledneKontaDataTable : TypedTable<BledneKontaRow>
        {
            public BledneKontaDataTable() : base("BledneKonta", "DeN_DeNId", 0, "Konto", "") { }
        }

        public class BledneKontaRow : DataRow
        {
            internal BledneKontaRow(DataRowBuilder rb) : base(rb) { }

            public int DeN_DeNId { get { return (int)this["DeN_DeNId"]; } set { this["DeN_DeNId"] = value; } }
            public string Konto { get { return (string)this["Konto"]; } set { this["Konto"] = value; } }
        }
    }
}
