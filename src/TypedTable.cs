using System;
using System.Collections;
using System.Data;
using System.Reflection;

namespace DokumentLibrary
{
    /// <summary>
    /// Base of the typed tables: columns come as name/default pairs (the default gives the type,
    /// so new rows read cleanly), rows are of type TRow.
    /// </summary>
    public abstract class TypedTable<TRow> : DataTable, IEnumerable where TRow : DataRow
    {
        protected TypedTable(string name, params object[] columns) : base(name)
        {
            for (int i = 0; i < columns.Length; i += 2)
                Columns.Add((string)columns[i], columns[i + 1].GetType()).DefaultValue = columns[i + 1];
        }

        public int Count { get { return Rows.Count; } }

        public TRow this[int index] { get { return (TRow)Rows[index]; } }

        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

        protected override Type GetRowType() { return typeof(TRow); }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (DataRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);
        }
    }
}
