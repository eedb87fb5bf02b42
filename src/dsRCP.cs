/*
 * Time record import: uruchomSchemat passes the parameter string on to the inherited importuj.
 */
namespace DokumentLibrary
{
    /// <summary>
    /// Scheme kind 9: time records.
    /// </summary>
    public class dsRCP : dsImportRekordow
    {
        public dsRCP() : base("RCP") { }

        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms)
        {
            importuj(parms, null);
        }
    }
}
