using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DokumentLibrary
{
    /// <summary>
    /// Writes records into the ERP's tables with their values as parameters.
    /// </summary>
    public static class SqlZapis
    {
        /// <summary>
        /// Runs sql with the values as @p0, @p1, ...
        /// </summary>
        public static object wykonaj(SqlConnection conn, string sql, params object[] wartosci)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < wartosci.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, wartosci[i] ?? DBNull.Value);
            return cmd.ExecuteScalar();
        }

        /// <summary>
        /// Inserts one record given as column/value pairs; returns the new id when idKolumna names
        /// the table's identity column, else 0.
        /// </summary>
        public static int wstaw(SqlConnection conn, string tabela, string idKolumna, params object[] kolumnyWartosci)
        {
            List<string> kolumny = new List<string>();
            List<string> parametry = new List<string>();
            List<object> wartosci = new List<object>();
            for (int i = 0; i < kolumnyWartosci.Length; i += 2)
            {
                kolumny.Add((string)kolumnyWartosci[i]);
                parametry.Add("@p" + wartosci.Count);
                wartosci.Add(kolumnyWartosci[i + 1]);
            }
            string sql = "insert into " + tabela + " (" + string.Join(", ", kolumny) + ") values (" + string.Join(", ", parametry) + ")";
            if (idKolumna == null)
            {
                wykonaj(conn, sql, wartosci.ToArray());
                return 0;
            }
            return Convert.ToInt32(wykonaj(conn, sql + "; select max(" + idKolumna + ") from " + tabela, wartosci.ToArray()));
        }

        /// <summary>
        /// The row's columns and values as pairs for wstaw, leaving out the given columns.
        /// </summary>
        public static object[] pary(DataRow row, params string[] bez)
        {
            List<object> ret = new List<object>();
            foreach (DataColumn c in row.Table.Columns)
            {
                if (Array.Exists(bez, b => string.Equals(b, c.ColumnName, StringComparison.OrdinalIgnoreCase))) continue;
                ret.Add(c.ColumnName);
                ret.Add(row[c]);
            }
            return ret.ToArray();
        }
    }
}
