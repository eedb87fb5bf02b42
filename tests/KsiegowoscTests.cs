/*
 * Exercises the accounting import in dsKsiegowosc: VAT documents and journal decrees go from the
 * source views into the cdn tables. Each import run is recorded as a dbo.ImpNag session with a
 * dbo.ImpElem row per document. ZrodloVat and ZrodloDek fill the sources with small fixed sets.
 * The tests call dsKsiegowosc directly or through uruchomSchemat and let Uzytkownik answer the
 * dialogs, then read the tables back with Kolumna and Jedna.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DokumentLibrary;
using Xunit;

namespace DokumentLibrary.Tests
{
    public class KsiegowoscTests : BazaTest
    {
        static void ZrodloVat()
        {
            // FV/1 (two rates) and FV/2 (one rate) fall in 202611 and FV/9 in 202610, so month
            // 2026-11 gives 2 headers and 3 elements.
            Sql("insert into dbo.VatNagImpView2 values (1, 202611, 'SPRZEDAZ', 2, 'FV/1', 'FV/1', '2026-11-03', '111', 'Alfa'), " +
                "(2, 202611, 'SPRZEDAZ', 2, 'FV/2', 'FV/2', '2026-11-05', '222', 'Beta'), (3, 202610, 'SPRZEDAZ', 2, 'FV/9', 'FV/9', '2026-10-05', '111', 'Alfa');" +
                "insert into dbo.VatElemImpView values (1, 23, 100, 23), (1, 8, 50, 4), (2, 23, 10, 2.3), (3, 23, 1, 0.23)");
        }

        static void ZrodloDek()
        {
            // Decrees 1 and 2 are in journal FS, kind S, dated 2026-11-03 and 2026-11-20, and
            // decree 3 is in LP, kind P. Decree 1 has two 201/700 lines (100 and 50), decree 2 one
            // line of 10, and decree 3 one line of 5000 on 404/230.
            Sql("insert into dbo.DekNagImpView2 values (1, 'FS', 1, 11, 2026, 'S', 'SPR', '2026-11-03', 'FS/1', 'sprzedaz'), " +
                "(2, 'FS', 2, 11, 2026, 'S', 'SPR', '2026-11-20', 'FS/2', ''), (3, 'LP', 1, 11, 2026, 'P', 'PLA', '2026-11-05', 'LP/1', '');" +
                "insert into dbo.DekElemImpView values (1, '201', '700', 100, ''), (1, '201', '700', 50, ''), (2, '201', '700', 10, ''), (3, '404', '230', 5000, '');" +
                "insert into cdn.Konta (Acc_Numer) values ('201'), ('700'), ('404'), ('230'); insert into cdn.Dzienniki (Dzi_Symbol) values ('FS'), ('LP')");
        }

        static string[] Kolumna(string sql)
        {
            return Sql(sql).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        static Action<Form> UstawMiesiac(int rok, int miesiac, string rejestr)
        {
            return f =>
            {
                Uzytkownik.Kontrolka<NumericUpDown>(f, "nudRok").Value = rok;
                Uzytkownik.Kontrolka<NumericUpDown>(f, "nudMiesiac").Value = miesiac;
                Uzytkownik.Kontrolka<TextBox>(f, "tRejestr").Text = rejestr;
                Uzytkownik.Kontrolka<Button>(f, "bPobierz").PerformClick();
            };
        }

        [Fact]
        public void GetVatAndGetDek_ReadTheSource_ErroneousAccountsApart()
        {
            ZrodloVat();
            ZrodloDek();
            // Removing account 230 leaves decree 3 with an element on an account that no longer
            // exists. The single posted decree, dated 2026-10-31, is what ostatnieKsiegowanie
            // reports.
            Sql("delete from cdn.Konta where Acc_Numer = '230'; insert into cdn.DekretyNag (DeN_DataDok) values ('2026-10-31')");
            Erp.remoteConn = Erp.conn;
            dsKsiegowosc k = new dsKsiegowosc();
            k.getVat(Erp.conn, 2026, 11);
            Assert.Equal(2, k.VatNag.Count);
            Assert.Equal(3, k.VatElem.Count);
            // With false first, only decrees 1 and 2 are read. Decree 3, the one on the removed
            // account, is what the later call with true returns.
            k.getDek(Erp.conn, false, false);
            Assert.Equal(new[] { 1, 2 }, k.DekNag.Cast<dsKsiegowosc.DekNagRow>().Select(d => d.DeN_DeNId));
            Assert.Equal(3, k.DekElem.Count);
            Assert.Equal(new[] { "S", "Sprzedaż", "2" }, new[] { k.Kategorie[0].Symbol, k.Kategorie[0].Nazwa, k.Kategorie[0].Ilosc.ToString() });
            Assert.Equal(2, k.Rejestry[0].Ilosc);
            Assert.Equal(new DateTime(2026, 10, 31), k.ostatnieKsiegowanie);
            k.getDekElemFromDB(Erp.conn, false, true);
            // The two 201/700 lines of decree 1 come back as one amount of 150 (100 + 50), next to
            // decree 2's 10.
            Assert.Equal(new[] { 10m, 150m }, k.DekElem.Cast<dsKsiegowosc.DekElemRow>().Select(e => e.DeE_Kwota).OrderBy(x => x));
            k.getDek(Erp.conn, true, false);
            Assert.Equal(3, k.DekNag[0].DeN_DeNId);
            k.getListeBlednychKont(Erp.conn);
            Assert.Equal("230", k.BledneKonta.Cast<dsKsiegowosc.BledneKontaRow>().Single().Konto);
        }

        [Fact]
        public void ImportujRejestryVat_ReplacesTheMonthOfTheRegister_InALoggedSession()
        {
            ZrodloVat();
            // Only 'stary' shares both month 202611 and register SPRZEDAZ with the import. The
            // ZAKUP row and the October row must survive.
            Sql("insert into cdn.VatNag (VaN_RokMies, VaN_Rejestr, VaN_Dokument) values (202611, 'SPRZEDAZ', 'stary'), (202611, 'ZAKUP', 'zakup'), (202610, 'SPRZEDAZ', 'pazdziernik')");
            // The second run replaces rather than duplicates: FV/1 and FV/2 end up once each, and
            // FV/9 from October is not taken.
            for (int i = 0; i < 2; i++)
                Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(3, 1), false, false, true, false), UstawMiesiac(2026, 11, "SPRZEDAZ"));
            Assert.Equal(new[] { "FV/1", "FV/2", "pazdziernik", "zakup" }, Kolumna("select VaN_Dokument from cdn.VatNag order by 1"));
            Assert.Equal(2L, Jedna("select count(*) from cdn.VatElem join cdn.VatNag on VaT_VaNID = VaN_VaNID where VaN_Dokument = 'FV/1'"));
            // Each run opens its own type 3 session of two documents. After both runs, each
            // document has one ImpElem row at -1 and one at 1.
            Assert.Equal(new[] { "2", "2" }, Kolumna("select Imp_Ilosc from dbo.ImpNag where Imp_Typ = 3 order by Imp_Id"));
            Assert.Equal(new[] { "-1 2026 11 FV/1", "-1 2026 11 FV/2", "1 2026 11 FV/1", "1 2026 11 FV/2" },
                Kolumna("select ImE_Stan || ' ' || ImE_Rok || ' ' || ImE_Miesiac || ' ' || IdentyfikatorKsiegowy from dbo.ImpElem order by ImE_Stan, 1"));

            // Closing the month dialog opens no session.
            Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(3, 1), false, false, true, false), f => f.Close());
            Assert.Equal(2L, Jedna("select count(*) from dbo.ImpNag"));
        }

        [Fact]
        public void SaveVatToOptima_AFailingRecordUndoesOnlyItsBatch()
        {
            Erp.remoteConn = Erp.conn;
            // With batch size 2, records 1 and 2 commit before record 3 fails, leaving 2 rows.
            // With 0, nothing stays, so the good records are undone with the failing one.
            foreach (int porcja in new[] { 2, 0 })
            {
                Sql("delete from cdn.VatNag");
                dsKsiegowosc k = new dsKsiegowosc();
                for (int i = 1; i <= 3; i++)
                {
                    dsKsiegowosc.VatNagRow n = k.VatNag.NewVatNagRow();
                    n.VaN_VaNID = i;
                    n.VaN_Rejestr = i < 3 ? "SPRZEDAZ" : new string('X', 60);
                    k.VatNag.AddVatNagRow(n);
                }
                k.saveVatToOptima(0, porcja, false, null);
                Assert.Equal(porcja == 2 ? 2L : 0L, Jedna("select count(*) from cdn.VatNag"));
            }
        }

        [Fact]
        public void ImportujDekrety_TakesTheChosenKindAndDatesOrCount_JournalThroughTheMapping()
        {
            ZrodloDek();
            // The decrees' source journal is SPR, which SP* matches by prefix, so the imported
            // decree gets journal SPRZEDAZ.
            Sql("insert into dbo.Mapowanie (Map_Typ, Map_Dziennik, Map_Symbole) values (4, 'SPRZEDAZ', 'XX, SP*')");
            // Kind S and an end date of 2026-11-10 select only decree 1, because decree 2 is dated
            // 2026-11-20 and decree 3 is kind P. Its identifier joins symbol, number, month and
            // year as FS/1/11/2026.
            Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(4, 1), false, false, true, false), f =>
            {
                Uzytkownik.Kontrolka<ComboBox>(f, "cbRodzaj").SelectedItem = "S";
                Uzytkownik.Kontrolka<DateTimePicker>(f, "dtpDo").Value = new DateTime(2026, 11, 10);
                Uzytkownik.Kontrolka<Button>(f, "bImportuj").PerformClick();
            });
            Assert.Equal(new[] { "SPRZEDAZ FS/1/11/2026 2" }, Kolumna("select DeN_Dziennik || ' ' || DeN_IdentKsieg || ' ' || " +
                "(select count(*) from cdn.DekretyElem where DeE_DeNId = DeN_DeNId) from cdn.DekretyNag"));
            Assert.Equal(1, Jedna("select Imp_Ilosc from dbo.ImpNag"));

            // The call with 1 adds exactly one decree, and bAnuluj on the next call adds none.
            Uzytkownik.Odpowiada(() => Erp.ERP.ksiegowosc.importujDekrety(1), Uzytkownik.Kliknij("bImportuj"));
            Assert.Equal(2L, Jedna("select count(*) from cdn.DekretyNag"));
            Uzytkownik.Odpowiada(() => Erp.ERP.ksiegowosc.importujDekrety(), Uzytkownik.Kliknij("bAnuluj"));
            Assert.Equal(2L, Jedna("select count(*) from cdn.DekretyNag"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImportujDekrety_AResentDocumentChangedInTheErp_IsReplacedOrSkippedAsAnswered(bool zastap)
        {
            ZrodloDek();
            Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(4, 1), false, false, true, false), Uzytkownik.Kliknij("bImportuj"));
            // Moving the ERP modification time an hour ahead marks FS/1/11/2026 as changed after
            // its import. Swapping the source row for id 11, with the same identifying fields and
            // a new description, makes the same document arrive again.
            Sql("update cdn.DekretyNag set DeN_TS_Zmod = now() + interval '1 hour' where DeN_IdentKsieg = 'FS/1/11/2026';" +
                "delete from dbo.DekNagImpView2 where DeN_DeNId = 1; insert into dbo.DekNagImpView2 values (11, 'FS', 1, 11, 2026, 'S', 'SPR', '2026-11-03', 'FS/1', 'korekta')");
            Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(4, 1), false, false, true, false),
                Uzytkownik.Kliknij(zastap ? "bZastap" : "bPomin"), Uzytkownik.Kliknij("bImportuj"));
            Assert.Equal(new[] { zastap ? "korekta" : "sprzedaz" }, Kolumna("select DeN_Opis from cdn.DekretyNag where DeN_IdentKsieg = 'FS/1/11/2026'"));
            // Replacing leaves remote id 1 at -1 and records 11 at 1. Skipping keeps 1 at 1,
            // records 11 at 2, and leaves the old description in the ERP.
            Assert.Equal(zastap ? new[] { "1 -1", "11 1" } : new[] { "1 1", "11 2" },
                Kolumna("select ImE_RemoteId || ' ' || ImE_Stan from dbo.ImpElem where ImE_RemoteId in (1, 11) order by ImE_RemoteId"));
        }

        [Fact]
        public void SprawdzIstnienieSlownikow_AsksOnlyWhenAJournalOrRegisterIsMissing()
        {
            ZrodloDek();
            ZrodloVat();
            Erp.remoteConn = Erp.conn;
            dsKsiegowosc k = new dsKsiegowosc();
            // This call runs outside Odpowiada, so with every journal and register present it must
            // return without a dialog.
            Assert.True(k.sprawdzIstnienieSlownikow(RodzajImportu.Dekrety));
            Sql("delete from cdn.Dzienniki where Dzi_Symbol = 'LP'; insert into cdn.Grupy (GrU_Nazwa, GrU_Typ) values ('SPRZEDAZ', 1)");
            bool ok = true;
            // With LP gone, a question appears. Answering No makes the check fail and puts LP
            // first in Symbole.
            Uzytkownik.Odpowiada(() => ok = k.sprawdzIstnienieSlownikow(RodzajImportu.Dekrety), Uzytkownik.Odpowiedz("No"));
            Assert.False(ok);
            Assert.Equal("LP", k.Symbole[0].Symbol);
            Uzytkownik.Odpowiada(() => ok = k.sprawdzIstnienieSlownikow(RodzajImportu.Vat), Uzytkownik.Odpowiedz("Yes"));
            Assert.True(ok);
            Assert.Equal("SPRZEDAZ", k.Symbole[0].Symbol);
        }

        [Fact]
        public void UsunImporty_RemovesTheMonthsImports_UsunPrzedImportem_TheErpRecordsOfPendingDocuments()
        {
            ZrodloVat();
            ZrodloDek();
            Erp.remoteConn = Erp.conn;
            dsKsiegowosc k = new dsKsiegowosc();
            int sesja = k.RozpocznijSesjeImportu(RodzajImportu.Vat);
            // Year and month 0 read all three VAT documents, October included, so the session
            // closes with 3.
            k.getVat(Erp.conn, 0, 0);
            k.saveVatToOptima(sesja, 0, false, null);
            Assert.Equal(3, k.ZamknijSesjeImportu(sesja));
            // Deletes FV/1 and FV/2 and marks their two ImpElem rows -1, while FV/9 from October
            // stays.
            k.usunImporty(RodzajImportu.Vat, 2026, 11);
            Assert.Equal(new[] { "FV/9" }, Kolumna("select VaN_Dokument from cdn.VatNag"));
            Assert.Equal(2L, Jedna("select count(*) from dbo.ImpElem where ImE_Stan = -1"));

            Sql("insert into cdn.DekretyNag (DeN_IdentKsieg) values ('FS/1/11/2026'), ('FS/9/11/2026')");
            // FS/1/11/2026 matches decree 1 in the source views and is deleted. FS/9/11/2026
            // matches no source decree and stays.
            k.ususnPrzedImportem();
            Assert.Equal(new[] { "FS/9/11/2026" }, Kolumna("select DeN_IdentKsieg from cdn.DekretyNag"));
        }

        [Fact]
        public void Mapowanie_AddUpdateDelete_AndAStarMatchesAPrefix()
        {
            Erp.remoteConn = Erp.conn;
            dsKsiegowosc k = new dsKsiegowosc();
            k.tworzPustyMapowanie(RodzajImportu.Dekrety, "SPRZEDAZ", "FV, SP*");
            k.aktualizujMapowanie();
            // The lookups below refill the emptied table from the saved rows, which the row read
            // at index 0 afterwards relies on.
            k.Mapowanie.Clear();
            // ' SPR1 ' is trimmed and matches SP* by prefix, and FV matches exactly. FVX does not
            // match the starless FV, so it comes back as given. The mapping does not apply to the
            // VAT kind.
            Assert.Equal(new[] { "SPRZEDAZ", "SPRZEDAZ", "FVX", "SPR1" }, new[] { k.getMapDziennik(" SPR1 ", RodzajImportu.Dekrety),
                k.getMapDziennik("FV", RodzajImportu.Dekrety), k.getMapDziennik("FVX", RodzajImportu.Dekrety), k.getMapDziennik("SPR1", RodzajImportu.Vat) });
            k.cuurrentMapowanie = k.Mapowanie[0];
            k.cuurrentMapowanie.Map_Dziennik = "S2";
            k.aktualizujMapowanie();
            Assert.Equal("S2", Jedna("select Map_Dziennik from dbo.Mapowanie"));
            k.usunMapowanie();
            Assert.Equal(0L, Jedna("select count(*) from dbo.Mapowanie"));

            string select = dsKsiegowosc.MapowanieSelect;
            // MapowanieSelect is static, so it is restored right after the failing load (error
            // box, empty Mapowanie) before later code reads it.
            dsKsiegowosc.MapowanieSelect = "select * from dbo.BrakTabeli";
            Uzytkownik.Odpowiada(() => k.getMapowanie(), Uzytkownik.Odpowiedz("OK"));
            dsKsiegowosc.MapowanieSelect = select;
            Assert.Equal(0, k.Mapowanie.Count);
            // Runs outside Odpowiada, so with the restored query it must finish without a dialog.
            k.getMapowanie();
        }

        [Fact]
        public void Unifactor_TheFolderGivesContractorsOnceAndVatRecords_EachFileMarkedDone()
        {
            const string naglowek = "Numer;DataWystawienia;RokMies;Rejestr;Typ;NIP;Nazwa;Stawka;Netto;VAT";
            File.WriteAllLines(Path.Combine(katalog, "a.txt"), new[] { naglowek, "FV/1/2026;2026-11-03;202611;SPRZEDAZ;2;5260250995;Alfa Sp. z o.o.;23;100.00;23.00",
                "FV/1/2026;2026-11-03;202611;SPRZEDAZ;2;5260250995;Alfa Sp. z o.o.;8;50.00;4.00", "FV/2/2026;2026-11-05;202611;SPRZEDAZ;2;7740001454;Beta S.A.;23;10.00;2.30" });
            File.WriteAllLines(Path.Combine(katalog, "b.txt"), new[] { naglowek, "FV/3/2026;2026-11-06;202611;SPRZEDAZ;2;5260250995;Alfa Sp. z o.o.;23;1.00;0.23" });
            // Writes the date as 03.11.2026 instead of 2026-11-03, and this file yields no record.
            File.WriteAllLines(Path.Combine(katalog, "0.txt"), new[] { naglowek, "FV/0/2026;03.11.2026;202611;SPRZEDAZ;2;5260250995;Alfa Sp. z o.o.;23;1.00;0.23" });
            Properties.Settings1.Default.ZrzutKatalog = katalog;
            Erp.ERP.uruchomSchemat(Schemat(3, 12, "txt"), false, false, true, false);
            // Alfa appears in several rows and two files but becomes a single contractor keyed by
            // its tax number.
            Assert.Equal(new[] { "5260250995", "7740001454" }, Kolumna("select Knt_Kod from cdn.Kontrahenci order by 1"));
            Assert.Equal(new[] { "FV/1/2026 202611 2", "FV/2/2026 202611 1", "FV/3/2026 202611 1" }, Kolumna("select VaN_Dokument || ' ' || VaN_RokMies || ' ' || " +
                "(select count(*) from cdn.VatElem e where e.VaT_VaNID = n.VaN_VaNID) from cdn.VatNag n order by 1"));
            dsPobieraniePlikow lista = new dsPobieraniePlikow();
            lista.Zaczytaj();
            // The saved list holds only this test's files, since the constructor deleted it. 0.txt
            // stays at state 1 while a.txt and b.txt reach 2.
            Assert.Equal(new[] { "0.txt 1", "a.txt 2", "b.txt 2" }, lista.Pliki.Cast<dsPobieraniePlikow.PlikiRow>().Select(p => p.NazwaPliku + " " + p.Stan));

            Properties.Settings1.Default.ZrzutKatalog = "";
            // With no folder set, a dialog opens, and closing it imports nothing.
            Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(3, 12, "txt"), false, false, true, false), f => f.Close());
            Assert.Equal(3L, Jedna("select count(*) from cdn.VatNag"));
        }
    }
}
