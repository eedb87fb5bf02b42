#define TRACE
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DokumentLibrary {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("dsDokument")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class dsDokument : global::System.Data.DataSet {
        public dsDokument.Format format;
        
        public string Zaznaczenia;
        
        public global::System.DateTime InvoiceDate;
        
        public global::System.DateTime SalesDate;
        
        public global::System.DateTime InvoicePaymentDueDate;
        
        public int InvoicePaymentTerms;
        
        public int TotalLines;
        
        public decimal TotalNetAmount;
        
        public decimal TotalTaxAmount;
        
        public decimal TotalGrossAmount;
        
        private System.Collections.Generic.List<iPosLib.DocInfo> docList;
        
        private ElementsDataTable tableElements;
        
        private TaxSummaryDataTable tableTaxSummary;
        
        private NaglowkiDataTable tableNaglowki;
        
        private KorektaZamowieniaDataTable tableKorektaZamowienia;
        
        private FsDoKorektyDataTable tableFsDoKorekty;
        
        private FakturyDataTable tableFaktury;
        
        private ListaTrnDataTable tableListaTrn;

        public void savePCMFormat(string filePath)
        {
            if (Elements.Count > 0)
            {
                Encoding encoding = Encoding.GetEncoding(28592);
                
                TextWriter sw = new StreamWriter(filePath, false, encoding);
                
                sw.WriteLine("TypPolskichLiter: LA");
                sw.WriteLine("IloscLinii:"+Elements.Count);
                
                String linia;
                try
                {
                    foreach ( ElementsRow row in Elements){
                        linia = "Linia:Kod{";
                        if (row.EAN.Trim().Length > 0)
                        {
                            linia += row.EAN + "}";
                        }
                        else if (row.CatalogNumber.Trim().Length > 0)
                        {
                            linia += row.CatalogNumber + "}";
                        }
                        else {
                            linia += row.Code + "}";
                        }
                        if (row.Name.Trim().Length > 0) {
                            linia += "Nazwa{" + row.Name.Trim() + "}";
                        }
                        linia += "Ilosc{" +  
                            String.Format("{0:0.00}", row.InvoiceQuantity).Replace(",",".") + "}";
                        if (row.InvoiceUnitNetPrice > 0) {
                            linia += "Cena{n" + String.Format("{0:0.00}", row.InvoiceUnitNetPrice).Replace(",", ".") + "}";
                        }
                        sw.WriteLine(linia);
                    }
                }
                finally
                {
                    sw.Close();
                }

                if (MessageBox.Show("Czy oznaczyć dokument(y) jako wyeksportowane?", "Czy ustawić jako wyeksportowane?", 
                    MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                    setNagasExported(Erp.conn, TrNId, Zaznaczenia);
                }
            }
        }



        public static void readKolektor(String filePath, int kodIdx, int iloscIdx, int cenaIdx,int NazwaIdx, int nrdokIx, bool CenaWGroszach, bool showConfirmation, string numerTxtDokumentu, string sciezkaWyjscia)
        {
          
            string[] lines = System.IO.File.ReadAllLines(filePath, System.Text.Encoding.Default);

            ArrayList docList = new System.Collections.ArrayList();
            
            dsDokument dokument = nrdokIx >= 0 ? null : new dsDokument();
            string nrDok="";


            foreach (String line in lines)
            {
                String[] row = line.Split(',');


                if (nrdokIx >= 0) {

                    string nrKol = numerTxtDokumentu + "_" + row[nrdokIx].Trim();

                    if (nrDok != nrKol) { // nowy nagłówek

                        if (dokument != null)
                        {
                            docList.Add(dokument);
                        }
                        dokument = new dsDokument();
                        nrDok = nrKol;

                        dokument.InvoiceNumber = nrDok;
                        dokument.format = dsDokument.Format.KOLEKTOR;
                        dokument.SalesDate = DateTime.Today;
                        dokument.InvoiceDate = DateTime.Today;
                        dokument.InvoicePaymentDueDate = DateTime.Today;
                    
                    }
                }
                ElementsRow newrow = dokument.Elements.NewElementsRow();

                if (kodIdx >= 0)
                {
                    newrow.EAN = row[kodIdx].Trim();
                    newrow.Code = newrow.EAN;
                }
                if (iloscIdx >= 0)
                {
                    try
                    {
                        newrow.InvoiceQuantity = decimal.Parse(row[iloscIdx].Trim(), CultureInfo.InvariantCulture);
                    }
                    catch 
                    {
                    }
                }
                if (cenaIdx >= 0)
                {
                    try
                    {
                        newrow.InvoiceUnitNetPrice = decimal.Parse(row[cenaIdx].Trim(), CultureInfo.InvariantCulture);
                        if (CenaWGroszach)
                        {
                            newrow.InvoiceUnitNetPrice = newrow.InvoiceUnitNetPrice / 100;
                        }
                    }
                    catch 
                    {
                    }
                }
                if (NazwaIdx >= 0)
                {
                    try
                    {
                        newrow.Name = row[NazwaIdx].Trim();
                    }
                    catch 
                    {
                    }
                }

                if (newrow.InvoiceQuantity != 0 && newrow.InvoiceUnitNetPrice != 0 )
                {
                    newrow.NetAmount =(newrow.InvoiceQuantity * newrow.InvoiceUnitNetPrice);
                }
                dokument.Elements.AddElementsRow(newrow);

                System.Console.WriteLine("\t" + line);
            }

            if (dokument != null) {
                docList.Add(dokument);
            }

            string doFile = "";

            foreach (dsDokument dok in docList)
            {
                bool zapisz = !showConfirmation;
                if (showConfirmation) {
                    dokForm form = new dokForm();
                    form.dsDokument1 = dok;
                    form.ShowDialog();
                    zapisz = form.zapisz;
                }

                if (zapisz)
                {
                    String target = sciezkaWyjscia + "Doc_";
                    if (dok.InvoiceNumber.Trim() != "")
                        target += dok.InvoiceNumber.Trim() + ".txt";
                    else
                        target += "kolektor.txt";
                    dok.savePCMFormat(target);
                    doFile += "," + target;
                }
            }
            System.Windows.Forms.MessageBox.Show("Wyeksportowano do pliku :" + doFile);
        }


        //Linia:Nazwa{Produkt}Kod{5900000000000}Ilosc{1.000000}Cena{n234.56}
        private String getParametrPCM(string parm, String line)
        {
            String ret = "";
            if (line.StartsWith(parm))
            {
                ret = line.Substring(parm.Length + 1, line.Length - parm.Length - 1);
            }
            return ret;
        }


        public void readFilePCMarket(String filePath)
        {
            Encoding encoding = Encoding.GetEncoding(28592);
            string[] lines = System.IO.File.ReadAllLines(filePath, encoding);

            this.format = dsDokument.Format.PCMarket;

            foreach (String line in lines)
            {
                if (line.StartsWith("Linia"))
                {
                    AddLinePcmImport(line);
                    
                }else if (line.StartsWith("NrDok")){
                    this.InvoiceNumber = getParametrPCM("NrDok", line);
                }else if (line.StartsWith("Data"))
                {
                    String data = getParametrPCM("Data", line);
                    if (DateTime.TryParseExact(data, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out this.InvoiceDate))
                    {
                        this.SalesDate = this.InvoiceDate;
                    }
                } else if (line.StartsWith("NazwaWystawcy"))
                {
                    this.SellerName = getParametrPCM("NazwaWystawcy", line);
                }
                else if (line.StartsWith("UlicaWystawcy"))
                {
                    this.SellerStreetAndNumber = getParametrPCM("UlicaWystawcy", line);
                }
                else if (line.StartsWith("KodWystawcy"))
                {
                    this.SellerPostalCode = (getParametrPCM("KodWystawcy", line));
                } else if (line.StartsWith("MiastoWystawcy"))
                {
                    this.SellerCityName = getParametrPCM("MiastoWystawcy", line);
                }
                else if (line.StartsWith("NIPWystawcy"))
                {
                    this.SellerTaxID = getParametrPCM("NIPWystawcy", line);
                }
                else if (line.StartsWith("KontoWystawcy"))
                {
                    this.SellerAccountNumber = getParametrPCM("KontoWystawcy", line);
                }
                else if (line.StartsWith("TerminPlatn"))
                {
                    try
                    {
                        this.InvoicePaymentTerms = int.Parse(getParametrPCM("TerminPlatn", line));
                    }
                    catch
                    {
                        try
                        {
                            this.InvoicePaymentDueDate = DateTime.Parse(getParametrPCM("TerminPlatn", line));
                        }
                        catch
                        {
                        }
                    }
                    
                } else if (line.StartsWith("Magazyn"))
                {
                    this.InvoiceMag = getParametrPCM("Magazyn", line);
                }


            }

        }

        private void AddLinePcmImport(string line)
        {

            ElementsRow newrow = this.Elements.NewElementsRow();

            String nazwa = getParametrPCMLine("Nazwa", line);
            if (nazwa != "")
            {
                newrow.Name = nazwa;
            }

            String kod = getParametrPCMLine("Kod", line);
            if (kod != "")
            {
                newrow.EAN = kod;
                newrow.Code = kod;
            }

            String jm = getParametrPCMLine("Jm", line);
            if (jm != "")
            {
                newrow.UnitOfMeasure = jm;
            }

            String vat = getParametrPCMLine("Vat", line);
            if (vat != "")
            {
                try
                {
                    newrow.TaxRate = decimal.Parse(vat, CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }


            String ilosc = getParametrPCMLine("Ilosc", line);
            if (ilosc != "")
            {
                try
                {
                    newrow.InvoiceQuantity = decimal.Parse(ilosc, CultureInfo.InvariantCulture); //{1.000000}Cena{b31.68}
                }
                catch
                {
                }

            }
            String cena = getParametrPCMLine("Cena", line);
            if (cena != "")
            {
                try
                {
                    String cenaStr = cena.Substring(1, cena.Length - 1);
                    newrow.InvoiceUnitNetPrice = decimal.Parse(cenaStr, System.Globalization.CultureInfo.GetCultureInfo("en-US")); //{1.000000}Cena{b31.68}
                }
                catch (Exception)
                {

                }

                if (cena.StartsWith("b"))
                {
                    //podana cena brutto
                    newrow.InvoiceUnitNetPrice = newrow.InvoiceUnitNetPrice / ((100+ newrow.TaxRate)/100);
                }

            }
            if (cena != "")
            {
                try
                {

                    newrow.NetAmount = newrow.InvoiceQuantity * decimal.Parse(cena.Substring(1, cena.Length - 1), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                }

                if (cena.StartsWith("b")) {
                    newrow.NetAmount = newrow.NetAmount / ((100 + newrow.TaxRate) / 100);
                }
            }

            /////CenaSp{n10.01}
            String cenaSP = getParametrPCMLine("CenaSp", line);
            if (cena != "")
            {
                try
                {
                    newrow.SellPrice = decimal.Parse(cenaSP.Substring(1, cenaSP.Length - 1),
                        System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                }
                catch
                {
                }

                if (cenaSP.StartsWith("b"))
                {
                    newrow.SellPrice = newrow.SellPrice / ((100 + newrow.TaxRate) / 100);
                }
            }

            
            this.Elements.AddElementsRow(newrow);

        }

        private String getParametrPCMLine(String par, String line)
        {
            String ret = "";

            int idx = line.IndexOf(par);
            if (idx >= 0)
            {
                String ls = line.Substring(idx + (par.Length+1));
                int idx2 = ls.IndexOf("}");
                if (idx2 >= 0)
                {
                    ret = ls.Substring(0, idx2);
                }
            }

            return ret;
        }

        
        public void readKolektor(String filePath, int kodIdx, int iloscIdx, int cenaIdx, int NazwaIdx, bool CenaWGroszach)
        {
            
            this.format = dsDokument.Format.KOLEKTOR;
            this.SalesDate = DateTime.Today;
            this.InvoiceDate = DateTime.Today;
            this.InvoicePaymentDueDate = DateTime.Today;

            this.Elements.Clear();
            string[] lines = System.IO.File.ReadAllLines(filePath, System.Text.Encoding.Default);
            foreach (String line in lines)
            {
                ElementsRow newrow = Elements.NewElementsRow();

                String[] row = line.Split(',');

                if (kodIdx >= 0)
                {
                    newrow.EAN = row[kodIdx].Trim();
                    newrow.Code = newrow.EAN;
                }
                if (iloscIdx >= 0)
                {
                    try
                    {
                        newrow.InvoiceQuantity = decimal.Parse(row[iloscIdx].Trim(), CultureInfo.InvariantCulture);
                    }
                    catch 
                    {
                    }
                }
                if (cenaIdx >= 0) {
                    try
                    {
                        newrow.InvoiceUnitNetPrice = decimal.Parse(row[cenaIdx].Trim(), CultureInfo.InvariantCulture);
                        if (CenaWGroszach)
                        {
                            newrow.InvoiceUnitNetPrice = newrow.InvoiceUnitNetPrice /100;
                        }
                    }
                    catch 
                    {
                    }
                }
                if (NazwaIdx >= 0)
                {
                    try
                    {
                        newrow.Name = row[NazwaIdx].Trim();
                    }
                    catch 
                    {
                    }
                }

                if (newrow.InvoiceQuantity != 0 && newrow.InvoiceUnitNetPrice != 0 )
                {
                    newrow.NetAmount =(newrow.InvoiceQuantity * newrow.InvoiceUnitNetPrice);
                }
                
                Elements.AddElementsRow(newrow);

                System.Console.WriteLine("\t"+line);

            }
            
        }

        public static string cleanUpCode(string code) {
            return code.Replace("'","_").Replace('"', '_').Trim();
        }

        private static string escapeSql(string value) {
            return value == null ? "" : value.Replace("'", "''");
        }

        public void readFilie(String filePath, DokumentLibrary.dsSchematyImportu.TypSchematu typ)
        {

            if (typ == dsSchematyImportu.TypSchematu.ECOD)
            {
                readFileECOD(filePath);
            }
            else if (typ == dsSchematyImportu.TypSchematu.PCMarket) {
                readFilePCMarket(filePath);
            }
        }

        public void readFileECOD(String filePath)
        {

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            try
            { 
                doc.Load(filePath);

                this.format = dsDokument.Format.ECOD;

                System.Xml.XmlNode headerNode = doc.DocumentElement["Invoice-Header"];

                this.InvoiceNumber = headerNode["InvoiceNumber"].InnerText;
                this.InvoiceDate = DateTime.Parse(headerNode["InvoiceDate"].InnerText);
                this.SalesDate = DateTime.Parse(headerNode["SalesDate"].InnerText);
                this.InvoiceCurrency = headerNode["InvoiceCurrency"].InnerText;
                this.InvoicePaymentDueDate = DateTime.Parse(headerNode["InvoicePaymentDueDate"].InnerText);
                try
                {
                    this.InvoicePaymentTerms = int.Parse(headerNode["InvoicePaymentTerms"].InnerText);
                }
                catch
                {
                }

                System.Xml.XmlNode sellerNode = doc.DocumentElement["Invoice-Parties"]["Seller"];
                try
                {
                    this.SellerILN = sellerNode["ILN"].InnerText;
                }
                catch
                {
                }
                try
                {
                    this.SellerTaxID = sellerNode["TaxID"].InnerText;
                }
                catch
                {
                }
                if (sellerNode["AccountNumber"] != null) this.SellerAccountNumber = sellerNode["AccountNumber"].InnerText;
                try
                {
                    this.SellerName = sellerNode["Name"].InnerText;
                }
                catch
                { }
                try
                {
                    this.SellerStreetAndNumber = sellerNode["StreetAndNumber"].InnerText;
                }
                catch
                {
                }
                try
                {
                    this.SellerPostalCode = sellerNode["PostalCode"].InnerText;
                }
                catch
                {
                }
                if (sellerNode["CityName"] != null) this.SellerCityName = sellerNode["CityName"].InnerText;
                if (sellerNode["Country"] != null) this.SellerCountry = sellerNode["Country"].InnerText;

                System.Xml.XmlNode linesNode = doc.DocumentElement["Invoice-Lines"];
                System.Xml.XmlNodeList nodes = linesNode.SelectNodes("Line");

                foreach (System.Xml.XmlNode lineNode in nodes)
                {

                    System.Xml.XmlNode lineItem = lineNode["Line-Item"];

                    ElementsRow newrow = this.Elements.NewElementsRow();
                    newrow.Lp = int.Parse(lineItem["LineNumber"].InnerText, CultureInfo.InvariantCulture);
                    newrow.EAN = lineItem["EAN"].InnerText;
                    newrow.EAN = cleanUpCode(newrow.EAN);
                    newrow.Code = lineItem["SupplierItemCode"].InnerText;
                    newrow.Code = cleanUpCode(newrow.Code);

                    newrow.Name = lineItem["ItemDescription"].InnerText;
                    newrow.InvoiceQuantity = decimal.Parse(lineItem["InvoiceQuantity"].InnerText, CultureInfo.InvariantCulture);
                    newrow.UnitOfMeasure = lineItem["UnitOfMeasure"].InnerText;
                    try
                    {
                        newrow.InvoiceUnitPacksize = decimal.Parse(lineItem["InvoiceUnitPacksize"].InnerText, CultureInfo.InvariantCulture);
                        newrow.PackItemUnitOfMeasure = lineItem["PackItemUnitOfMeasure"].InnerText;
                    }
                    catch
                    { 
                    }
                    
                    newrow.InvoiceUnitNetPrice = decimal.Parse(lineItem["InvoiceUnitNetPrice"].InnerText, CultureInfo.InvariantCulture);
                    newrow.TaxRate = decimal.Parse(lineItem["TaxRate"].InnerText, CultureInfo.InvariantCulture);
                    newrow.TaxAmount = decimal.Parse(lineItem["TaxAmount"].InnerText, CultureInfo.InvariantCulture);
                    newrow.NetAmount = decimal.Parse(lineItem["NetAmount"].InnerText, CultureInfo.InvariantCulture);
                    this.Elements.AddElementsRow(newrow);

                }

                System.Xml.XmlNode summaryNode = doc.DocumentElement["Invoice-Summary"];
                TotalLines = int.Parse(summaryNode["TotalLines"].InnerText, CultureInfo.InvariantCulture);
                TotalNetAmount = decimal.Parse(summaryNode["TotalNetAmount"].InnerText, CultureInfo.InvariantCulture);
                TotalTaxAmount = decimal.Parse(summaryNode["TotalTaxAmount"].InnerText, CultureInfo.InvariantCulture);
                TotalGrossAmount = decimal.Parse(summaryNode["TotalGrossAmount"].InnerText, CultureInfo.InvariantCulture);
                
                System.Xml.XmlNode taxSummaryNode = summaryNode["Tax-Summary"];
                System.Xml.XmlNodeList taxSummaryList = taxSummaryNode.SelectNodes("Tax-Summary-Line");
                foreach (System.Xml.XmlNode taxSumC in taxSummaryList) {
                    TaxSummaryRow taxrow = this.TaxSummary.NewTaxSummaryRow();
                    taxrow.TaxRate = taxSumC["TaxRate"].InnerText;
                    taxrow.TaxAmount = taxSumC["TaxAmount"].InnerText;
                    taxrow.TaxableBasis = taxSumC["TaxableBasis"].InnerText;
                    taxrow.TaxableAmount = taxSumC["TaxableAmount"].InnerText;
                    taxrow.GrossAmount = taxSumC["GrossAmount"].InnerText;
                    this.TaxSummary.AddTaxSummaryRow(taxrow);
                }
            } catch (Exception) {
                throw;
            }

        }

        public bool checkSum() {
            return true;
        }

        public static int uruchomProgram(string programPath, string arugments, bool waitForExit = true) {


            ProcessStartInfo p = new ProcessStartInfo();
            p.Arguments = arugments;
            p.FileName = programPath;
            p.WindowStyle = ProcessWindowStyle.Normal;
            p.CreateNoWindow = false;

            int ExitCode = 0;

            using (Process proc = Process.Start(p))
            {
                if (waitForExit)
                {
                    proc.WaitForExit();

                    ExitCode = proc.ExitCode;
                }
            }

            return ExitCode;

        }

        public void getFromDataBase(System.Data.SqlClient.SqlConnection conn, int TrNId, int CenaId, String Zaznaczenia,  string nagQuery, string elemQuery, bool onlyElem = false)
        {
            this.TrNId = TrNId;
            this.Zaznaczenia = Zaznaczenia;
            this.CenaId = CenaId;
            if (!onlyElem) {
                getNagFromDataBase(conn, TrNId, Zaznaczenia, nagQuery);
            }
            getElemFromDataBase(conn, TrNId, CenaId, Zaznaczenia, "",  elemQuery);
            ZmienCeneOProcent(ZmienCeneProcent);
            
        }

        public void ZmienCeneOProcent(decimal procent) {
            this.ZmienCeneProcent = procent;
            foreach (ElementsRow row in this.Elements)
            {
                row.InvoiceUnitNetPrice = Math.Round(row.InvoiceUnitNetPrice * (100 + this.ZmienCeneProcent) /100, 2);
                row.NetAmount = row.InvoiceUnitNetPrice * row.InvoiceQuantity;
            }
        }

        public void getNagFromDataBase(System.Data.SqlClient.SqlConnection conn, int TrNId, string Zaznaczenia, string nagQuery)
        {
            
            String sql = nagQuery;
            if (TrNId != 0)
            {
                sql += " where TrN_TrNId=\t" + TrNId;
            }
            else if (Zaznaczenia != "")
            {
                sql += " JOIN  cdn. RptZaznaczenia2 ON RPZ2_GIDNumer = TrN_TrNId and  RpZ2_GUID = '" + escapeSql(Zaznaczenia) + "'";
            }

            
            getNagFromDataBase(conn, sql);

        }

        public void getNagFromDataBaseFiltr(System.Data.SqlClient.SqlConnection conn, string filtr, string sqlNag)
        {

            String sql = sqlNag;
            if (filtr != "")
            {
                sql += " where " + filtr;
            }
            getNagFromDataBase(conn, sql);

        }


        public void getNagFromDataBase(System.Data.SqlClient.SqlConnection conn, string query) {

            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(query, conn);

            Naglowki.Clear();
            try
            {
                da.Fill(Naglowki);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Bład podczas pobierania nagłówków :" + ex);
            }

            actuailzeHeader();
        }


        public void setNagasExported(System.Data.SqlClient.SqlConnection conn, int TrNId, string Zaznaczenia)
        {

            String sql = "update CDN.TraNag set TrN_TS_Export = CURRENT_TIMESTAMP ";
            if (TrNId != 0)
            {
                sql += " where TrN_TrNId=\t" + TrNId;
            }
            else if (Zaznaczenia != "")
            {
                sql += " FROM  cdn. RptZaznaczenia2 where RPZ2_GIDNumer = TrN_TrNId and  RpZ2_GUID = '" + escapeSql(Zaznaczenia) + "'";
            }
            else
            {
                return;
            }

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(sql, conn);

            try
            {
                cmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Błąd podczas oznaczania dokumentów jako wyeksportowane " + ex);
            }

           
        }

        public void getElemFromDataBase(System.Data.SqlClient.SqlConnection conn, int TrNId, int CenaId, string Zaznaczenia, string IdNaglowkow, string elemquery)
        {
            String sql = elemquery;
            if (TrNId != 0 && !sql.Contains("@TrnId") )
            {
                sql += " where TrN_TrNId=\t" + TrNId;
            }
            else 
            {
                if (IdNaglowkow != null && IdNaglowkow != "")
                {
                    sql = sql.Replace("HEADERS_ID", IdNaglowkow);
                }

                if (Zaznaczenia != "")
                {
                    sql += " JOIN  cdn. RptZaznaczenia2 ON RPZ2_GIDNumer = TrN_TrNId and  RpZ2_GUID = '" + escapeSql(Zaznaczenia) + "'";
                }
            }

            
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(sql,conn);

            if (sql.Contains("@CenaId"))
            {
                System.Data.SqlClient.SqlParameter param = new System.Data.SqlClient.SqlParameter("@CenaId", System.Data.SqlDbType.Int);
                param.Value = CenaId;
                da.SelectCommand.Parameters.Add(param);
            }

            if (TrNId != 0 && sql.Contains("@TrnId") )
            {
                System.Data.SqlClient.SqlParameter paramTrn = new System.Data.SqlClient.SqlParameter("@TrnId", System.Data.SqlDbType.Int);
                paramTrn.Value = TrNId;
                da.SelectCommand.Parameters.Add(paramTrn);
            }


            Elements.Clear();
            try
            {
                da.Fill(Elements);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Błąd podczas pobierania elementów " + ex);
            }
        }

        public void getNagFromiPos(dsSchematyImportu.ImportSchematRow schemat) {
            getNagFromiPos(schemat.Isc_Serwer, schemat.Isc_DB, schemat.Isc_Parm4);
        }



        public void getNagFromiPos(string serwer, string PosGroup, string defId) {

            String sql = "/toexport/" + PosGroup;
            if (defId != null && defId != "") {
                sql = "/toexport/" + PosGroup + "/"+defId;
            }

            this.docList = iPosLib.DocInfo.getList(serwer,sql);

            Naglowki.Clear();
            foreach (iPosLib.DocInfo d in docList) {
                if (d.remote_id == 0) {

                    NaglowkiRow row = Naglowki.NewNaglowkiRow();
                    row.TrN_DataDok = new DateTime(d.year, d.month, d.dayofmonth);
                    row.TrN_DataOpe = row.TrN_DataDok;
                    row.TrN_DataWys = row.TrN_DataDok;
                    row.TrN_Numer = d.number;
                    row.TrN_NumerPelny = d.number + "/" + d.shift + "/" + d.posid;
                    if (d.description != null) row.TrN_Opis = d.description;
                    if (d.customer != null) row.TrN_PodId = d.customer.remote_id;
                    row.TrN_Rok = d.year;
                    row.TrN_Miesiac = d.month;
                    if (d.payment != null) row.TrN_FPlId = d.payment.remote_id;
                    row.TrN_TypNB = 2;
                    row.TrN_ExtId = d._id;

                    row.TrN_Seria = d.posid; //mag
                    if (d.definition != null && d.definition.remote_id != 0)
                    {
                     row.TrN_DdfId = d.definition.remote_id;

                    }

                    Naglowki.AddNaglowkiRow(row);
                }
            }
        }


        public void getElemFromiPos(string serwer, string doc_id)
        {

            List<iPosLib.LineInfo> lineList = new List<iPosLib.LineInfo>();
            try
            {
                lineList = iPosLib.LineInfo.getListForDocument(serwer, doc_id);
            }
            catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine("Błąd pobierania pozycji dokumentu " + doc_id + ": " + ex, "iPos");
                throw;
            }
            
            if (lineList.Count == 0)
            {
                System.Diagnostics.Trace.WriteLine("Brak pozycji w dokumencie: " + doc_id, "iPos");
                return;
            }

            this.Elements.Clear();
            foreach (iPosLib.LineInfo i in lineList)
            {

                if (!i.storno && i.quantity>0)
                {
                /////przetworzenie na element dokumentu ERP
                ElementsRow row = Elements.NewElementsRow();

                row.OptimaId = i.article_remote_id;
                row.Name = i.name;
                row.BasePrice = i.orginal_price;
                row.SellPrice = i.price;
                row.Description = i.description;
                row.TaxRate = i.tax;
                row.Lp = i.lp;

                row.PackItemUnitOfMeasure = i.um;
                row.InvoiceQuantity = (decimal)i.quantity;
                row.NetAmount = i.value;

                Elements.AddElementsRow(row);
                }
            }
        }

        public void actuailzeHeader() {
            if (this.Naglowki.Count > 0)
            {
                NaglowkiRow nag = this.Naglowki[0];
                currRow = nag;
            }

                if (currRow != null) {
                    this.InvoiceNumber = currRow.TrN_NumerPelny;
                    this.InvoiceDate = currRow.TrN_DataDok;
                    this.SalesDate = currRow.TrN_DataOpe;
                    this.InvoicePaymentDueDate = currRow.TrN_DataDok.AddDays(7); 
                    this.SellerILN = currRow.TrN_PodmiotGLN;
                    this.SellerTaxID = currRow.TrN_PodNipKraj + currRow.TrN_PodNipE;
                    this.SellerCode = currRow.TrN_PodKod;
                    this.TrN_Korekta = currRow.TrN_Korekta;
                    this.TrN_ZwrIdOpt = currRow.TrN_ZwrIdOpt;
                    this.InvoiceCurrency = currRow.TrN_Waluta;
                    try
                    {
                        this.InvoiceMag = currRow.MAG_Symbol;
                    }
                    catch
                    {
                    }
                    
                }
        }


        public void actuailzeCurRow()
        {
            if (Naglowki.Count == 0 && currRow == null)
            {
                currRow = Naglowki.NewNaglowkiRow();

                currRow.TrN_NumerPelny = this.InvoiceNumber;
                currRow.TrN_DataDok = this.InvoiceDate;
                currRow.TrN_DataOpe = this.SalesDate;
                currRow.TrN_Termin = this.InvoicePaymentDueDate;
                currRow.TrN_PodmiotGLN = this.SellerILN;
                currRow.TrN_PodNipKraj = this.SellerTaxID;
                currRow.TrN_PodKod = this.SellerCode;
                currRow.TrN_Korekta = this.TrN_Korekta;
                currRow.TrN_ZwrIdOpt = this.TrN_ZwrIdOpt;
                currRow.TrN_Waluta = this.InvoiceCurrency;
                try {
                    currRow.MAG_Symbol = InvoiceMag;
                } catch {
                }

                currRow.TrN_Lines = this.Elements.Count;
                
            }
        }

        public string createDokNagFromDokList(string mag) {

            string ret = "";
            try
            {
                if (this.Naglowki.Count > 0)
                {
                    ret = "( ";
                    bool first = true;
                    NaglowkiRow row;
                    System.Data.DataRow[] results = this.Naglowki.Select("MAG_Symbol='" + mag + "'");
                    for (int i = 0; i < results.Length; i++)
                    {

                        row = (NaglowkiRow)results[i];

                        
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            ret += ", ";
                        }

                        ret+= row.TrN_TrNID;

                    }

                    ret += " )";
                }

                InvoiceMag = mag;

            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

            return ret;
        }

        public void sprawdzJednoski() {

            dsKonfiguracja konf = dsKonfiguracja.Deserializuj(dsKonfiguracja.getPath());
            if (konf != null)
            {
                foreach (ElementsRow e in this.Elements)
                {
                    try
                    {
                        e.UnitOfMeasure = konf.getJM(e.UnitOfMeasure);
                        if (e.PackItemUnitOfMeasure != null && e.PackItemUnitOfMeasure != "")
                        {
                            e.PackItemUnitOfMeasure = konf.getJM(e.PackItemUnitOfMeasure);
                        }
                        else
                        {
                            e.PackItemUnitOfMeasure = e.UnitOfMeasure; 
                        }
                    }
                    catch (Exception) {
                        
                    }
                }
            }
        }

        public System.Collections.Generic.List<String> getMagazyny() {
            System.Collections.Generic.List<String> ret = new List<string>();

            foreach ( NaglowkiRow row in this.Naglowki)
            {
                if (!ret.Contains(row.MAG_Symbol))
                {
                   ret.Add(row.MAG_Symbol);
                }
            }
            return ret;
        }  
        public void procesujPlikiDomyslny() {
            DokumentLibrary.dsSchematyImportu.ImportSchematRow schemRow = DokumentLibrary.dsSchematyImportu.getSchematEDI();
            procesujPliki(schemRow, true);//procesowanie plikow automatycznie

              
        }

    }
}

#pragma warning restore 1591
