/*
 * Checks how Erp shares its static connections and how uruchomSchemat sends each record kind to
 * its own ERP table. The connection tests compare Erp.conn with Erp.remoteConn after
 * PolaczRemoteSql calls. The dispatch test fills the source views, runs one schema per kind and
 * reads the ERP tables and the log file back.
 */
using System;
using System.Data;
using DokumentLibrary;
using Xunit;

namespace DokumentLibrary.Tests
{
    public class ErpTests : BazaTest
    {
        [Fact]
        public void PolaczSql_OpensConn_AndAServerThatIsNotThereGivesFalse()
        {
            Assert.Equal(ConnectionState.Open, Erp.conn.State);
            // With nothing answering on port 1, the call returns false, and the connection it
            // leaves in remoteConn is not open.
            Assert.False(Erp.PolaczRemoteSql("127.0.0.1,1", TestErp.Baza, "sa", "x"));
            Assert.NotEqual(ConnectionState.Open, Erp.remoteConn.State);
            Erp.remoteConn = null;
            // A row from Schemat sets no server of its own, so the call reuses the already open
            // Erp.conn instead of connecting again.
            Assert.True(Erp.PolaczRemoteSql(Schemat(3, 12)));
            Assert.Same(Erp.conn, Erp.remoteConn);
        }

        [Fact]
        public void PolaczRemoteSql_ASchemaWithItsOwnServer_KeepsTheSharedConnOpen_TheNextWithoutOneUsesItAgain()
        {
            dsSchematyImportu.ImportSchematRow zdalny = Schemat(3, 1);
            zdalny.Isc_Serwer = TestErp.Serwer;
            zdalny.Isc_DB = TestErp.Baza;
            zdalny.Isc_User = "sa";
            zdalny.Isc_Passwd = "haslo";
            Assert.True(Erp.PolaczRemoteSql(Schemat(3, 12)));
            // This schema names the same server and database as Erp.conn, yet it gets a separate
            // connection while the shared one stays open. The next schema, which sets no server,
            // switches remoteConn back to conn.
            Assert.True(Erp.PolaczRemoteSql(zdalny));
            Assert.Equal(ConnectionState.Open, Erp.conn.State);
            Assert.NotSame(Erp.conn, Erp.remoteConn);
            Assert.True(Erp.PolaczRemoteSql(Schemat(3, 12)));
            Assert.Same(Erp.conn, Erp.remoteConn);
        }

        [Fact]
        public void UruchomSchemat_EachRecordKindLandsInItsErpTable_ParmsFilter_UnknownKindOnlyLogged()
        {
            Sql("insert into dbo.CrmTaskImpView (Tsk_Temat) values ('a'), ('b'); insert into dbo.TowaryImpView (Twr_Kod, Twr_Grupa) values ('T1', 'A'), ('T2', 'B'), ('T3', 'A');" +
                "insert into dbo.KontrahenciImpView (Knt_Kod) values ('K1'), ('K2'); insert into cdn.Kontrahenci (Knt_Kod) values ('K1');" +
                "insert into dbo.CechyImpView (Cch_TwrKod, Cch_Nazwa) values ('T1', 'kolor'), ('T2', 'kolor');" +
                "insert into dbo.PowiadomieniaImpView (Pow_Temat, Pow_Adresat) values ('p1', 'jan'), ('p2', 'ola'); insert into dbo.RCPImpView (Rcp_Pracownik, Rcp_Godziny) values ('jan', 8), ('ola', 7.5)");
            // Kinds 5 and 8 also get a filter on a column of their own source. The spaces and the
            // empty segment in ' Twr_Grupa = A ;; ' still leave only group A, so T2 is kept out.
            // Kind 42 is unknown.
            foreach (int rodzaj in new[] { 2, 5, 6, 7, 8, 9, 42 })
                Erp.ERP.uruchomSchemat(Schemat(rodzaj, 1), false, false, true, false, rodzaj == 5 ? " Twr_Grupa = A ;; " : rodzaj == 8 ? "Pow_Adresat=ola" : "");
            // K1 already existed in cdn.Kontrahenci but appears once, only p2 passes
            // Pow_Adresat=ola, and 7.5 reads back as 7.50.
            Assert.Equal("2 T1,T3 K1,K2 2 p2 7.50,8.00", string.Join(" ", Jedna("select count(*) from cdn.CrmTask"), Jedna("select string_agg(Twr_Kod, ',' order by Twr_Kod) from cdn.Towary"),
                Jedna("select string_agg(Knt_Kod, ',' order by Knt_Kod) from cdn.Kontrahenci"), Jedna("select count(*) from cdn.Cechy"),
                Jedna("select string_agg(Pow_Temat, ',') from cdn.Powiadomienia"), Jedna("select string_agg(cast(Rcp_Godziny as text), ',' order by Rcp_Godziny) from cdn.RCP")));
            Assert.Contains("rodzaj: 42", System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("BIBLIOTEKA_LOG")));
        }
    }
}
