// Stand-in for the Microsoft.Office.Interop.Excel types that ExportToExcel names. Excel is a host
// program reached through COM, which Mono can't create: only the called members, as interfaces.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlTextParsingType { xlDelimited = 1, xlFixedWidth = 2 }

    public enum XlTextQualifier { xlTextQualifierDoubleQuote = 1, xlTextQualifierNone = -4142, xlTextQualifierSingleQuote = 2 }

    public enum XlSaveAsAccessMode { xlExclusive = 3, xlNoChange = 1, xlShared = 2 }

    public interface Application
    {
        Workbooks Workbooks { get; }
        Workbook ActiveWorkbook { get; }
        bool DisplayAlerts { get; set; }
        void Quit();
    }

    public interface Workbooks
    {
        void OpenText(string Filename, object Origin, object StartRow, object DataType, XlTextQualifier TextQualifier,
            object ConsecutiveDelimiter, object Tab, object Semicolon, object Comma, object Space, object Other,
            object OtherChar, object FieldInfo, object TextVisualLayout, object DecimalSeparator,
            object ThousandsSeparator, object TrailingMinusNumbers);
        void Close();
    }

    public interface Workbook
    {
        object ActiveSheet { get; }
        /// <summary>
        /// Unlike Excel's Workbook.SaveAs, every parameter here is required, and the trailing
        /// TextVisualLayout and Local parameters are absent.
        /// </summary>
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage);
    }

    public interface Worksheet
    {
        string Name { get; set; }
    }
}
