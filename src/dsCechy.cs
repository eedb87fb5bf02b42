/*
 * Copies every row of dbo.CechyImpView into cdn.Cechy through importuj, with no filter and no
 * duplicate check.
 */
namespace DokumentLibrary
{
    /// <summary>
    /// Scheme kind 7: features.
    /// </summary>
    public class dsCechy : dsImportRekordow
    {
        public dsCechy() : base("Cechy") { }

        public void UruchomSchemat(dsSchematyImportu.ImportSchematRow schemat)
        {
            importuj("", null);
        }
    }
}
