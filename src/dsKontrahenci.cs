/*
 * Imports contractors from dbo.KontrahenciImpView into cdn.Kontrahenci, keyed on Knt_Kod, so a
 * code the ERP already holds is skipped; saveToErp writes the rows already in Kontrahenci the same
 * way, without reading the view.
 */
using System.Data;

namespace DokumentLibrary
{
    /// <summary>
    /// Scheme kind 6: contractors; the ERP gets only those whose code it lacks.
    /// </summary>
    public class dsKontrahenci : dsImportRekordow
    {
        private KontrahenciDataTable tableKontrahenci;

        public dsKontrahenci() : base("Kontrahenci")
        {
            tableKontrahenci = new KontrahenciDataTable();
            Tables.Add(tableKontrahenci);
        }

        public KontrahenciDataTable Kontrahenci { get { return tableKontrahenci; } }

        public void UruchomSchemat(dsSchematyImportu.ImportSchematRow schemat)
        {
            // The typed table is named Kontrahenci, so importuj clears and fills that same table
            // rather than adding one. The key check runs row by row after earlier inserts, so a
            // second row with the same code in one batch is skipped too.
            importuj("", "Knt_Kod");
        }

        public void saveToErp(dsSchematyImportu.ImportSchematRow schemat)
        {
            zapisz(Kontrahenci, "Knt_Kod");
        }

        public class KontrahenciDataTable : TypedTable<DataRow>
        {
            public KontrahenciDataTable() : base("Kontrahenci", "Knt_Kod", "", "Knt_NIP", "", "Knt_Nazwa", "") { }
        }
    }
}
