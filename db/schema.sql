-- The database the library's SQL names, in PostgreSQL's dialect (reached through the SQL Server
-- stand-in): schema cdn holds the ERP's tables, schema dbo the source's export objects and the
-- import log. Load into an empty database: psql -d DB -f db/schema.sql
create schema dbo;
create schema cdn;

-- ERP
create table cdn.VatNag (VaN_VaNID serial primary key, VaN_RokMies int not null, VaN_Rejestr varchar(50) not null default '',
  VaN_Typ int not null default 0, VaN_Dokument varchar(100) not null default '', VaN_IdentKsieg varchar(100) not null default '',
  VaN_DataWys timestamp, VaN_KntNIP varchar(30) not null default '', VaN_KntNazwa varchar(250) not null default '',
  VaN_TS_Zmod timestamp not null default now());
create table cdn.VatElem (VaT_VaTID serial primary key, VaT_VaNID int not null, VaT_Stawka numeric(5,2) not null default 0,
  VaT_Netto numeric(15,2) not null default 0, VaT_VAT numeric(15,2) not null default 0);
create table cdn.DekretyNag (DeN_DeNId serial primary key, DeN_Dziennik varchar(50) not null default '', DeN_IdentKsieg varchar(100) not null default '',
  DeN_DataDok timestamp, DeN_Dokument varchar(100) not null default '', DeN_Opis varchar(250) not null default '',
  DeN_Rozliczaj boolean not null default false, DeN_TS_Zmod timestamp not null default now());
create table cdn.DekretyElem (DeE_DeEId serial primary key, DeE_DeNId int not null, DeE_KontoWn varchar(50) not null default '',
  DeE_KontoMa varchar(50) not null default '', DeE_Kwota numeric(15,2) not null default 0, DeE_Opis varchar(250) not null default '');
create table cdn.Dzienniki (Dzi_DziId serial primary key, Dzi_Symbol varchar(50) not null);
create table cdn.Grupy (GrU_GrUId serial primary key, GrU_Nazwa varchar(50) not null, GrU_Typ int not null);
create table cdn.Konta (Acc_AccId serial primary key, Acc_Numer varchar(50) not null);
create table cdn.TraNag (TrN_TrNId serial primary key, TrN_Numer int not null default 0, TrN_NumerPelny varchar(100) not null default '',
  TrN_Seria varchar(50) not null default '', TrN_DataDok timestamp, TrN_DataOpe timestamp, TrN_DataWys timestamp, TrN_Termin timestamp,
  TrN_Rok int not null default 0, TrN_Miesiac int not null default 0, TrN_TypNB int not null default 0, TrN_Opis varchar(250) not null default '',
  TrN_PodId int not null default 0, TrN_PodmiotGLN varchar(30) not null default '', TrN_PodNipKraj varchar(30) not null default '',
  TrN_PodNipE varchar(30) not null default '', TrN_PodKod varchar(50) not null default '', TrN_FPlId int not null default 0,
  TrN_DdfId int not null default 0, TrN_ExtId varchar(100) not null default '', TrN_Korekta int not null default 0,
  TrN_ZwrIdOpt int not null default 0, TrN_Waluta varchar(10) not null default '', MAG_Symbol varchar(50) not null default '',
  TrN_Lines int not null default 0, TrN_TS_Export timestamp);
create table cdn.TraElem (TrE_TrEId serial primary key, TrE_TrNId int not null, Lp int not null default 0, EAN varchar(50) not null default '',
  CatalogNumber varchar(50) not null default '', Code varchar(50) not null default '', Name varchar(250) not null default '',
  Description varchar(250) default '', UnitOfMeasure varchar(20) not null default '', PackItemUnitOfMeasure varchar(20) not null default '',
  InvoiceUnitPacksize numeric(15,4) not null default 0, InvoiceQuantity numeric(15,4) not null default 0, InvoiceUnitNetPrice numeric(15,4) not null default 0,
  TaxRate numeric(5,2) not null default 0, TaxAmount numeric(15,2) not null default 0, NetAmount numeric(15,4) not null default 0,
  SellPrice numeric(15,4) not null default 0, BasePrice numeric(15,4) not null default 0, OptimaId int not null default 0);
create table cdn.RptZaznaczenia2 (RpZ2_GUID varchar(50) not null, RPZ2_GIDNumer int not null);
create table cdn.Kontrahenci (Knt_KntId serial primary key, Knt_Kod varchar(50) not null, Knt_NIP varchar(30) not null default '', Knt_Nazwa varchar(250) not null default '');
create table cdn.Towary (Twr_TwrId serial primary key, Twr_Kod varchar(50) not null, Twr_Nazwa varchar(250) not null default '',
  Twr_Grupa varchar(50) not null default '', Twr_Jm varchar(20) not null default '', Twr_Cena numeric(15,4) not null default 0);
