/*
 * Collects text cells keyed by row and column number, filled by Add directly or by the two
 * hashtable loaders, and renders them with Print into the caller's StringBuilder. Rows print in
 * ascending row number and columns follow the order AddColumn was called; a missing cell prints as
 * an empty td, and cells whose column index reaches the column count are never printed. The
 * loaders append their own header columns, so calling one on a table that already has columns adds
 * more headers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace CyneTra
{
    /// <summary>
    /// A table of text cells printed as an HTML table, one row per line (lines end with
    /// CyneTraStrings.Eol), so it can be served or logged line by line.
    /// </summary>
    public class OzDisplayTable
    {
        private readonly List<string> columns = new List<string>();
        /// <summary>
        /// Outer key is the row number, inner key the column index; sorting keeps print order
        /// independent of insertion order, so Add(2, ...) before Add(0, ...) still prints row 0
        /// first.
        /// </summary>
        private readonly SortedDictionary<int, SortedDictionary<int, string>> rows = new SortedDictionary<int, SortedDictionary<int, string>>();

        public void AddColumn(string columnName)
        {
            columns.Add(columnName);
        }

        public void Add(int row, int column, string value)
        {
            SortedDictionary<int, string> cells;
            if (!rows.TryGetValue(row, out cells))
            {
                cells = new SortedDictionary<int, string>();
                rows.Add(row, cells);
            }
            // Writing the same cell twice keeps the last value.
            cells[column] = value;
        }

        /// <summary>
        /// One row per entry, sorted by key: Key, Value.
        /// </summary>
        public void FromHashtable(ozHashtable table)
        {
            FromHashtableWithoutLoc(table);
        }

        public void FromHashtableWithoutLoc(ozHashtable table)
        {
            AddColumn("Key");
            AddColumn("Value");
            int row = 0;
            foreach (string key in SortedKeys(table, null))
            {
                Add(row, 0, key);
                Add(row, 1, ValueText(table, key));
                row++;
            }
        }

        /// <summary>
        /// One row per key added, removed or changed between oldTable and newTable: Key, Old value,
        /// New value.
        /// </summary>
        public void FromHashtableDiffWithoutLoc(ozHashtable newTable, ozHashtable oldTable)
        {
            AddColumn("Key");
            AddColumn("Old value");
            AddColumn("New value");
            int row = 0;
            // Keys are the union of both tables, so a key that is only in newTable is still
            // compared; with a null oldTable every old value is "".
            foreach (string key in SortedKeys(newTable, oldTable))
            {
                string oldValue = ValueText(oldTable, key);
                string newValue = ValueText(newTable, key);
                if (oldValue != newValue)
                {
                    Add(row, 0, key);
                    Add(row, 1, oldValue);
                    Add(row, 2, newValue);
                    // The row number advances only for keys whose values differ, so the printed
                    // rows carry no gaps.
                    row++;
                }
            }
        }

        public void Print(StringBuilder sb)
        {
            sb.Append("<table>").Append(CyneTraStrings.Eol);
            sb.Append("<tr>");
            foreach (string column in columns)
            {
                sb.Append("<th>").Append(HttpUtility.HtmlEncode(column)).Append("</th>");
            }
            sb.Append("</tr>").Append(CyneTraStrings.Eol);
            foreach (SortedDictionary<int, string> cells in rows.Values)
            {
                sb.Append("<tr>");
                for (int column = 0; column < columns.Count; column++)
                {
                    string value;
                    // A cell never added leaves value null, which the next line prints as empty.
                    cells.TryGetValue(column, out value);
                    sb.Append("<td>").Append(HttpUtility.HtmlEncode(value ?? "")).Append("</td>");
                }
                sb.Append("</tr>").Append(CyneTraStrings.Eol);
            }
            sb.Append("</table>").Append(CyneTraStrings.Eol);
        }

        private static List<string> SortedKeys(ozHashtable first, ozHashtable second)
        {
            List<string> keys = new List<string>();
            foreach (ozHashtable table in new ozHashtable[] { first, second })
            {
                if (table == null)
                {
                    continue;
                }
                foreach (object key in table.Keys)
                {
                    // Keys are matched ignoring case, so keys that differ only in case appear
                    // once, under the first spelling met, with the first table going first.
                    if (!keys.Exists(k => string.Compare(k, key.ToString(), true) == 0))
                    {
                        keys.Add(key.ToString());
                    }
                }
            }
            // The default culture-aware string order, so the rows follow this order rather than
            // the tables' own.
            keys.Sort();
            return keys;
        }

        private static string ValueText(ozHashtable table, string key)
        {
            return table == null ? "" : table.GetString(key);
        }
    }
}
