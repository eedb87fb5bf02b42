/*
 * Gives every test a database emptied of the dbo and cdn rows, a fresh TestErp in the static
 * Erp.ERP, and no saved file list, configuration or static accounting settings left from earlier
 * tests. BazaTest does this in its constructor and removes its temporary folder in Dispose. Sql
 * and Jedna run ad hoc statements on their own connection beside Erp.conn. Schemat builds an
 * import schema row, and Uzytkownik drives the modal dialogs that the code under test opens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DokumentLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DokumentLibrary.Tests
{
    /// <summary>
    /// The host program as the tests play it: connects through the SQL Server stand-in.
    /// </summary>
    public class TestErp : Erp
    {
        /// <summary>
        /// Host and port are joined by a comma, the form SQL Server connection strings use. The
        /// port defaults to 14330 when SQL_PORT is unset.
        /// </summary>
        public static readonly string Serwer = "127.0.0.1," + (Environment.GetEnvironmentVariable("SQL_PORT") ?? "14330");
        public static readonly string Baza = Environment.GetEnvironmentVariable("SQL_DB") ?? "dokumentlibrary_test";

        public override bool PolaczSql()
        {
            return Erp.PolaczSql(Serwer, Baza, "sa", "haslo");
        }
    }

    /// <summary>
    /// Each test starts from empty tables, a new Erp.ERP and an empty file folder.
    /// </summary>
    public abstract class BazaTest : IDisposable
    {
        /// <summary>
        /// Each test instance gets a new random folder, created in the constructor and deleted with
        /// its contents in Dispose.
        /// </summary>
        protected readonly string katalog = Path.Combine(Path.GetTempPath(), "dl_" + Guid.NewGuid().ToString("N"));

        protected BazaTest()
        {
            Erp.ERP = new TestErp();
            Erp.remoteConn = null;
            Assert.True(Erp.ERP.PolaczSql());
            // Truncates every table of the dbo and cdn schemas and restarts their identity
            // counters, so generated ids start over in each test.
            Sql("DO $$ DECLARE t text; BEGIN FOR t IN SELECT schemaname || '.' || tablename FROM pg_tables WHERE schemaname IN ('dbo', 'cdn') " +
                "LOOP EXECUTE 'TRUNCATE ' || t || ' RESTART IDENTITY'; END LOOP; END $$");
            Directory.CreateDirectory(katalog);
            // Clearing the folder setting, the saved file list, the configuration and the static
            // accounting fields keeps one test's files and choices out of the next.
            Properties.Settings1.Default.ZrzutKatalog = "";
            File.Delete(dsPobieraniePlikow.getPath());
            File.Delete(dsKonfiguracja.getPath());
            dsKsiegowosc.box = null;
            dsKsiegowosc.DefaultRejestrVAT = null;
        }

        public void Dispose()
        {
            Directory.Delete(katalog, true);
        }

        public static DataTable Sql(string sql, params object[] wartosci)
        {
            // An opened SqlConnection normally hands back its connection string without the
            // password, so the password is appended again. A separate connection leaves Erp.conn
            // untouched.
            using (SqlConnection c = new SqlConnection(Erp.conn.ConnectionString + ";Password=haslo"))
            {
                c.Open();
                SqlDataAdapter da = new SqlDataAdapter(sql, c);
                // Values bind by position as @p0, @p1, and so on.
                for (int i = 0; i < wartosci.Length; i++)
                    da.SelectCommand.Parameters.AddWithValue("@p" + i, wartosci[i]);
                DataTable t = new DataTable();
                da.Fill(t);
                return t;
            }
        }

        public static object Jedna(string sql, params object[] wartosci)
        {
            DataTable t = Sql(sql, wartosci);
            // Returns null when no row comes back. A SQL NULL in the first cell comes back as
            // DBNull instead.
            return t.Rows.Count == 0 ? null : t.Rows[0][0];
        }

        public static dsSchematyImportu.ImportSchematRow Schemat(int rodzaj, int typ, string rozszerzenie = "")
        {
            dsSchematyImportu ds = new dsSchematyImportu();
            // Each call builds its own dataset, so every schema row is independent and tests may
            // change its fields freely.
            dsSchematyImportu.ImportSchematRow s = ds.ImportSchemat.NewImportSchematRow();
            s.Isc_Name = "test";
            s.Isc_Rodzaj = rodzaj;
            s.Isc_Typ = typ;
            s.Isc_FileExt = rozszerzenie;
            ds.ImportSchemat.AddImportSchematRow(s);
            return s;
        }
    }

    /// <summary>
    /// Plays the user on the dialogs that an action opens: each step gets the next dialog shown,
    /// through a timer on the dialog's own message loop.
    /// </summary>
    public static class Uzytkownik
    {
        public static void Odpowiada(Action dzialanie, params Action<Form>[] kroki)
        {
            Queue<Action<Form>> kolejka = new Queue<Action<Form>>(kroki);
            Form ostatni = null;
            string nadmiarowy = null;
            // A WinForms timer ticks on this thread's message loop. ShowDialog runs a nested loop,
            // so ticks keep coming while dzialanie is blocked inside a dialog.
            using (Timer timer = new Timer { Interval = 150 })
            {
                timer.Tick += (s, e) =>
                {
                    // The topmost visible modal form is handled only once, because ostatni stops
                    // later ticks from repeating a step while that dialog closes. With steps A and
                    // B, the first dialog gets A, the second gets B, and a third is closed and
                    // fails the test.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);
                    if (f == null || f == ostatni) return;
                    ostatni = f;
                    if (kolejka.Count > 0)
                        kolejka.Dequeue()(f);
                    else
                    {
                        // A dialog that no step expects is closed, and the test fails on it.
                        nadmiarowy = f.Text;
                        f.Close();
                    }
                };
                timer.Start();
                dzialanie();
            }
            // A leftover step means an expected dialog never appeared.
            Assert.Empty(kolejka);
            Assert.Null(nadmiarowy);
        }

        public static T Kontrolka<T>(Form f, string nazwa) where T : Control
        {
            // Searches nested controls by name, and Single throws unless exactly one matches.
            return (T)f.Controls.Find(nazwa, true).Single();
        }

        public static Action<Form> Kliknij(string nazwa)
        {
            return f => Kontrolka<Button>(f, nazwa).PerformClick();
        }

        /// <summary>
        /// Answers a message box with the button whose text says it (Yes, No, OK).
        /// </summary>
        public static Action<Form> Odpowiedz(string tekst)
        {
            // Searches only direct children and drops the '&' mnemonic marker, so '&Yes' matches
            // 'Yes'.
            return f => f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == tekst).PerformClick();
        }
    }
}