create table cdn.CrmTask (Tsk_TskId serial primary key, Tsk_Temat varchar(250) not null, Tsk_Opis varchar(1000) not null default '',
  Tsk_Termin timestamp, Tsk_Operator varchar(50) not null default '');
create table cdn.Cechy (Cch_CchId serial primary key, Cch_TwrKod varchar(50) not null, Cch_Nazwa varchar(50) not null, Cch_Wartosc varchar(250) not null default '');
create table cdn.Powiadomienia (Pow_PowId serial primary key, Pow_Temat varchar(250) not null, Pow_Tresc varchar(1000) not null default '',
  Pow_Adresat varchar(100) not null default '', Pow_Data timestamp);
create table cdn.RCP (Rcp_RcpId serial primary key, Rcp_Pracownik varchar(50) not null, Rcp_Data timestamp, Rcp_Godziny numeric(6,2) not null default 0);

-- Source: what it exports for import
create table dbo.VatNagImpView2 (VaN_VaNID int primary key, VaN_DeklRokMies int not null, VaN_Rejestr varchar(50) not null default '',
  VaN_Typ int not null default 0, VaN_Dokument varchar(100) not null default '', VaN_IdentKsieg varchar(100) not null default '',
  VaN_DataWys timestamp, VaN_KntNIP varchar(30) not null default '', VaN_KntNazwa varchar(250) not null default '');
create table dbo.VatElemImpView (VaT_VaNID int not null, VaT_Stawka numeric(5,2) not null default 0,
  VaT_Netto numeric(15,2) not null default 0, VaT_VAT numeric(15,2) not null default 0);
create table dbo.DekNagImpView2 (DeN_DeNId int primary key, DeN_KodDowodu varchar(50) not null default '', DeN_NrDowodu int not null default 0,
  DeN_Miesiac int not null default 0, DeN_Rok int not null default 0, DeN_Kategoria varchar(10) not null default '',
  DeN_Dziennik varchar(50) not null default '', DeN_DataDok timestamp, DeN_Dokument varchar(100) not null default '', DeN_Opis varchar(250) not null default '');
create table dbo.DekElemImpView (DeE_DeNId int not null, DeE_KontoWn varchar(50) not null default '', DeE_KontoMa varchar(50) not null default '',
  DeE_Kwota numeric(15,2) not null default 0, DeE_Opis varchar(250) not null default '');
create table dbo.KontrahenciImpView (Knt_Kod varchar(50) not null, Knt_NIP varchar(30) not null default '', Knt_Nazwa varchar(250) not null default '');
create table dbo.TowaryImpView (Twr_Kod varchar(50) not null, Twr_Nazwa varchar(250) not null default '', Twr_Grupa varchar(50) not null default '',
  Twr_Jm varchar(20) not null default '', Twr_Cena numeric(15,4) not null default 0);
create table dbo.CrmTaskImpView (Tsk_Temat varchar(250) not null, Tsk_Opis varchar(1000) not null default '', Tsk_Termin timestamp, Tsk_Operator varchar(50) not null default '');
create table dbo.CechyImpView (Cch_TwrKod varchar(50) not null, Cch_Nazwa varchar(50) not null, Cch_Wartosc varchar(250) not null default '');
create table dbo.PowiadomieniaImpView (Pow_Temat varchar(250) not null, Pow_Tresc varchar(1000) not null default '', Pow_Adresat varchar(100) not null default '', Pow_Data timestamp);
create table dbo.RCPImpView (Rcp_Pracownik varchar(50) not null, Rcp_Data timestamp, Rcp_Godziny numeric(6,2) not null default 0);

-- Import log and journal mapping
create table dbo.ImpNag (Imp_Id serial primary key, Imp_Typ int not null, Imp_OpeId int not null default 0,
  Imp_TSStart timestamp not null default now(), Imp_TSKoniec timestamp, Imp_Ilosc int);
create table dbo.ImpElem (ImE_Id serial primary key, ImE_ImpId int not null, ImE_RemoteId int not null, ImE_OptimaId int not null,
  ImE_Stan int not null, ImE_Rok int not null default 0, ImE_Miesiac int not null default 0,
  IdentyfikatorKsiegowy varchar(100) not null default '', ImE_TSImport timestamp not null default now());
