/*
 * Describes import schemes as rows of one typed table. Each row records what a scheme imports and
 * the kind of source, plus the server, database, login fields, Isc_Parm4 and file extension that
 * locate the source. getSchematEDI builds a ready scheme for EDI files, and ParmsParser normalises
 * the parameter strings that schemes carry. ImportResoult carries the code, message and count
 * reported for one imported file.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DokumentLibrary
{
    /// <summary>
    /// Import schemes: what a scheme imports (Isc_Rodzaj), from what kind of source (Isc_Typ) and
    /// where the source is.
    /// </summary>
    public class dsSchematyImportu : DataSet
    {
        /// <summary>
        /// Isc_Typ holds these values as ints; for example, getSchematEDI stores ECOD as 2.
        /// </summary>
        public enum TypSchematu { SQL = 1, ECOD = 2, PCMarket = 3, iPos = 4, Unifactor = 12 }

        private ImportSchematDataTable tableImportSchemat;

        public dsSchematyImportu()
        {
            DataSetName = "dsSchematyImportu";
            tableImportSchemat = new ImportSchematDataTable();
            Tables.Add(tableImportSchemat);
        }

        public ImportSchematDataTable ImportSchemat { get { return tableImportSchemat; } }

        /// <summary>
        /// The documents scheme for ECOD (EDI) files.
        /// </summary>
        public static ImportSchematRow getSchematEDI()
        {
            // Each call builds a new dataset and returns its only row, so every caller gets its
            // own scheme row. Isc_Rodzaj 1 is the documents kind.
            dsSchematyImportu ds = new dsSchematyImportu();
            ImportSchematRow row = ds.ImportSchemat.NewImportSchematRow();
            row.Isc_Name = "EDI";
            row.Isc_Rodzaj = 1;
            row.Isc_Typ = (int)TypSchematu.ECOD;
            row.Isc_FileExt = "xml";
            ds.ImportSchemat.AddImportSchematRow(row);
            return row;
        }

        /// <summary>
        /// Normalises "name=value" pairs: ';'-separated, trimmed, empty ones dropped.
        /// </summary>
        public static string ParmsParser(string parms)
        {
            List<string> ret = new List<string>();
            // Worked trace: " a = 1 ; ;b=2=3; c " gives a=1;b=2=3;c. The blank piece is dropped,
            // splitting at the first '=' only keeps b's value whole, and a piece with no '=' is
            // simply trimmed. A null input gives an empty result, and a bare "=" is dropped.
            foreach (string para in (parms ?? "").Split(';'))
            {
                string[] nv = para.Split(new[] { '=' }, 2);
                string p = nv.Length == 2 ? nv[0].Trim() + "=" + nv[1].Trim() : para.Trim();
                if (p != "" && p != "=") ret.Add(p);
            }
            return string.Join(";", ret);
        }

        /// <summary>
        /// The outcome of importing one file.
        /// </summary>
        public class ImportResoult
        {
            /// <summary>
            /// SaveAfterFileInfo copies Kod, Komunikat and Ilosc into the columns of the same names
            /// in a dsPobieraniePlikow row.
            /// </summary>
            public int Kod;
            public string Komunikat;
            public int Ilosc;

            public ImportResoult(int kod, string komunikat, int ilosc)
            {
                Kod = kod;
                Komunikat = komunikat;
                Ilosc = ilosc;
            }
        }

        public class ImportSchematDataTable : TypedTable<ImportSchematRow>
        {
            public ImportSchematDataTable() : base("ImportSchemat", "Isc_Id", 0, "Isc_Name", "", "Isc_Rodzaj", 0, "Isc_Typ", 0,
                "Isc_Kierunek", 0, "Isc_Serwer", "", "Isc_DB", "", "Isc_User", "", "Isc_Passwd", "", "Isc_Parm4", "", "Isc_FileExt", "") { }

            public ImportSchematRow NewImportSchematRow() { return (ImportSchematRow)NewRow(); }

            public void AddImportSchematRow(ImportSchematRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Typed access to a scheme row. The getters cast directly, so a DBNull value throws
        /// InvalidCastException.
        /// </summary>
        public class ImportSchematRow : DataRow
        {
            internal ImportSchematRow(DataRowBuilder rb) : base(rb) { }

            public int Isc_Id { get { return (int)this["Isc_Id"]; } set { this["Isc_Id"] = value; } }
            public string Isc_Name { get { return (string)this["Isc_Name"]; } set { this["Isc_Name"] = value; } }
            public int Isc_Rodzaj { get { return (int)this["Isc_Rodzaj"]; } set { this["Isc_Rodzaj"] = value; } }
            public int Isc_Typ { get { return (int)this["Isc_Typ"]; } set { this["Isc_Typ"] = value; } }
            public int Isc_Kierunek { get { return (int)this["Isc_Kierunek"]; } set { this["Isc_Kierunek"] = value; } }
            public string Isc_Serwer { get { return (string)this["Isc_Serwer"]; } set { this["Isc_Serwer"] = value; } }
            public string Isc_DB { get { return (string)this["Isc_DB"]; } set { this["Isc_DB"] = value; } }
            public string Isc_User { get { return (string)this["Isc_User"]; } set { this["Isc_User"] = value; } }
            public string Isc_Passwd { get { return (string)this["Isc_Passwd"]; } set { this["Isc_Passwd"] = value; } }
            public string Isc_Parm4 { get { return (string)this["Isc_Parm4"]; } set { this["Isc_Parm4"] = value; } }
            public string Isc_FileExt { get { return (string)this["Isc_FileExt"]; } set { this["Isc_FileExt"] = value; } }
        }
    }
}
