/*
 * Checks dsDokument's readers and exports end to end. Each test builds its input (an invoice XML
 * in katalog, a price-tagged text file, a collector CSV, rows in cdn.TraNag and cdn.TraElem, or
 * documents on the iPos server), runs one reader, export or import scheme, and asserts header and
 * element fields. Dialogs are answered by passing the action to Uzytkownik.Odpowiada with Kliknij
 * and Odpowiedz steps, listed in the order the dialogs are expected to appear. The ERP tests rely
 * on DwaDokumentyWErp, and the iPos tests expect a server on IPOS_PORT holding document 17/2/K1
 * with id d1 in group POS1.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DokumentLibrary;
using Xunit;

namespace DokumentLibrary.Tests
{
    public class DokumentTests : BazaTest
    {
        /// <summary>
        /// Base address of the iPos server; IPOS_PORT replaces the port, which is otherwise 18080.
        /// </summary>
        static readonly string iPos = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("IPOS_PORT") ?? "18080");
        const string NagQuery = "select * from cdn.TraNag";
        /// <summary>
        /// Each element is joined to its header, so a filter on header columns such as MAG_Symbol
        /// can be appended to both queries, as the export test does.
        /// </summary>
        const string ElemQuery = "select e.* from cdn.TraElem e join cdn.TraNag on TrE_TrNId = TrN_TrNId";

        /// <summary>
        /// Writes an invoice named after numer into katalog and returns its path. It has two lines:
        /// one with an apostrophe in its supplier code, one with a pack size of 6. Totals are 15.00
        /// net plus 0.75 tax, giving 15.75. With opcjonalne false it leaves out the payment terms,
        /// the seller's account number and the country.
        /// </summary>
        string Ecod(string numer, bool opcjonalne)
        {
            string sciezka = Path.Combine(katalog, numer + ".xml");
            File.WriteAllText(sciezka, "<Document-Invoice><Invoice-Header><InvoiceNumber>" + numer + "</InvoiceNumber><InvoiceDate>2026-11-03</InvoiceDate>" +
                "<SalesDate>2026-11-02</SalesDate><InvoiceCurrency>PLN</InvoiceCurrency><InvoicePaymentDueDate>2026-11-17</InvoicePaymentDueDate>" +
                (opcjonalne ? "<InvoicePaymentTerms>14</InvoicePaymentTerms>" : "") + "</Invoice-Header><Invoice-Parties><Seller><ILN>5900000000007</ILN>" +
                "<TaxID>5260250995</TaxID>" + (opcjonalne ? "<AccountNumber>PL61109010140000071219812874</AccountNumber><Country>PL</Country>" : "") +
                "<Name>Alfa</Name><StreetAndNumber>Polna 1</StreetAndNumber><PostalCode>00-001</PostalCode><CityName>Warszawa</CityName></Seller></Invoice-Parties><Invoice-Lines>" +
                "<Line><Line-Item><LineNumber>1</LineNumber><EAN>5901234123457</EAN><SupplierItemCode>M'1</SupplierItemCode><ItemDescription>Mleko</ItemDescription>" +
                "<InvoiceQuantity>2</InvoiceQuantity><UnitOfMeasure>szt.</UnitOfMeasure><InvoiceUnitNetPrice>4.50</InvoiceUnitNetPrice><TaxRate>5</TaxRate>" +
                "<TaxAmount>0.45</TaxAmount><NetAmount>9.00</NetAmount></Line-Item></Line>" +
                "<Line><Line-Item><LineNumber>2</LineNumber><EAN>5901234123464</EAN><SupplierItemCode>C1</SupplierItemCode><ItemDescription>Chleb</ItemDescription>" +
                "<InvoiceQuantity>1</InvoiceQuantity><UnitOfMeasure>kg</UnitOfMeasure><InvoiceUnitPacksize>6</InvoiceUnitPacksize><PackItemUnitOfMeasure>szt.</PackItemUnitOfMeasure>" +
                "<InvoiceUnitNetPrice>6.00</InvoiceUnitNetPrice><TaxRate>5</TaxRate><TaxAmount>0.30</TaxAmount><NetAmount>6.00</NetAmount></Line-Item></Line></Invoice-Lines>" +
                "<Invoice-Summary><TotalLines>2</TotalLines><TotalNetAmount>15.00</TotalNetAmount><TotalTaxAmount>0.75</TotalTaxAmount><TotalGrossAmount>15.75</TotalGrossAmount>" +
                "<Tax-Summary><Tax-Summary-Line><TaxRate>5</TaxRate><TaxAmount>0.75</TaxAmount><TaxableBasis>15.00</TaxableBasis><TaxableAmount>15.00</TaxableAmount>" +
                "<GrossAmount>15.75</GrossAmount></Tax-Summary-Line></Tax-Summary></Invoice-Summary></Document-Invoice>");
            return sciezka;
        }

        [Fact]
        public void ReadFileEcod_ReadsHeaderLinesAndTaxSummary_OptionalFieldsMayBeMissing()
        {
            // Runs once with and once without the optional fields; the missing ones must come back
            // as 0 and an empty string instead of failing the read.
            foreach (bool opcjonalne in new[] { true, false })
            {
                dsDokument d = new dsDokument();
                d.readFilie(Ecod("FV" + opcjonalne, opcjonalne), dsSchematyImportu.TypSchematu.ECOD);
                Assert.Equal(dsDokument.Format.ECOD, d.format);
                Assert.Equal("FV" + opcjonalne, d.InvoiceNumber);
                Assert.Equal(new DateTime(2026, 11, 17), d.InvoicePaymentDueDate);
                Assert.Equal(opcjonalne ? 14 : 0, d.InvoicePaymentTerms);
                Assert.Equal(opcjonalne ? "PL" : "", d.SellerCountry);
                Assert.Equal("Warszawa", d.SellerCityName);
                Assert.Equal(2, d.Elements.Count);
                // The supplier code M'1 is expected with its apostrophe replaced, as M_1.
                Assert.Equal("M_1", d.Elements[0].Code);
                Assert.Equal(6m, d.Elements[1].InvoiceUnitPacksize);
                Assert.Equal(15.75m, d.TotalGrossAmount);
                // TaxableBasis is compared as the file's text, not as a number.
                Assert.Equal("15.00", d.TaxSummary[0].TaxableBasis);
            }
        }

        [Fact]
        public void ReadFilePCMarket_GrossPricesBecomeNet_UnitKeepsTheCode()
        {
            string sciezka = Path.Combine(katalog, "pcm.txt");
            File.WriteAllLines(sciezka, new[] { "NrDok:FV/7", "Data:03.11.2026", "NazwaWystawcy:Alfa", "NIPWystawcy:5260250995", "TerminPlatn:14", "Magazyn:MAG",
                "Linia:Nazwa{Mleko}Kod{5901234123457}Jm{szt}Vat{23}Ilosc{2.000000}Cena{b24.60}CenaSp{n30.00}",
                "Linia:Nazwa{Chleb}Kod{5901234123464}Vat{23}Ilosc{1.500000}Cena{n5.00}" }, Encoding.GetEncoding(28592));
            dsDokument d = new dsDokument();
            System.Globalization.CultureInfo dotychczasowa = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Reading runs under the Polish culture, whose decimal comma must not break the
            // dot-separated amounts; finally restores the earlier culture even if reading throws.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("pl-PL");
            try
            {
                d.readFilie(sciezka, dsSchematyImportu.TypSchematu.PCMarket);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = dotychczasowa;
            }
            Assert.Equal("FV/7", d.InvoiceNumber);
            Assert.Equal(new DateTime(2026, 11, 3), d.SalesDate);
            Assert.Equal(14, d.InvoicePaymentTerms);
            Assert.Equal("MAG", d.InvoiceMag);
            Assert.Equal("5901234123457", d.Elements[0].Code);
            Assert.Equal("szt", d.Elements[0].UnitOfMeasure);
            // The b-prefixed 24.60 at 23% VAT must become 24.60 / 1.23 = 20.00 net, while n5.00
            // stays 5; line amounts are then 2 × 20 = 40 and 1.5 × 5 = 7.5.
            Assert.Equal(20m, d.Elements[0].InvoiceUnitNetPrice);
            Assert.Equal(30m, d.Elements[0].SellPrice);
            Assert.Equal(5m, d.Elements[1].InvoiceUnitNetPrice);
            Assert.Equal(new[] { 40m, 7.5m }, d.Elements.Cast<dsDokument.ElementsRow>().Select(e => e.NetAmount));
        }

        [Fact]
        public void ReadKolektor_OneDocument_PricesInGrosze()
        {
            string sciezka = Path.Combine(katalog, "k.csv");
            File.WriteAllLines(sciezka, new[] { "590001,2,1250,Mleko", "590002,3,100,Chleb" });
            dsDokument d = new dsDokument();
            // The indices point at the code, quantity, price and name columns, and with the last
            // flag true the price 1250 is read in grosze: 12.50, so 2 × 12.50 = 25.
            d.readKolektor(sciezka, 0, 1, 2, 3, true);
            Assert.Equal(dsDokument.Format.KOLEKTOR, d.format);
            Assert.Equal(2, d.Elements.Count);
            Assert.Equal(12.5m, d.Elements[0].InvoiceUnitNetPrice);
            Assert.Equal(25m, d.Elements[0].NetAmount);
            Assert.Equal("Chleb", d.Elements[1].Name);
        }

        [Fact]
        public void StaticReadKolektor_SplitsByNumber_SavesWhatTheUserConfirms()
        {
            string sciezka = Path.Combine(katalog, "k.csv");
            File.WriteAllLines(sciezka, new[] { "A,590001,2,1250", "A,590002,1,300", "B,590003,5,100" });
            // Column 0 holds the numbers A and B, and one document is expected per number; with
            // the steps given, the first is saved and the second cancelled, so only Doc_K_A.txt
            // may exist.
            Uzytkownik.Odpowiada(() => dsDokument.readKolektor(sciezka, 1, 2, 3, -1, 0, true, true, "K", katalog + "/"),
                Uzytkownik.Kliknij("bZapisz"), Uzytkownik.Odpowiedz("No"), Uzytkownik.Kliknij("bAnuluj"), Uzytkownik.Odpowiedz("OK"));
            string[] linie = File.ReadAllLines(Path.Combine(katalog, "Doc_K_A.txt"));
            // Collector prices 1250 and 300 must appear as n12.50 and n3.00, with quantities to
            // two decimals.
            Assert.Equal(new[] { "TypPolskichLiter: LA", "IloscLinii:2", "Linia:Kod{590001}Ilosc{2.00}Cena{n12.50}", "Linia:Kod{590002}Ilosc{1.00}Cena{n3.00}" }, linie);
            Assert.False(File.Exists(Path.Combine(katalog, "Doc_K_B.txt")));

            // The column given as 0 before, which holds A and B, is now -1 and the following flag
            // false, so all three lines must land in one document.
            Uzytkownik.Odpowiada(() => dsDokument.readKolektor(sciezka, 1, 2, 3, -1, -1, true, false, "K", katalog + "/"),
                Uzytkownik.Odpowiedz("No"), Uzytkownik.Odpowiedz("OK"));
            Assert.Equal("IloscLinii:3", File.ReadAllLines(Path.Combine(katalog, "Doc_kolektor.txt"))[1]);
        }

        /// <summary>
        /// Inserts FS/1 (with a PL tax id, warehouse M1, two elements) and FS/2 (no tax id,
        /// warehouse M2, one element), plus selection G1 naming both. The tests address them as ids
        /// 1 and 2, which assumes the tables number from 1.
        /// </summary>
        void DwaDokumentyWErp()
        {
            Sql("insert into cdn.TraNag (TrN_NumerPelny, TrN_DataDok, TrN_DataOpe, TrN_PodNipKraj, TrN_PodNipE, MAG_Symbol, TrN_Waluta) values " +
                "('FS/1', '2026-11-03', '2026-11-02', 'PL', '5260250995', 'M1', 'PLN'), ('FS/2', '2026-11-04', '2026-11-04', '', '', 'M2', 'PLN');" +
                "insert into cdn.TraElem (TrE_TrNId, Lp, Code, Name, InvoiceQuantity, InvoiceUnitNetPrice) values (1, 1, 'A', 'Mleko', 2, 10), (1, 2, 'B', 'Chleb', 1, 4), (2, 1, 'C', 'Ser', 1, 20);" +
                "insert into cdn.RptZaznaczenia2 values ('G1', 1), ('G1', 2)");
        }

        [Fact]
        public void GetFromDataBase_ByIdWithPriceChange_AndBySelection()
        {
            DwaDokumentyWErp();
            dsDokument d = new dsDokument();
            // A 10 percent price change must turn 10 and 4 into 11 and 4.4, and the first line's
            // amount into 2 × 11 = 22.
            d.ZmienCeneProcent = 10;
            d.getFromDataBase(Erp.conn, 1, 0, "", NagQuery, ElemQuery);
            Assert.Equal("FS/1", d.InvoiceNumber);
            // The country PL and the number 5260250995 must be joined into one tax id.
            Assert.Equal("PL5260250995", d.SellerTaxID);
            // No term is inserted, yet the due date is expected seven days after the header's
            // document date.
            Assert.Equal(new DateTime(2026, 11, 10), d.InvoicePaymentDueDate);
            Assert.Equal("M1", d.InvoiceMag);
            Assert.Equal(new[] { 11m, 4.4m }, d.Elements.Cast<dsDokument.ElementsRow>().Select(e => e.InvoiceUnitNetPrice));
            Assert.Equal(22m, d.Elements[0].NetAmount);

            d = new dsDokument();
            // With id 0 and selection G1, both headers and all three elements must be read.
            d.getFromDataBase(Erp.conn, 0, 0, "G1", NagQuery, ElemQuery);
            Assert.Equal(2, d.Naglowki.Count);
            Assert.Equal(3, d.Elements.Count);
            Assert.Equal(new[] { "M1", "M2" }, d.getMagazyny());
            // For warehouse M2 only header 2 matches, and the list is expected in the form "( 2
            // )".
            Assert.Equal("( 2 )", d.createDokNagFromDokList("M2"));
            d.getNagFromDataBaseFiltr(Erp.conn, "MAG_Symbol = 'M2'", NagQuery);
            Assert.Equal("FS/2", d.InvoiceNumber);
        }

        [Fact]
        public void SavePCMFormat_MarksOnlyItsDocumentExported_WhenTheUserSaysYes()
        {
            DwaDokumentyWErp();
            dsDokument d = new dsDokument();
            d.getFromDataBase(Erp.conn, 1, 0, "", NagQuery, ElemQuery);
            string plik = Path.Combine(katalog, "out.txt");
            // Answering Yes must stamp TrN_TS_Export only on the loaded document, id 1, leaving id
            // 2 unmarked.
            Uzytkownik.Odpowiada(() => d.savePCMFormat(plik), Uzytkownik.Odpowiedz("Yes"));
            // The third line of the file is the first element, its price written as net n10.00.
            Assert.Equal("Linia:Kod{A}Nazwa{Mleko}Ilosc{2.00}Cena{n10.00}", File.ReadAllLines(plik)[2]);
            Assert.Equal(1L, Jedna("select count(*) from cdn.TraNag where TrN_TS_Export is not null and TrN_TrNId = 1"));
            Assert.Equal(0L, Jedna("select count(*) from cdn.TraNag where TrN_TS_Export is not null and TrN_TrNId = 2"));

            // Loaded by a query of its own, with neither an id nor a selection: nothing else is marked.
            d = new dsDokument();
            d.getFromDataBase(Erp.conn, 0, 0, "", NagQuery + " where MAG_Symbol = 'M1'", ElemQuery + " where MAG_Symbol = 'M1'");
            Uzytkownik.Odpowiada(() => d.savePCMFormat(plik), Uzytkownik.Odpowiedz("Yes"));
            Assert.Equal(0L, Jedna("select count(*) from cdn.TraNag where TrN_TS_Export is not null and TrN_TrNId = 2"));
        }

        [Fact]
        public void GetNagAndElemFromiPos_TakesNewDocumentsOfTheGroup_AndTheirLiveLines()
        {
            dsDokument d = new dsDokument();
            d.getNagFromiPos(iPos, "POS1", "");
            // Only one not-yet-exported document of group POS1 is expected, carrying 9 in
            // TrN_DdfId.
            Assert.Equal(1, d.Naglowki.Count);
            Assert.Equal("17/2/K1", d.Naglowki[0].TrN_NumerPelny);
            Assert.Equal(new DateTime(2026, 11, 3), d.Naglowki[0].TrN_DataDok);
            Assert.Equal(9, d.Naglowki[0].TrN_DdfId);
            // Asking again with "8" must leave no headers, so each call is expected to replace
            // Naglowki rather than add to it.
            d.getNagFromiPos(iPos, "POS1", "8");
            Assert.Equal(0, d.Naglowki.Count);
            d.getElemFromiPos(iPos, "d1");
            Assert.Equal(new[] { "Mleko", "Chleb" }, d.Elements.Cast<dsDokument.ElementsRow>().Select(e => e.Name));
            Assert.Equal(2m, d.Elements[0].InvoiceQuantity);
            // The server answers an unknown id with an empty list, and the two lines read before
            // must stay in place.
            d.getElemFromiPos(iPos, "brak");
            Assert.Equal(2, d.Elements.Count);
        }

        [Fact]
        public void SprawdzJednoski_MapsThroughTheConfiguration_UnknownUnitsUnchanged()
        {
            dsDokument d = new dsDokument();
            d.readFilie(Ecod("FV", true), dsSchematyImportu.TypSchematu.ECOD);
            // Without a unit mapping, szt. must stay unchanged.
            d.sprawdzJednoski();
            Assert.Equal("szt.", d.Elements[0].UnitOfMeasure);
            dsKonfiguracja k = new dsKonfiguracja();
            k.JednostkiMiary.Rows.Add("szt.", "SZT");
            k.WriteXml(dsKonfiguracja.getPath());
            // After szt. → SZT is written to the configuration file, the next call must map both
            // unit and pack unit, while the unmapped kg stays as it is.
            d.sprawdzJednoski();
            Assert.Equal(new[] { "SZT", "SZT" }, new[] { d.Elements[0].UnitOfMeasure, d.Elements[0].PackItemUnitOfMeasure });
            Assert.Equal(new[] { "kg", "SZT" }, new[] { d.Elements[1].UnitOfMeasure, d.Elements[1].PackItemUnitOfMeasure });
        }

        [Fact]
        public void ImportSchemat_iPos_WritesEachDocumentIntoTheErp()
        {
            dsSchematyImportu.ImportSchematRow s = Schemat(1, (int)dsSchematyImportu.TypSchematu.iPos);
            s.Isc_Serwer = iPos;
            s.Isc_DB = "POS1";
            Erp.ERP.uruchomSchemat(s, false, false, true, false);
            dsDokument d = new dsDokument();
            d.getFromDataBase(Erp.conn, 1, 0, "", NagQuery, ElemQuery);
            Assert.Equal("17/2/K1", d.InvoiceNumber);
            // The document's iPos id d1 must be kept in TrN_ExtId.
            Assert.Equal("d1", d.Naglowki[0].TrN_ExtId);
            Assert.Equal(new[] { "Mleko", "Chleb" }, d.Elements.Cast<dsDokument.ElementsRow>().Select(e => e.Name));
        }

        [Fact]
        public void ImportSchemat_Files_ConfirmedInDokForm_ThenTheDefaultEdiRunTakesTheRest()
        {
            Ecod("FV1", true);
            Ecod("FV2", false);
            string niepelny = Ecod("FV0", true);
            // Removing the second line's NetAmount leaves FV0 incomplete beside the complete FV1
            // and FV2.
            File.WriteAllText(niepelny, File.ReadAllText(niepelny).Replace("<NetAmount>6.00</NetAmount>", ""));
            Properties.Settings1.Default.ZrzutKatalog = katalog;
            // The user saves the first document form and cancels the next, so only FV1 may reach
            // the ERP, as id 1, and the file list must then show states 1, 2 and 1 in its own
            // order.
            Uzytkownik.Odpowiada(() => Erp.ERP.uruchomSchemat(Schemat(1, (int)dsSchematyImportu.TypSchematu.ECOD, "xml"), true, false, true, false),
                Uzytkownik.Kliknij("bZapisz"), Uzytkownik.Kliknij("bAnuluj"));
            dsDokument d = new dsDokument();
            d.getFromDataBase(Erp.conn, 1, 0, "", NagQuery, ElemQuery);
            Assert.Equal("FV1", d.InvoiceNumber);
            Assert.Equal(new DateTime(2026, 11, 3), d.InvoiceDate);
            Assert.Equal(new DateTime(2026, 11, 17), d.Naglowki[0].TrN_Termin);
            Assert.Equal(2, d.Elements.Count);
            dsPobieraniePlikow lista = new dsPobieraniePlikow();
            lista.Zaczytaj();
            Assert.Equal(new[] { 1, 2, 1 }, lista.Pliki.Cast<dsPobieraniePlikow.PlikiRow>().Select(p => p.Stan));

            // One more save in the default run must bring in FV2 as id 2.
            Uzytkownik.Odpowiada(() => Erp.ERP.dokument.procesujPlikiDomyslny(), Uzytkownik.Kliknij("bZapisz"));
            Assert.Equal("FV2", Jedna("select TrN_NumerPelny from cdn.TraNag where TrN_TrNId = 2"));
        }

        [Fact]
        public void UruchomProgram_ReturnsTheExitCode()
        {
            // The result must be the process's exit code: the shell exiting with 3 gives 3, and
            // with false as the third argument, sleep must still give 0.
            Assert.Equal(3, dsDokument.uruchomProgram("/bin/sh", "-c \"exit 3\""));
            Assert.Equal(0, dsDokument.uruchomProgram("/bin/sleep", "1", false));
        }
    }
}
