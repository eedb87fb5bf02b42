/*
 * Exports the visible columns of a DataGridView to an Excel workbook in two steps. dataTable2Excel
 * writes a header, one line per grid row and a footer as tab-separated text into a temp file
 * through VB file number 1, and closes it. TextToExcel then has Excel open that text through COM,
 * name the sheet, save it to the target path and quit. The temp text file is deleted only after
 * Excel has been released.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using Microsoft.VisualBasic.FileIO;
using System.Data.Sql;
using System.IO;
using System.Threading;

namespace DokumentLibrary
{
   public class ExportToExcel
    {
        /// <summary>
        /// Every capital X in Header becomes a column break, so RokX2024 is written as two cells,
        /// Rok and 2024.
        /// </summary>
        public void dataTable2Excel(DataGridView dgv, string pFullPath_toExport, string nameSheet, string Header)
        {
            string fileTemp = System.IO.Path.GetTempFileName();
            // File number 1 is a fixed VB channel. While it is open, a second call fails when it
            // tries to open the same number, including one started from an event handled during
            // DoEvents.
            Microsoft.VisualBasic.FileSystem.FileOpen(1, fileTemp,Microsoft.VisualBasic.OpenMode.Output);
            try
            {
                string strLine = string.Empty;            
                    strLine += Header.Replace("X", '\t'.ToString());
    			Microsoft.VisualBasic.FileSystem.PrintLine(1, strLine);
                strLine = string.Empty;
                if ((dgv != null))
                {
                    // The first header cell labels the row-header column, which each data line
                    // fills from the row's header cell.
                    strLine = strLine + "Towar" + '\t'.ToString();
                    // GetFirstColumn and GetNextColumn walk the visible columns in display order,
                    // so hidden columns are skipped and reordered columns keep their on-screen
                    // order. The data loop uses the same walk, which keeps cells under their
                    // headers.
                    for (DataGridViewColumn column = dgv.Columns.GetFirstColumn(DataGridViewElementStates.Visible); column != null; column = dgv.Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None))
                    {
                        System.Windows.Forms.Application.DoEvents();
                        string columnName = column.HeaderText;
                        strLine = strLine + columnName + '\t'.ToString();
                    }
                }
                Microsoft.VisualBasic.FileSystem.PrintLine(1, strLine);
                foreach (DataGridViewRow row in dgv.Rows)
                {
                    System.Windows.Forms.Application.DoEvents();
                    strLine = string.Empty;
                    // The header cell value is cast, not converted: null gives an empty cell, and
                    // a non-string value throws InvalidCastException.
                    strLine = strLine + (string)row.HeaderCell.Value + '\t'.ToString();
                    for (DataGridViewColumn column = dgv.Columns.GetFirstColumn(DataGridViewElementStates.Visible); column != null; column = dgv.Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None))
                    {
                        System.Windows.Forms.Application.DoEvents();
                        // FormattedValue is the text the grid displays, so the grid's cell
                        // formatting is exported rather than the raw value.
                        strLine = strLine +
                            (Microsoft.VisualBasic.Information.IsDBNull(row.Cells[column.Index].FormattedValue) ? string.Empty : FormatCell(row.Cells[column.Index].FormattedValue))
                            + '\t'.ToString();
                    }
                    Microsoft.VisualBasic.FileSystem.PrintLine(1, strLine);
                }
                // Two footer lines follow the data: the export time and, only for a BindingSource
                // with a non-empty Filter, that filter text.
                Microsoft.VisualBasic.FileSystem.PrintLine(1, "Czas eksportu :" + DateTime.Now.ToString());

                if (dgv.DataSource is BindingSource && !(string.IsNullOrEmpty(((BindingSource)dgv.DataSource).Filter)))
                {
                    Microsoft.VisualBasic.FileSystem.PrintLine(1, "Filtr :" + ((BindingSource)dgv.DataSource).Filter);
                }
            }
            finally
            {
                // Closing in finally releases the channel even when writing throws; the exception
                // then propagates and no Excel file is made.
                Microsoft.VisualBasic.FileSystem.FileClose(1);
            }
            TextToExcel(fileTemp, pFullPath_toExport, nameSheet);
            System.IO.File.Delete(fileTemp);

        }

        /// <summary>
        /// A number is written with a dot and no thousands separator, which Excel reads under
        /// en-US; e.g. "1,234.50", or "1234,50" under a comma culture, becomes "1234.50". In other
        /// text commas are stripped because OpenText also splits on commas.
        /// </summary>
        string FormatCell(object cell)
        {

            string s = Convert.ToString(cell);
            decimal liczba;
            // TryParse runs under the caller's culture here, because the switch to en-US happens
            // later, in TextToExcel.
            if (decimal.TryParse(s, out liczba))
                return liczba.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return s.Replace(",", "");

        }
        private void TextToExcel(string pFileName, string pFullPath_toExport, string nameSheet)
        {
            System.Globalization.CultureInfo oldCI = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Switching to en-US makes Excel parse numbers and dates with a dot decimal separator;
            // the old culture is restored at the end, also when Excel fails.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            Microsoft.Office.Interop.Excel.Application oXL = null;
            Microsoft.Office.Interop.Excel.Workbook oWB = null;
            Microsoft.Office.Interop.Excel.Worksheet oSheet = null;
            try
            {
                oXL = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
                // No text qualifier is set, so quote characters stay part of the cell text;
                // parsing starts at the first line of the file.
                oXL.Workbooks.OpenText(
                                        pFileName,       // FileName
                                        System.Reflection.Missing.Value,       // Origin, may be XlPlatform.xlWindows or XlPlatform.xlMacintosh
                                        1,       // StartRow:=1
                                        Microsoft.Office.Interop.Excel.XlTextParsingType.xlDelimited,       // DataType:=xlDelimited
                                        Microsoft.Office.Interop.Excel.XlTextQualifier.xlTextQualifierNone,       // TextQualifier:=xlTextQualifierNone
                                        System.Reflection.Missing.Value,       // ConsecutiveDelimiter
                                        System.Reflection.Missing.Value,       // Tab
                                        System.Reflection.Missing.Value,       // Semicolon
                                        true,       // Comma:=True
                                        System.Reflection.Missing.Value,       // Space
                                        System.Reflection.Missing.Value,       // Other
                                        System.Reflection.Missing.Value,       // OtherChar
                                        System.Reflection.Missing.Value,       // FieldInfo
                                        System.Reflection.Missing.Value,       // TextVisualLayout
                                        System.Reflection.Missing.Value,       // DecimalSeparator
                                        System.Reflection.Missing.Value,       // ThousandsSeparator
                                        System.Reflection.Missing.Value);      // TrailingMinusNumbers
                // ActiveWorkbook is the one OpenText just opened. Excel rejects sheet names longer
                // than 31 characters or containing characters such as / or ?, and the COM call
                // then throws.
                oWB = oXL.ActiveWorkbook; 
                oSheet = (Microsoft.Office.Interop.Excel.Worksheet)oWB.ActiveSheet; 
                //设置Sheet名称
                oSheet.Name = nameSheet;

                string filename = System.IO.Path.GetTempFileName();
                // This temp name and its .xls form are only deleted and never used; the workbook is
                // saved straight to pFullPath_toExport.
                pFileName = filename.Replace("tmp", "xls");

                System.IO.File.Delete(pFileName);
                System.IO.File.Delete(filename);
                // The existing target is deleted first because alerts are still on at SaveAs, and
                // Excel would otherwise ask whether to overwrite it.
                if (System.IO.File.Exists(pFullPath_toExport))
                {
                    System.IO.File.Delete(pFullPath_toExport);
                }



                oXL.ActiveWorkbook.SaveAs(pFullPath_toExport, 1,
                    null, 
                    null, 
                    null, 
                   null, XlSaveAsAccessMode.xlNoChange, 
                   null, null,
                   null);

                // All workbooks of this instance are closed before Quit, so none is left open.
                oXL.Workbooks.Close();
            }
            finally
            {
                // COM objects are released child first: sheet, workbook, then application. The two
                // collections with the finalizer wait between them clean up wrappers still held,
                // so the Excel process can exit.
                if (oSheet != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oSheet);
                oSheet = null;
                if (oWB != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oWB);
                oWB = null;
                if (oXL != null)
                {
                    // A workbook that failed to save is dropped without a prompt.
                    oXL.DisplayAlerts = false;
                    oXL.Quit();

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oXL);
                }

                oXL = null;
                GC.Collect();   
                GC.WaitForPendingFinalizers();
                GC.Collect();


                System.Threading.Thread.CurrentThread.CurrentCulture = oldCI;
            }

        }
    }
}
