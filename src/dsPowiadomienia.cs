/*
 * Notification import: uruchomSchemat passes the parameter string to the inherited importuj, with
 * null as the second argument.
 */
namespace DokumentLibrary
{
    /// <summary>
    /// Scheme kind 8: notifications.
    /// </summary>
    public class dsPowiadomienia : dsImportRekordow
    {
        public dsPowiadomienia() : base("Powiadomienia") { }

        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, string parms)
        {
            importuj(parms, null);
        }
    }
}
