/*
 * When import is true, copies every row of dbo.CrmTaskImpView into cdn.CrmTask, with no filter and
 * no duplicate check.
 */
namespace DokumentLibrary
{
    /// <summary>
    /// Scheme kind 2: CRM tasks.
    /// </summary>
    public class dsCrmTask : dsImportRekordow
    {
        public dsCrmTask() : base("CrmTask") { }

        public void importSchemat(dsSchematyImportu.ImportSchematRow schemat, bool pokazform, bool ekranposredni, bool import, bool procedura)
        {
            if (import)
                importuj("", null);
        }
    }
}
