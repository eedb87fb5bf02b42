// Example host program: connects the library with the server, database, user and password of its
// command line, runs one scheme (kind, type, optional file folder and parameters) and prints what
// the import log holds.
// Usage: Example.exe server database user password kind type [folder [parms]]
using System;
using System.Data;
using System.Data.SqlClient;
using DokumentLibrary;

class PrzykladowyErp : Erp
{
    readonly string[] a;

    public PrzykladowyErp(string[] args)
    {
        a = args;
    }

    public override bool PolaczSql()
    {
        return Erp.PolaczSql(a[0], a[1], a[2], a[3]);
    }

    static void Main(string[] args)
    {
        Erp.ERP = new PrzykladowyErp(args);
        if (!Erp.ERP.PolaczSql())
        {
            Console.WriteLine("Brak połączenia z " + args[0]);
            Environment.Exit(1);
        }
        dsSchematyImportu ds = new dsSchematyImportu();
        dsSchematyImportu.ImportSchematRow s = ds.ImportSchemat.NewImportSchematRow();
        s.Isc_Name = "przyklad";
        s.Isc_Rodzaj = int.Parse(args[4]);
        s.Isc_Typ = int.Parse(args[5]);
        s.Isc_FileExt = "txt";
        ds.ImportSchemat.AddImportSchematRow(s);
        if (args.Length > 6)
            DokumentLibrary.Properties.Settings1.Default.ZrzutKatalog = args[6];
        Erp.ERP.uruchomSchemat(s, false, false, true, false, args.Length > 7 ? args[7] : "");

        DataTable log = new DataTable();
        new SqlDataAdapter("select ImE_ImpId, ImE_RemoteId, ImE_OptimaId, ImE_Stan, IdentyfikatorKsiegowy from dbo.ImpElem order by ImE_Id", Erp.conn).Fill(log);
        foreach (DataRow r in log.Rows)
            Console.WriteLine("sesja {0}: rekord {1} -> id w ERP {2}, stan {3} {4}", r.ItemArray);
    }
}
