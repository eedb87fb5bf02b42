using Biblioteka;

namespace DokumentLibrary {
    

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("dsKsiegowosc")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class dsKsiegowosc : global::System.Data.DataSet {
        public static System.Collections.ArrayList bledy;
        public static System.Collections.ArrayList bledyNumery;
        private VatNagDataTable tableVatNag;

        private VatElemDataTable tableVatElem;

        private DekNagDataTable tableDekNag;

        private DekElemDataTable tableDekElem;

        private ImportElemDataTable tableImportElem;

        private SymboleDataTable tableSymbole;

        private MapowanieDataTable tableMapowanie;

        private KategorieDataTable tableKategorie;

        private RejestryDataTable tableRejestry;

        private IdDataTable tableId;

        private BledneKontaDataTable tableBledneKonta;
        public bool Bledne;

        public System.DateTime ostatnieKsiegowanie;

        public MapowanieRow cuurrentMapowanie;

        public static string VatNagSelect;

        public static string VatElemSelect;

        public static string VatNagSelect2;

        public static string VatElemSelect2;

        public static string AgrRodzaj;

        public static string AgrDziennik;

        public static string DataOstKsiCzystego;

        public static string DekNagSelect;

        public static string LISTABLEDNYCHKONT;

        public static string WarunekBlednychKont;

        public static string DekElemSelect;

        public static string DekElemSelectAgregowane;

        public static string MapowanieSelect;

        public static string MapowanieUpdate;

        public static string MapowanieDelete;

        public static string MapowanieAdd;

        public static string DefaultRejestrVAT;

        public static int kkk;

        public static infoBox box;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public VatNagDataTable VatNag {
            get {
                return this.tableVatNag;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public VatElemDataTable VatElem {
            get {
                return this.tableVatElem;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public DekNagDataTable DekNag {
            get {
                return this.tableDekNag;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public DekElemDataTable DekElem {
            get {
                return this.tableDekElem;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public ImportElemDataTable ImportElem {
            get {
                return this.tableImportElem;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public SymboleDataTable Symbole {
            get {
                return this.tableSymbole;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public MapowanieDataTable Mapowanie {
            get {
                return this.tableMapowanie;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public KategorieDataTable Kategorie {
            get {
                return this.tableKategorie;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public RejestryDataTable Rejestry {
            get {
                return this.tableRejestry;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public IdDataTable Id {
            get {
                return this.tableId;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public BledneKontaDataTable BledneKonta {
            get {
                return this.tableBledneKonta;
            }
        }
                public void uruchomSchematVat(dsSchematyImportu.ImportSchematRow schemat, bool pokażForm = false, string parms = "", bool ekranPosredni = false, bool import = true, bool procedura = true, bool loguj = false) {
                    if (schemat.Isc_Kierunek == 0) { 
                        if (import){
                            if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.SQL)
                            {
                                importujRejestryVat();
                            } else if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.Unifactor)
                            {
                                  ProcesujAutomat(schemat, pokażForm);
                            }
                         }
                    }
            
                }

                public void uruchomSchematDek(dsSchematyImportu.ImportSchematRow schemat, bool pokażForm = false, string parms = "", bool ekranPosredni = false, bool import = true, bool procedura = true, bool loguj = false) {
                    if (schemat.Isc_Kierunek == 0) {
                        if (import)
                        {
                            if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.SQL)
                            {
                                importujDekrety();
                            }  
                        }
                    }



                
                }




       

        public void getVatNagFromDB(System.Data.SqlClient.SqlConnection conn, int rok, int miesiac ) {
            string sel = VatNagSelect;
            if (rok != 0 && miesiac != 0)
            {
                sel = VatNagSelect2;

                sel += " where VaN_DeklRokMies ="+(rok*100 + miesiac).ToString();
            }

            System.Data.SqlClient.SqlDataAdapter adapterVatNag = new System.Data.SqlClient.SqlDataAdapter(sel, conn);
            this.VatNag.Clear();
            try {
                adapterVatNag.Fill(this.VatNag);
            } catch(System.Exception e) {
                System.Windows.Forms.MessageBox.Show("Bład podczas pobierania nagłówków :" + e);
            }

        }

        public void getVatElemFromDB(System.Data.SqlClient.SqlConnection conn, int rok, int miesiac )
        {
            string sel = VatElemSelect;
            if (rok != 0 && miesiac != 0) {

                sel = VatElemSelect2;
    
                sel +=" where Vat_VaNID in ( select VaN_VaNId from [dbo].[VatNagImpView2] where VaN_DeklRokMies = "+(rok*100 + miesiac)+")";
            }

            System.Data.SqlClient.SqlDataAdapter adapterVatElem = new System.Data.SqlClient.SqlDataAdapter(sel, conn);
            this.VatElem.Clear();
            try {
                adapterVatElem.Fill(this.VatElem);
            } catch(System.Exception e) {
                System.Windows.Forms.MessageBox.Show("Bład podczas pobierania nagłówków :" + e);
            }

        }

        public void getVat(System.Data.SqlClient.SqlConnection conn, int rok, int miesiac) {
            this.getVatNagFromDB (conn, rok, miesiac);
            this.getVatElemFromDB (conn, rok, miesiac);
        }



        public void getLastDate(System.Data.SqlClient.SqlConnection conn) {

            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(dsKsiegowosc.DataOstKsiCzystego, conn);
            try {
                object data = command.ExecuteScalar ();
                this.ostatnieKsiegowanie = System.DateTime.Parse(data.ToString ());
            } catch(System.Exception ex) {
                Log.LogAdd("Błąd podczas pobierania daty ostatniego księgowania " + ex, 0, "");
            }

        }

        public void getDekNagFromDB(System.Data.SqlClient.SqlConnection conn, bool bledne) {
            string sel = DekNagSelect;
            if (bledne) {
                sel = sel + " where  DeN_DeNId IN " + dsKsiegowosc.WarunekBlednychKont;
            } else {
                 sel = sel + " where  DeN_DeNId NOT IN " + dsKsiegowosc.WarunekBlednychKont;

            }
            System.Data.SqlClient.SqlDataAdapter adapterDekNag = new System.Data.SqlClient.SqlDataAdapter(sel, conn);
            adapterDekNag.SelectCommand.CommandTimeout = 10000;
                this.DekNag.Clear();
            try {
                adapterDekNag.Fill(this.DekNag);
                if (kkk ==0 )this.przygotujKategoriaRodzajInfo(bledne);
                
            } catch(System.Exception e) {
                System.Windows.Forms.MessageBox.Show("Bład podczas pobierania nagłówków dekretor :" + e);
            }

        }

        public void przygotujKategoriaRodzajInfo(bool bledne) {

            this.Kategorie.Clear();
            this.Rejestry.Clear();
            Log.LogAdd("Pobieranie agregat dekretów wg rodzaju ", 0, "");
            string sel = AgrRodzaj;
            if (bledne) {
                sel = sel + " where  DeN_DeNId IN " + dsKsiegowosc.WarunekBlednychKont;
            } else {
                 sel = sel + " where  DeN_DeNId NOT IN " + dsKsiegowosc.WarunekBlednychKont;

            }
            sel += " GROUP BY DeN_Kategoria";
            System.Data.SqlClient.SqlDataAdapter adapterKategorie = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
            try {
                adapterKategorie.Fill(this.Kategorie);
            } catch(System.Exception e) {
                Log.LogAdd("Błąd podczas pobierania agregat dekretów wg rodzaju " + e, 0, "");
            }
            sel = AgrDziennik;
            if (bledne) {
                sel = sel + "where  DeN_DeNId IN " + dsKsiegowosc.WarunekBlednychKont;
            } else {
                 sel = sel + "where  DeN_DeNId NOT IN " + dsKsiegowosc.WarunekBlednychKont;

            }
            sel += " GROUP BY DeN_Dziennik";
            Log.LogAdd("Pobieranie agregat dekretów wg dziennika ", 0, "");
            adapterKategorie = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
            try {
                adapterKategorie.Fill(this.Rejestry);
            } catch(System.Exception e) {
                Log.LogAdd("Błąd podczas pobierania agregat dekretów wg rejestru " + e, 0, "");
            }
            foreach (KategorieRow kRow in this.Kategorie) {
                if (kRow.Symbol == "P") {
                    kRow.Nazwa = "Płace";
                } else if (kRow.Symbol == "S") {
                    kRow.Nazwa = "Sprzedaż";
                } else if (kRow.Symbol == "M") {
                    kRow.Nazwa = "Magazyn";
                } else if (kRow.Symbol == "R") {
                    kRow.Nazwa = "Raport KB";
                }

            }

        }



        public void getListeBlednychKont(System.Data.SqlClient.SqlConnection conn, int DekId = 0) {
            string sel = LISTABLEDNYCHKONT;
            if (DekId != 0) {
                sel = sel + " and DeN_DeNId =" + DekId;

            }
            System.Data.SqlClient.SqlDataAdapter adapterBledneKonta = new System.Data.SqlClient.SqlDataAdapter(sel, conn);
            adapterBledneKonta.SelectCommand.CommandTimeout = 10000;
                this.BledneKonta.Clear();
            try {
                adapterBledneKonta.Fill(this.BledneKonta);
            } catch(System.Exception e) {
                System.Windows.Forms.MessageBox.Show("Bład podczas pobierania BledneKonta :" + e);
            }

        }

        public void getDekElemFromDB(System.Data.SqlClient.SqlConnection conn, bool bledne, bool agregowane) {
            string sel = DekElemSelect;

            if (agregowane) {

                sel = dsKsiegowosc.DekElemSelectAgregowane;
            }

            if (bledne) {

                 sel = sel + " where  DeE_DeNId IN " + dsKsiegowosc.WarunekBlednychKont;
            } else {
                 sel = sel + " where  DeE_DeNId NOT IN " + dsKsiegowosc.WarunekBlednychKont;

            }
            sel += " ORDER BY DeE_KontoWn, DeE_KontoMa ";
            System.Data.SqlClient.SqlDataAdapter adapterDekElem = new System.Data.SqlClient.SqlDataAdapter(sel, conn);
            adapterDekElem.SelectCommand.CommandTimeout = 10000;
                this.DekElem.Clear();
            try {
                adapterDekElem.Fill(this.DekElem);
            } catch(System.Exception e) {
                System.Windows.Forms.MessageBox.Show("Bład podczas pobierania elementow dekretow :" + e);
            }



        }



        public void getDek(System.Data.SqlClient.SqlConnection conn, bool bledne, bool agregowane) {
            this.Bledne = bledne;
            this.getDekNagFromDB (conn, bledne);
            this.getDekElemFromDB (conn, bledne, agregowane);
            this.getLastDate (conn);
        }


        public void importujRejestryVat() {
            ImportRejestrVatInfo inf = new ImportRejestrVatInfo();
            inf.ShowDialog();
            if (inf.OK) {
                Log.LogAdd("Rozpoczynam import rejestru VAT :"+System.DateTime.Now+" Operator:"+Erp.ERP.getOperator().Akronim, 0, "");
                Log.LogAdd("Połączenie do Bazy", 0, "");
                Erp.ERP.PolaczSql();
                Log.LogAdd("Rozpoczynam sesje importu", 0, "");
                int sesja = this.RozpocznijSesjeImportu(RodzajImportu.Vat);
                Log.LogAdd("Id sesji importu " + sesja, 0, "");

                if (sesja > 0) {
                    this.usunImporty(RodzajImportu.Vat, inf.Rok, inf.Miesiac);
                    int rokMies = inf.Rok * 100 + inf.Miesiac;
                    string sel = "select VaN_VaNID from CDN.VatNag where VaN_RokMies ="+rokMies+"  and VaN_Rejestr = @Rejestr";
                    System.Data.SqlClient.SqlDataAdapter ad = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
                    ad.SelectCommand.Parameters.AddWithValue("@Rejestr", (object)DefaultRejestrVAT ?? "");
                    System.Data.DataTable tIDs = new System.Data.DataTable();
                    ad.Fill(tIDs);
                    foreach (System.Data.DataRow row in tIDs.Rows) {
                        int id = (int)row["VaN_VaNID"];
            Log.LogAdd("Usuwam zapis " + id, 0, "");
                        this.usunVatOptima(id);
                    }

                    this.getVat (Erp.remoteConn, inf.Rok, inf.Miesiac);
                    this.saveVatToOptima (sesja, inf.Porcje, inf.SaveEach, null);
                    int ile = this.ZamknijSesjeImportu (sesja);

                    Log.LogAdd("Zamknięto sesje importu. Zaimportowoano :" + ile + " dokumentów", 0, "");

                }

            }
        }

        public void importujDekrety() {
            this.importujDekrety(0);

        }

        public void importujDekrety(int ile) {
            Log.LogAdd("Rozpoczynam import Dekretów :"+System.DateTime.Now+" Operator:"+Erp.ERP.getOperator().Akronim, 0, "");
            Log.LogAdd("Połączenie do Bazy", 0, "");
            Erp.ERP.PolaczSql();


            Log.LogAdd("Rozpoczynam sesje importu", 0, "");
            int sesja = this.RozpocznijSesjeImportu(RodzajImportu.Dekrety);
            Log.LogAdd("Id sesji importu " + sesja, 0, "");
            if (ile > 0) {
                dsKsiegowosc.bledy = new System.Collections.ArrayList();
                dsKsiegowosc.bledyNumery = new System.Collections.ArrayList();
            }

            if (sesja > 0) {
                //najpierw sprawdź czy w logu są dokumenty nowe które są juz zaimportowane ( tylko przy pierwszym przebiegu)
                if (ile == 0 || dsKsiegowosc.kkk ==0) SprawdzZmienioneZapisy(RodzajImportu.Dekrety, sesja);
                this.getDek (Erp.remoteConn, false, false);
                if (dsKsiegowosc.box == null) {
                    dsKsiegowosc.box = new infoBox();
                }
                if (ile == 0 || dsKsiegowosc.kkk == 0 ) {
                
                    dsKsiegowosc.box.ileDokumentow = this.DekNag.Count;
                    dsKsiegowosc.box.dsKsiegowosc1.DekNag.Merge(this.DekNag);
                    dsKsiegowosc.box.dsKsiegowosc1.Kategorie.Merge(this.Kategorie);
                    dsKsiegowosc.box.dsKsiegowosc1.Rejestry.Merge(this.Rejestry);
                    dsKsiegowosc.box.SesId = sesja;
                    
                    dsKsiegowosc.box.ShowDialog();
                }
      
                    if (dsKsiegowosc.box.Importuj  || ile >0) {
                        if (dsKsiegowosc.box.Agreguj) {
                            this.getDekElemFromDB(Erp.remoteConn, false, true);
                        }

                        this.saveDekToOptima(sesja, dsKsiegowosc.box.Paczka, dsKsiegowosc.box.SesjaPoKazdym, ile, dsKsiegowosc.box.Rodzaj, dsKsiegowosc.box.Rejestr, dsKsiegowosc.box.DataOd, dsKsiegowosc.box.DataDo, dsKsiegowosc.box.Rozliczaj);
                        int ile2 = this.ZamknijSesjeImportu(sesja);
                        Log.LogAdd("Zamknięto sesje importu. Zaimportowoano :" + ile2 + " dokumentów", 0, "");
                    }

            }
        }


        //sprawdza czy Optima posiada wszytkie dzienniki
        public bool sprawdzIstnienieSlownikow(RodzajImportu r) {
            Log.LogAdd("Sprawdzam istnienie słowników niezbędnych do importu ", 0, "");
            string sel ;

            if (r == RodzajImportu.Dekrety) {
                sel = "select  DeN_KodDowodu as Symbol from dbo.DekNagImpView where DeN_KodDowodu NOT IN ( select Dzi_Symbol from CDN.Dzienniki) GROUP BY DeN_KodDowodu ; ";
            } else {
                sel = "select  VaN_Rejestr as Symbol from dbo.VatNagImpView where VaN_Rejestr NOT IN (  select GrU_Nazwa from CDN.Grupy where GrU_Typ = VaN_Typ) GROUP BY VaN_Rejestr ";
            }
            this.Symbole.Clear();
            System.Data.SqlClient.SqlDataAdapter adapterSymbole = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
            adapterSymbole.Fill(this.Symbole);
            bool ok = true;
            if (this.Symbole.Count > 0) {
                string komunikat = "W Optimie należy brakuje definicji następujących ";
                if (r == RodzajImportu.Dekrety) {
                    komunikat += " dzienników księgowych ";
                } else {

                    komunikat += " rejestrów VAT ";
                }
                foreach (SymboleRow sRow in this.Symbole) {
                    komunikat = komunikat + "\t\n " + sRow.Symbol;
                }
                komunikat += " Czy mimo to chcesz kontynować import ? ( opcja zalecana NIE)";
                Log.LogAdd(komunikat, 0, "");
                ok = System.Windows.Forms.MessageBox.Show(komunikat, "Czy kontynować import", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes;
            }
            return ok;
        }
        //usuwa poprzednio zimportowane dokumenty wraz z informacją w logu 
        public void usunImporty(RodzajImportu r, int rok, int miesiac ) {
            Log.LogAdd("Sprawdzam dokumenty powtórnie wysłane do importu", 0, "");
            this.ImportElem.Clear();
            string sel = "SELECT e.*  FROM [dbo].[ImpElem] e JOIN dbo.ImpNag n ON ImE_ImpId = Imp_Id  where ImE_Stan >=0 and Imp_Typ = " + (int)r;
            if (rok != 0 && miesiac != 0)
            {
                sel = sel + " AND  ImE_Miesiac =" + miesiac + " and ImE_Rok = " + rok;

            }


            System.Data.SqlClient.SqlDataAdapter adapterElem = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
            try {

                adapterElem.Fill(this.ImportElem);
            } catch(System.Exception ee) {
                Log.LogAdd("Błąd podczas próby pobrania informacjo o powtórnym imporcie " + ee, 0, "");
                return;
            }
            foreach (ImportElemRow eRow in this.ImportElem) {
                Log.LogAdd(eRow.IdentyfikatorKsiegowy + " jest usuwany ", 0, "");
                if (r == RodzajImportu.Dekrety) {
                    this.usunDekretOptima(eRow.ImE_OptimaId);
                } else {
                    this.usunVatOptima(eRow.ImE_OptimaId);
                }
                this.wycofajLoga(eRow);
            }
        }



        public void ususnPrzedImportem() {

            string sel = "select dek.DeN_DenId from dbo.DekNagImpView logica JOIN CDN.DekretyNag dek ON  dek.DeN_IdentKsieg LIKE (logica.DeN_KodDowodu + '/' + CONVERT(varchar, logica.DeN_NrDowodu) + '/' + CONVERT(varchar,  logica.DeN_Miesiac) + '/' + CONVERT(varchar, logica.DeN_Rok)) ";

            System.Data.SqlClient.SqlDataAdapter adapterElem = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
            this.Id.Clear();
            try { 
                adapterElem.Fill(this.Id);
            } catch(System.Exception ee) {
                Log.LogAdd("Błąd podczas pobierania dokumentów do usunięcia przed importem " + ee, 0, "");
            }
            foreach (IdRow  row in this.Id) {
            Log.LogAdd(" usuwam", 0, "");
                this.usunDekretOptima (row.DeN_DeNId);
            }

        }

        //dla powtórnego importu sprawdza czy dokumenty nie zostały zmodykowane
        public void SprawdzZmienioneZapisy(RodzajImportu r, int impSes) {
            Log.LogAdd("Sprawdzam dokumenty powtórnie wysłane do importu", 0, "");
            this.ImportElem.Clear();
            string sel;
            if (r == RodzajImportu.Dekrety) {
                sel = "select * from dbo.PowtorkaDekNagImpView";
            } else {
                sel = "select * from dbo.PowtorkaVatNagImpView";
            }
            System.Data.SqlClient.SqlDataAdapter adapterElem = new System.Data.SqlClient.SqlDataAdapter(sel, Erp.remoteConn);
            try {

                adapterElem.Fill(this.ImportElem);
            } catch(System.Exception ee) {
                Log.LogAdd("Błąd podczas próby pobrania informacjo o powtórnym imporcie " + ee, 0, "");
                return;
            }
            PowtornyImportPytanieForm pytanie = new PowtornyImportPytanieForm();
            bool usunieto = false;

            foreach (ImportElemRow eRow in this.ImportElem) {
                Log.LogAdd(eRow.IdentyfikatorKsiegowy + " był już importowany", 0, "");
                //czy został zmieniony ?
                bool kasuj = false;
                if (eRow.ImE_TSImport < eRow.ImE_TSOptima) { //został zmieniony w Optimie
                    Log.LogAdd(eRow.IdentyfikatorKsiegowy + " był modyfikowany w Optimie", 0, "");
                    //zapytaj usera 
                    if (!pytanie.Zapamietaj) {
                        pytanie.NumerDok = eRow.IdentyfikatorKsiegowy;
                        pytanie.ShowDialog();
                    }
                    if (pytanie.Odp == PowtornyImportPytanieForm.Odpowiedz.Zastap) {
                        kasuj = true;
                        Log.LogAdd(eRow.IdentyfikatorKsiegowy + " zostanie zastąpiony : Decyzja użytkownika ", 0, "");
                    } else if (pytanie.Odp == PowtornyImportPytanieForm.Odpowiedz.Pomin) {
                        kasuj = false;
                        this.dodajImportDoLoga(r, eRow.NewDokId, 0, impSes, dsKsiegowosc.StanImportu.poniety);
                        Log.LogAdd(eRow.IdentyfikatorKsiegowy + " zostani pominięty przy tym i następnym imporcie : Decyzja użytkownika informacja w logu została zaktualizowana", 0, "");
                    }
                } else {
                    Log.LogAdd(eRow.IdentyfikatorKsiegowy + " zostanie usuniety i podmieniony ponieważ nie był zmodyfikowany w optimie", 0, "");
                    kasuj = true;
                }
                if (kasuj)
                { //kasuj
                    usunieto = true;
                    Log.LogAdd(eRow.IdentyfikatorKsiegowy + " jest usuwany ", 0, "");
                    if (r == RodzajImportu.Dekrety)
                    {
                        this.usunDekretOptima(eRow.ImE_OptimaId);
                    }
                    else
                    {
                        this.usunVatOptima(eRow.ImE_OptimaId);
                    }
                    Log.LogAdd(eRow.IdentyfikatorKsiegowy + " zmieniana jest informacje w logu poprzedniego importu ", 0, "");
                    this.wycofajLoga(eRow);
                }
            }
            if (usunieto) {
                Log.LogAdd("Sesja Optimy zostaje wyzerowana ", 0, "");
                
            }
        }

      

        // wywołanie procedury rozpoczynającej sesję
        public int RozpocznijSesjeImportu(RodzajImportu r) {
            Log.LogAdd("Rozpoczynam sesje importu", 0, "");
            string sel = "exec dbo.StartImportSession " + (int)r + ","+ Erp.ERP.getOperator().Id;
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(sel, Erp.remoteConn);
            int id = 0;
            try {
                object sesja = command.ExecuteScalar();
                id = int.Parse(sesja.ToString());
            } catch(System.Exception ex) {
                Log.LogAdd("Wystąpił błąd podczas rozpoczęcia sesji " + ex, 0, "");
            }
            return id;
        }


        // wywołanie procedury zamykającej sesję
        public int ZamknijSesjeImportu(int sesja) {
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("exec dbo.FinishImportSession " + sesja, Erp.remoteConn);
            int ile = 0;
            try {
                object licznik = command.ExecuteScalar();
                ile = int.Parse(licznik.ToString());
            } catch(System.Exception ex) {
                 Log.LogAdd("Wystąpił błąd podczas zamykania sesji " + sesja + " ," + ex, 0, "");
            }
            return ile;
        }




        public void wycofajLoga(ImportElemRow eRow) {
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("update dbo.ImpElem set ImE_Stan = -1 where ImE_Id = " + eRow.ImE_Id, Erp.remoteConn);
            try {
                command.ExecuteScalar();
            } catch(System.Exception ex) {
                 Log.LogAdd("Wystąpił błąd podczas wycofywania importu " + eRow.IdentyfikatorKsiegowy + " ," + ex, 0, "");
            }
        }
        // dodaje log po zimportowaniu
        public int dodajImportDoLoga(RodzajImportu r, int remoteId, int newId, int SesjaId, StanImportu stan) {
            System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("exec dbo.AddImportLog @SesId, @RemoteId, @OptimaId, @Stan;", Erp.remoteConn);
            System.Data.SqlClient.SqlParameter sesId = new System.Data.SqlClient.SqlParameter("@SesId", System.Data.SqlDbType.Int);
            sesId.Value = SesjaId;
            command.Parameters.Add(sesId);
            System.Data.SqlClient.SqlParameter remId = new System.Data.SqlClient.SqlParameter("@RemoteId", System.Data.SqlDbType.Int);
            remId.Value = remoteId;
            command.Parameters.Add(remId);
            System.Data.SqlClient.SqlParameter newdlaid = new System.Data.SqlClient.SqlParameter("@OptimaId", System.Data.SqlDbType.Int);
            newdlaid.Value = newId;
            command.Parameters.Add(newdlaid);
            System.Data.SqlClient.SqlParameter stansql = new System.Data.SqlClient.SqlParameter("@Stan", System.Data.SqlDbType.Int);
            stansql.Value = (int)stan;
            command.Parameters.Add(stansql);

            int iden = 0;
            try {
                object licznik = command.ExecuteScalar();
                iden = int.Parse(licznik.ToString());
            } catch(System.Exception ex) {
                 Log.LogAdd("Wystąpił błąd podczas dodawania loga  " + ex, 0, "");
            }
            return iden;
        }

        public void getMapowanie(){
             this.Mapowanie.Clear();
            System.Data.SqlClient.SqlDataAdapter adapterMapowanie = new System.Data.SqlClient.SqlDataAdapter(MapowanieSelect, Erp.remoteConn);
            try {
                adapterMapowanie.Fill(this.Mapowanie);
            } catch(System.Exception ) {
                System.Windows.Forms.MessageBox.Show("Wystapił błąd podczas pobierania mapowania ");
            }
            


        }

        public void usunMapowanie() {
            if (this.cuurrentMapowanie != null) {
                if (this.cuurrentMapowanie.Map_Id != 0   ) {
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(MapowanieDelete, Erp.remoteConn);
                    System.Data.SqlClient.SqlParameter id = new System.Data.SqlClient.SqlParameter("@Id", System.Data.SqlDbType.Int);
                    id.Value = this.cuurrentMapowanie.Map_Id;
                    command.Parameters.Add(id);
                    try {
                        command.ExecuteScalar();
                    } catch(System.Exception ex) {
                        System.Windows.Forms.MessageBox.Show("Wsytąpił błąd podczas usuwania mapowania " + ex);
                    }
                }
            }


        }

        public void aktualizujMapowanie() {
            if (this.cuurrentMapowanie != null) {

                System.Data.SqlClient.SqlCommand command;
                if (this.cuurrentMapowanie.Map_Id == 0) {
                    command = new System.Data.SqlClient.SqlCommand(MapowanieAdd, Erp.remoteConn);
                    System.Data.SqlClient.SqlParameter Typ = new System.Data.SqlClient.SqlParameter("@Typ", System.Data.SqlDbType.Int);
                    Typ.Value = this.cuurrentMapowanie.Map_Typ;
                    command.Parameters.Add(Typ);
                } else {

                    command = new System.Data.SqlClient.SqlCommand(MapowanieUpdate, Erp.remoteConn);
                    System.Data.SqlClient.SqlParameter id = new System.Data.SqlClient.SqlParameter("@Id", System.Data.SqlDbType.Int);
                    id.Value = this.cuurrentMapowanie.Map_Id;
                    command.Parameters.Add(id);
                }
                System.Data.SqlClient.SqlParameter dziennik = new System.Data.SqlClient.SqlParameter("@Dziennik", this.cuurrentMapowanie.Map_Dziennik);
                command.Parameters.Add(dziennik);
                System.Data.SqlClient.SqlParameter Sym = new System.Data.SqlClient.SqlParameter("@Symbole", this.cuurrentMapowanie.Map_Symbole);
                command.Parameters.Add(Sym);
                try {
                    command.ExecuteScalar();
                } catch(System.Exception ex) {
                    System.Windows.Forms.MessageBox.Show("Wsytąpił błąd podczas aktualizaowania mapowania " + ex);
                }
            }

        }


        public void tworzPustyMapowanie(RodzajImportu typ, string dziennik, string Symbole) {
            MapowanieRow nowyRow = this.Mapowanie.NewMapowanieRow();
            nowyRow.Map_Typ = (int)typ;
            nowyRow.Map_Dziennik = dziennik;
            nowyRow.Map_Symbole =Symbole;
            this.Mapowanie.AddMapowanieRow(nowyRow);
            this.cuurrentMapowanie = nowyRow;
        }


        public string getMapDziennik(string symbol, RodzajImportu r) {
              symbol = symbol.Trim();
            if (this.Mapowanie.Count == 0) {
                this.getMapowanie();
            }
            System.Data.DataRow[] skroty = this.Mapowanie.Select("MaP_Typ = " +((int)( r)));
            for (int k= 0 ; k < skroty.Length; k++)
            {
                    MapowanieRow mRow = (MapowanieRow)skroty[k];
                string[] s = mRow.Map_Symbole.Split(',');
                
                for (int i =0; i < s.Length; i++) {

                    if (s[i].Trim() == symbol || (s[i].Trim().EndsWith("*")  && symbol.StartsWith(s[i].Replace("*", "").Trim()))) {
                        return mRow.Map_Dziennik;
                    }  
                }
            }

            return symbol.Trim();
        }

        public void procesujPliki(dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran) {
            try
            {


                Log.LogAdd("Procesuje pliki!. logowanie Optima", 0, "");
                dsPobieraniePlikow.PlikiRow plik;

                foreach (System.Data.DataRow row in dsPobieraniePlikow.PP.Pliki.Select("Stan = 1"))
                {
                    plik = (dsPobieraniePlikow.PlikiRow)row;

                    try
                    {
                        this.procesujPlik(plik.SciezkaPliku, false, false, schemat, pokazEkran);
                    }
                    catch (System.Exception ex)
                    {
                        Log.LogAdd("Błąd podczas przetwarzania pliku " + plik.SciezkaPliku + " " + ex, 0, "");
                    }
                }
                dsPobieraniePlikow.PP.Serializuj();
            }
            catch (System.Exception ex)
            {
                Log.LogAdd("Błąd podczas przetwarzania plików " + ex, 0, "");
            }
            finally
            {
                    
                        Log.LogAdd("Wylogowanie optima", 0, "");
            }

        }

        public void ProcesujAutomat(dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran) {

            bool ustawFlagi = false;
     
            dsPobieraniePlikow.PP.Zaczytaj();
            if (global::DokumentLibrary.Properties.Settings1.Default.ZrzutKatalog != "" ) {
                                        Log.LogAdd("Pobieral listę plików z katalogu "+ global::DokumentLibrary.Properties.Settings1.Default.ZrzutKatalog, 0, "");
                                dsPobieraniePlikow.PP.pobierzPlikiZkatalogu(schemat, false);
                              ustawFlagi = dsPobieraniePlikow.PP.Pliki.Count > 0;
            }

            if (ustawFlagi) {
                this.procesujPliki (schemat, pokazEkran);
            } else {
                    
                this.procesujPojedynczyPlik(schemat, pokazEkran);
            }
        }
        public void procesujPojedynczyPlik(dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran) {


                this.procesujPlik(dsPobieraniePlikow.pytajOplik("", schemat.Isc_FileExt), true, true, schemat, pokazEkran);

        }

        public void procesujPlik(string filePath, bool loguj, bool zapis, dsSchematyImportu.ImportSchematRow schemat, bool pokazEkran) {

            if (zapis){
                dsPobieraniePlikow.PP.Zaczytaj();
            }
            Log.LogAdd("czytam plik  " + filePath + ". Proszę o cierpliwość", 0, "");
         
            this.readFilie(filePath, schemat);
            bool procesuj = true;
            if (procesuj) {
                Log.LogAdd("zapisuje do optima plik " + filePath, 0, "");
                if (Erp.ERP.kontrahenci.Kontrahenci.Count > 0) {
                    Erp.ERP.kontrahenci.saveToErp(schemat);
                }

                this.saveVatToOptima(1, 100, false, schemat);


                string nazwapliku = dsPobieraniePlikow.getFileNameFromPath(filePath);
                dsPobieraniePlikow.PP.SaveAfterFileInfo (filePath, zapis, schemat, new dsSchematyImportu.ImportResoult (999, "", 0), nazwapliku);    
            }
        }



        public void readFilie(string filePath, dsSchematyImportu.ImportSchematRow schemat) {
            if (schemat.Isc_Typ == (int)dsSchematyImportu.TypSchematu.Unifactor) {
                this.importUnifactor(filePath, schemat);
            }
        }

    }
}