create table dbo.Mapowanie (Map_Id serial primary key, Map_Typ int not null, Map_Dziennik varchar(50) not null, Map_Symbole varchar(1000) not null);

-- A record once imported (1) or skipped (2) is exported no more.
create view dbo.VatNagImpView as select * from dbo.VatNagImpView2 where VaN_VaNID not in
  (select ImE_RemoteId from dbo.ImpElem join dbo.ImpNag on ImE_ImpId = Imp_Id where Imp_Typ = 3 and ImE_Stan > 0);
create view dbo.DekNagImpView as select * from dbo.DekNagImpView2 where DeN_DeNId not in
  (select ImE_RemoteId from dbo.ImpElem join dbo.ImpNag on ImE_ImpId = Imp_Id where Imp_Typ = 4 and ImE_Stan > 0);
create view dbo.DekElemAgrImpView as select DeE_DeNId, DeE_KontoWn, DeE_KontoMa, sum(DeE_Kwota) as DeE_Kwota, '' as DeE_Opis
  from dbo.DekElemImpView group by DeE_DeNId, DeE_KontoWn, DeE_KontoMa;
-- Every account a ledger line names, to be checked against cdn.Konta.
create view dbo.KontaImpView as
  select DeE_DeNId as DeN_DeNId, DeE_KontoWn as Konto from dbo.DekElemImpView where DeE_KontoWn <> ''
  union select DeE_DeNId, DeE_KontoMa from dbo.DekElemImpView where DeE_KontoMa <> '';

-- Records imported before that the source sends again under a new id: ImE_TSOptima is when the ERP's
-- record last changed, NewDokId the new source id.
create view dbo.PowtorkaDekNagImpView as
  select e.*, d.DeN_TS_Zmod as ImE_TSOptima, s.DeN_DeNId as NewDokId
  from dbo.ImpElem e join dbo.ImpNag n on n.Imp_Id = e.ImE_ImpId and n.Imp_Typ = 4
  join dbo.DekNagImpView s on s.DeN_KodDowodu || '/' || s.DeN_NrDowodu || '/' || s.DeN_Miesiac || '/' || s.DeN_Rok = e.IdentyfikatorKsiegowy
  join cdn.DekretyNag d on d.DeN_DeNId = e.ImE_OptimaId
  where e.ImE_Stan = 1;
create view dbo.PowtorkaVatNagImpView as
  select e.*, d.VaN_TS_Zmod as ImE_TSOptima, s.VaN_VaNID as NewDokId
  from dbo.ImpElem e join dbo.ImpNag n on n.Imp_Id = e.ImE_ImpId and n.Imp_Typ = 3
  join dbo.VatNagImpView s on s.VaN_IdentKsieg = e.IdentyfikatorKsiegowy
  join cdn.VatNag d on d.VaN_VaNID = e.ImE_OptimaId
  where e.ImE_Stan = 1;

create function dbo.StartImportSession(typ int, operator int) returns int language sql as $$
  insert into dbo.ImpNag (Imp_Typ, Imp_OpeId) values (typ, operator) returning Imp_Id
$$;

create function dbo.FinishImportSession(sesja int) returns int language sql as $$
  update dbo.ImpNag set Imp_TSKoniec = now(),
    Imp_Ilosc = (select count(*) from dbo.ImpElem where ImE_ImpId = sesja and ImE_Stan = 1) where Imp_Id = sesja;
  select Imp_Ilosc from dbo.ImpNag where Imp_Id = sesja
$$;

-- One log row; year, month and accounting identifier come from the source record of the session's kind.
create function dbo.AddImportLog(sesja int, remote int, erp int, stan int) returns int language sql as $$
  insert into dbo.ImpElem (ImE_ImpId, ImE_RemoteId, ImE_OptimaId, ImE_Stan, ImE_Rok, ImE_Miesiac, IdentyfikatorKsiegowy)
  select sesja, remote, erp, stan, coalesce(z.rok, 0), coalesce(z.miesiac, 0), coalesce(z.ident, '')
  from (select 1) x left join (
    select 3 as typ, VaN_VaNID as id, VaN_DeklRokMies / 100 as rok, VaN_DeklRokMies % 100 as miesiac, VaN_IdentKsieg as ident from dbo.VatNagImpView2
    union all
    select 4, DeN_DeNId, DeN_Rok, DeN_Miesiac, DeN_KodDowodu || '/' || DeN_NrDowodu || '/' || DeN_Miesiac || '/' || DeN_Rok from dbo.DekNagImpView2
  ) z on z.id = remote and z.typ = (select Imp_Typ from dbo.ImpNag where Imp_Id = sesja)
  returning ImE_Id
$$;
