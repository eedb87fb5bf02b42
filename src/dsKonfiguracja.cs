using System;
using System.Data;
using System.IO;

namespace DokumentLibrary
{
    /// <summary>
    /// The library's configuration, kept as XML at getPath(): how the units of measure of the
    /// documents map to the ERP's.
    /// </summary>
    public class dsKonfiguracja : DataSet
    {
        public DataTable JednostkiMiary;

        public dsKonfiguracja()
        {
            DataSetName = "dsKonfiguracja";
            JednostkiMiary = Tables.Add("JednostkiMiary");
            JednostkiMiary.Columns.Add("Jm", typeof(string));
            JednostkiMiary.Columns.Add("JmErp", typeof(string));
        }

        public static string getPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dsKonfiguracja.xml");
        }

        /// <summary>
        /// The configuration read from path, or null when there is no such file.
        /// </summary>
        public static dsKonfiguracja Deserializuj(string path)
        {
            if (!File.Exists(path))
                return null;
            dsKonfiguracja konf = new dsKonfiguracja();
            konf.ReadXml(path);
            return konf;
        }

        /// <summary>
        /// The ERP's unit for a document's unit; a unit the table lacks stays as it is.
        /// </summary>
        public string getJM(string jm)
        {
            foreach (DataRow row in JednostkiMiary.Rows)
            {
                if (row["Jm"].ToString() == jm)
                    return row["JmErp"].ToString();
            }
            return jm;
        }
    }
}
