/*
 * Goods import: uruchomSchemat calls the inherited importuj with the parameter string only when
 * import is true, and does nothing otherwise.
 */
namespace DokumentLibrary
{
    /// <summary>
    /// Scheme kind 5: goods.
    /// </summary>
    public class dsTowary : dsImportRekordow
    {
        public dsTowary() : base("Towary") { }

        public void uruchomSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, bool ekranposredni, bool import, bool procedura, string parms)
        {
            if (import)
                importuj(parms, null);
        }
    }
}
