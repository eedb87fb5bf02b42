/*
 * Runs import schemas and manages the SQL connections they use. An Erp instance holds one data set
 * per module. uruchomSchemat logs and parses the parameters, points remoteConn at a connection for
 * the schema, then hands the schema to one module chosen by Isc_Rodzaj. The static conn is the
 * main connection, and remoteConn is either a connection of its own or the same object as conn, so
 * each close first compares the two references.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Data;
using Biblioteka;

namespace DokumentLibrary
{
    public class Erp
    {
        public dsDokument dokument = new dsDokument();
        public dsKontrahenci kontrahenci = new dsKontrahenci();
        public dsCrmTask taski = new dsCrmTask();
        public dsCechy cechy = new dsCechy();
        public dsPowiadomienia powiadomienia = new dsPowiadomienia();
        public dsRCP RCP = new dsRCP();
        public dsKsiegowosc ksiegowosc = new dsKsiegowosc();
        public dsKonfiguracja konfig = new dsKonfiguracja();


        /// <summary>
        /// Read by PolaczRemoteSql(schemat) when there is no open conn; if it is still null at that
        /// point, that call throws NullReferenceException.
        /// </summary>
        public static Erp ERP;
        public bool Biblioteka = false;

        public dsTowary towary = new dsTowary();
        public static SqlConnection conn = null;
        public static SqlConnection remoteConn = null;


        public virtual void LogIn()
        {

        }
        public virtual void LogOut()
        {

        }

        /// <summary>
        /// The base version opens nothing and returns false. PolaczRemoteSql copies conn into
        /// remoteConn right after calling it, so a schema only gets a connection from an override
        /// that sets conn.
        /// </summary>
        public virtual bool PolaczSql()
        {
            return false;
        }

        /// <summary>
        /// The base version returns a blank operator: Id 0 and empty Akronim and Nazwa.
        /// </summary>
        public virtual OperatorErp getOperator()
        {
            
            return new OperatorErp();
        }
        public class OperatorErp
        {
            public int Id = 0;
            public string Akronim = "";
            public string Nazwa = "";
        }
        /// <summary>
        /// An Isc_Rodzaj outside 1 to 9 only logs and connects, and no module runs. The parsed
        /// parms reach only towary, ksiegowosc, powiadomienia and RCP; kontrahenci and cechy get
        /// the schema alone.
        /// </summary>
        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, bool ekranposredni, bool import, bool procedura, string parms = "")
        {

            Log.LogAdd(schemat.Isc_Name + " rodzaj: " + schemat.Isc_Rodzaj + " parametry: " + parms, 3);
            parms = dsSchematyImportu.ParmsParser(parms);
            Log.LogAdd("Paramtry po parsowaniu " + parms, 4);
            // The connection is set up before dispatch and its result is ignored, so a module
            // still runs when no connection could be opened.
            PolaczRemoteSql(schemat);
            if (schemat.Isc_Rodzaj == 1)
            {
                dokument.importSchemat(schemat, pokazform, ekranposredni, import, procedura);
            }
            else if (schemat.Isc_Rodzaj == 5)
            {
                towary.uruchomSchemat(schemat, pokazform, ekranposredni, import, procedura, parms);
            }

            else if (schemat.Isc_Rodzaj == 6)
            {
                kontrahenci.UruchomSchemat(schemat);
            }
            else if (schemat.Isc_Rodzaj == 2)
            {
                taski.importSchemat(schemat, pokazform, ekranposredni, import, procedura);

            }
            else if (schemat.Isc_Rodzaj == 3)
            {
                ksiegowosc.uruchomSchematVat(schemat, pokazform, parms, ekranposredni, import, procedura);
            }
            else if (schemat.Isc_Rodzaj == 4)
            {
                ksiegowosc.uruchomSchematDek(schemat, pokazform, parms, ekranposredni, import, procedura);
            }
            else if (schemat.Isc_Rodzaj == 7)
            {
                cechy.UruchomSchemat(schemat);
            }
            else if (schemat.Isc_Rodzaj == 8)
            {
                powiadomienia.uruchomSchemat(schemat, pokazform, parms);

            }
            else if (schemat.Isc_Rodzaj == 9)
            {
                RCP.uruchomSchemat(schemat, pokazform, parms);

            }






        }




        /// <summary>
        /// An open conn is not closed here; only its reference is replaced. PolaczRemoteSqlDb
        /// returns the connection object even when Open throws, so a wrong password leaves a closed
        /// conn and gives false.
        /// </summary>
        public static bool PolaczSql(string Server, string database, string user, string password)
        {
            bool result = false;
            if ((conn != null) && (conn.State != ConnectionState.Open))
                conn.Close();

            conn = PolaczRemoteSqlDb(Server, database, user, password);
            if ((conn != null) && (conn.State == ConnectionState.Open))
            {
                result = true;
            }
            return result;
        }


        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, an SQL source (Isc_Typ 1) tries a remote connection even
        /// with empty server and database; the inner check then skips it only when both are empty.
        /// </summary>
        public static bool PolaczRemoteSql(dsSchematyImportu.ImportSchematRow schemat)
        {
            bool result = false;
            // A connection that an earlier schema opened to its own server is not kept for this one.
            if ((remoteConn != null) && (remoteConn != conn))
                remoteConn.Close();
            remoteConn = null;
            // Example: Isc_Typ not SQL, Isc_Kierunek 1, server set but Isc_DB empty. The condition
            // is false, no own connection is tried, and the schema falls back to the shared conn.
            if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.SQL || schemat.Isc_Kierunek == 1 && schemat.Isc_Serwer != "" && schemat.Isc_DB != "")
            {
                if (!(schemat.Isc_Serwer == "" && schemat.Isc_DB == ""))
                    result = PolaczRemoteSql(schemat.Isc_Serwer, schemat.Isc_DB, schemat.Isc_User, schemat.Isc_Passwd);

            }
            // remoteConn is null here only when no own connection was tried or the SqlConnection
            // could not be built. A failed Open leaves a closed, non-null remoteConn, so this
            // fallback is skipped and the result stays false.
            if (remoteConn==null) 
            {
                if ((conn != null) && (conn.State == ConnectionState.Open))
                {
                    remoteConn = conn;
                    result = true;
                }
                else
                {
                    // With no open main connection, the override of PolaczSql is asked to open
                    // one. The result stays false in this branch, and remoteConn becomes whatever
                    // conn now is, possibly null.
                    ERP.PolaczSql();
                    remoteConn = conn;
                }

            }

            return result;
        }
        public static bool PolaczRemoteSql(string Server, string database, string user, string password)
        {
            bool result = false;
            // Only an open remoteConn of its own, never the shared conn, is closed before it is replaced.
            if ((remoteConn != null) && (remoteConn != conn) && (remoteConn.State == ConnectionState.Open))
                remoteConn.Close();

            remoteConn = PolaczRemoteSqlDb(Server, database, user, password);
            if ((remoteConn != null) && (remoteConn.State == ConnectionState.Open))
            {
                result = true;
            }
            return result;
        }



        public static SqlConnection PolaczRemoteSqlDb(string Server, string database, string user, string password)
        {
            string connectionString;
            // The password value itself is not appended to this log line.
            Log.LogAdd("Serwer " + Server + ", baza: " + database + ", uzytkownik :" + user + " hasło: ", 3, "LogowanieSQL");


            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = Server ?? "";
            builder.InitialCatalog = database ?? "";
            builder.UserID = user ?? "";
            builder.Password = password ?? "";
            connectionString = builder.ConnectionString;

            SqlConnection cn = null;
            // Any error from building or opening the connection is only logged. The caller gets
            // null or a closed connection and must check State.
            try
            {
                cn = new SqlConnection(connectionString);
                cn.Open();

            }
            catch (Exception ex)
            {
                Log.LogAdd("Błąd Logowanie SQL: " + ex, 2, "LogowanieSQL");
            }
            return cn;

        }





    }
}
