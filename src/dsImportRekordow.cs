using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace DokumentLibrary
{
    /// <summary>
    /// Base of the datasets of scheme kinds 2, 5-9: each imports its records from the source's
    /// export table dbo.&lt;nazwa&gt;ImpView into the ERP's table cdn.&lt;nazwa&gt;.
    /// </summary>
    public abstract class dsImportRekordow : DataSet
    {
        private readonly string nazwa;

        protected dsImportRekordow(string nazwa)
        {
            this.nazwa = nazwa;
            DataSetName = "ds" + nazwa;
        }

        /// <summary>
        /// Reads the source's records, keeps those whose columns match parms ("name=value;..."),
        /// and writes them into the ERP.
        /// </summary>
        protected void importuj(string parms, string klucz)
        {
            DataTable t = Tables.Contains(nazwa) ? Tables[nazwa] : Tables.Add(nazwa);
            t.Clear();
            new SqlDataAdapter("select * from dbo." + nazwa + "ImpView", Erp.remoteConn).Fill(t);
            foreach (string para in (parms ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] nv = para.Split(new[] { '=' }, 2);
                if (nv.Length < 2 || !t.Columns.Contains(nv[0])) continue;
                foreach (DataRow row in t.Select())
                {
                    if (Convert.ToString(row[nv[0]], CultureInfo.InvariantCulture) != nv[1])
                        row.Delete();
                }
            }
            t.AcceptChanges();
            zapisz(t, klucz);
        }

        /// <summary>
        /// Inserts the table's rows into cdn.&lt;nazwa&gt;; with klucz, only those whose key the ERP lacks.
        /// </summary>
        protected void zapisz(DataTable t, string klucz)
        {
            foreach (DataRow row in t.Rows)
            {
                if (klucz != null && Convert.ToInt32(SqlZapis.wykonaj(Erp.conn, "select count(*) from cdn." + nazwa + " where " + klucz + " = @p0", row[klucz])) > 0)
                    continue;
                SqlZapis.wstaw(Erp.conn, "cdn." + nazwa, null, SqlZapis.pary(row));
            }
        }
    }
}
