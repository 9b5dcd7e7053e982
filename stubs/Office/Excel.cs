// Stand-in for Excel (Microsoft.Office.Interop.Excel): the host program is not here. In-memory workbooks whose cells keep
// the values written to them, text turned into the number, time or date that it reads as, as Excel does; Workbooks.Open
// reads the first sheet of an .xlsx file, or a CSV file into one sheet named after the file; Range.Find follows Excel's
// rules. Only the members that the add-in and its host use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlSearchDirection { xlNext = 1, xlPrevious = 2 }

    public enum XlSearchOrder { xlByRows = 1, xlByColumns = 2 }

    public enum XlEnableSelection { xlNoRestrictions = 0, xlUnlockedCells = 1, xlNoSelection = -4142 }

    public enum XlRgbColor { rgbOrange = 42495, rgbLightGreen = 9498256 }

    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;

        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public Worksheet ActiveSheet => ActiveWorkbook?.ActiveSheet;
        public Range Selection { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        public string Version { get; set; } = "16.0";
    }

    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>Reads an .xlsx or a CSV file into a workbook of one sheet and makes it the active workbook.</summary>
        public Workbook Open(string Filename)
        {
            // Only the first sheet of an .xlsx file is read, and the workbook holds just that one
            // sheet, while Excel opens every sheet of the file.
            Worksheet sheet = Path.GetExtension(Filename).Equals(".xlsx", StringComparison.OrdinalIgnoreCase) ? ReadXlsx(Filename) : ReadCsv(Filename);
            application.ActiveWorkbook = new Workbook(Path.GetFileName(Filename), sheet);
            return application.ActiveWorkbook;
        }

        private static Worksheet ReadCsv(string filename)
        {
            var sheet = new Worksheet(Path.GetFileNameWithoutExtension(filename));
            string[] lines = File.ReadAllLines(filename);
            for (int row = 0; row < lines.Length; row++)
            {
                List<string> fields = SplitCsvLine(lines[row]);
                for (int column = 0; column < fields.Count; column++)
                {
                    if (fields[column].Length > 0)
                    {
                        sheet.Cells[row + 1, column + 1] = fields[column];
                    }
                }
            }
            return sheet;
        }

        /// <summary>The first sheet of the workbook: its name, its numbers and its inline and shared strings.</summary>
        private static Worksheet ReadXlsx(string filename)
        {
            XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            XNamespace relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            using (var zip = new ZipArchive(File.OpenRead(filename)))
            {
                Func<string, XDocument> load = name =>
                {
                    ZipArchiveEntry entry = zip.GetEntry(name);
                    if (entry == null)
                    {
                        return null;
                    }
                    using (Stream stream = entry.Open())
                    {
                        return XDocument.Load(stream);
                    }
                };
                Func<XElement, string> text = element => string.Concat(element.Descendants(main + "t").Select(t => t.Value));
                XElement first = load("xl/workbook.xml").Descendants(main + "sheet").First();
                string target = load("xl/_rels/workbook.xml.rels").Root.Elements()
                    .First(r => (string)r.Attribute("Id") == (string)first.Attribute(relationships + "id")).Attribute("Target").Value;
                XDocument shared = load("xl/sharedStrings.xml");
                List<string> strings = shared == null ? new List<string>() : shared.Root.Elements(main + "si").Select(text).ToList();
                var sheet = new Worksheet((string)first.Attribute("name"));
                foreach (XElement c in load(target.StartsWith("/") ? target.Substring(1) : "xl/" + target).Descendants(main + "c"))
                {
                    string reference = (string)c.Attribute("r");
                    int letters = reference.TakeWhile(char.IsLetter).Count();
                    int column = reference.Take(letters).Aggregate(0, (n, letter) => n * 26 + char.ToUpperInvariant(letter) - 'A' + 1);
                    string type = (string)c.Attribute("t");
                    string value = (string)c.Element(main + "v");
                    if (value == null && type != "inlineStr")
                    {
                        continue;   // a cell with a format only, and no value
                    }
                    Cell cell = sheet.GetCell(int.Parse(reference.Substring(letters)), column, true);
                    // Cells typed b or e keep the raw text of v, where Excel gives a Boolean or an
                    // error value; styles are not read, so a date stored as a number stays a
                    // double.
                    cell.Value = type == "inlineStr" ? text(c) : type == "s" ? strings[int.Parse(value)]
                        : type == null || type == "n" ? double.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                }
                return sheet;
            }
        }

        private static List<string> SplitCsvLine(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append(c);
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }
    }

    public class Workbook
    {
        internal Workbook(string name, Worksheet sheet)
        {
            Name = name;
            ActiveSheet = sheet;
        }

        public string Name { get; private set; }
        public Worksheet ActiveSheet { get; }
        public bool Saved { get; private set; }

        /// <summary>
        /// Save and SaveAs write no file and only set Saved (SaveAs also the name); Saved starts
        /// false and writing cells never clears it, unlike Excel.
        /// </summary>
        public void Save()
        {
            Saved = true;
        }

        public void SaveAs(object Filename)
        {
            Name = Path.GetFileName(Convert.ToString(Filename));
            Saved = true;
        }
    }

    public class Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        private Dictionary<Tuple<int, int>, Cell> cells = new Dictionary<Tuple<int, int>, Cell>();

        public Worksheet(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public XlEnableSelection EnableSelection { get; set; }
        public Range Cells => new Range(this, 1, 1, MaxRows, MaxColumns, false);
        public Range Rows => new Range(this, 1, 1, MaxRows, MaxColumns, true);

        internal int LastRow => cells.Count == 0 ? 0 : cells.Keys.Max(k => k.Item1);
        internal int LastColumn => cells.Count == 0 ? 0 : cells.Keys.Max(k => k.Item2);

        internal Cell GetCell(int row, int column, bool create)
        {
            var key = Tuple.Create(row, column);
            Cell cell;
            if (!cells.TryGetValue(key, out cell) && create)
            {
                cell = cells[key] = new Cell();
            }
            return cell;
        }

        internal string GetText(int row, int column)
        {
            return Convert.ToString((object)GetCell(row, column, false)?.Value);
        }

        /// <summary>Removes the rows from first to last; the rows below move up.</summary>
        internal void DeleteRows(int first, int last)
        {
            int count = last - first + 1;
            cells = cells.Where(c => c.Key.Item1 < first || c.Key.Item1 > last).ToDictionary(
                c => c.Key.Item1 > last ? Tuple.Create(c.Key.Item1 - count, c.Key.Item2) : c.Key, c => c.Value);
        }
    }

    internal class Cell
    {
        public dynamic Value;
        public object NumberFormat = "General";
        public object Color;
        public Comment Comment;
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row1, column1, row2, column2;
        private readonly bool isRows;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2, bool isRows)
        {
            this.sheet = sheet;
            this.row1 = row1;
            this.column1 = column1;
            this.row2 = row2;
            this.column2 = column2;
            this.isRows = isRows;
        }

        private Cell TopLeft => sheet.GetCell(row1, column1, true);

        public int Row => row1;
        public int Count => isRows ? row2 - row1 + 1 : (row2 - row1 + 1) * (column2 - column1 + 1);
        public Range Cells => new Range(sheet, row1, column1, row2, column2, false);
        public Range Rows => new Range(sheet, row1, column1, row2, column2, true);
        public Range EntireRow => new Range(sheet, row1, 1, row2, Worksheet.MaxColumns, false);

        /// <summary>Cells[row, column] counts from the range's top-left cell; Rows[row] is a whole row of the range.</summary>
        public dynamic this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int row = row1 + Convert.ToInt32(RowIndex) - 1;
                if (isRows)
                {
                    return new Range(sheet, row, column1, row, column2, false);
                }
                int column = column1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, row, column, row, column, false);
            }
            set
            {
                ((Range)this[RowIndex, ColumnIndex]).Value = value;
            }
        }

        public dynamic Value
        {
            // Value reads and writes only the top-left cell, where Excel returns an array for a
            // range of several cells and writes to every cell of it.
            get { return sheet.GetCell(row1, column1, false)?.Value; }
            set { TopLeft.Value = value is string ? FromText(value) : value; }
        }

        /// <summary>
        /// What Excel makes of text written into a cell: a number (with '.' as decimal separator), a time ("H:mm", the
        /// fraction of a day) or a date and time ("dd.MM.yyyy HH:mm"); other text stays text.
        /// </summary>
        private static object FromText(string text)
        {
            double number;
            DateTime date;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            if (DateTime.TryParseExact(text, "H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.TimeOfDay.TotalDays;
            }
            if (DateTime.TryParseExact(text, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return text;
        }

        public dynamic Value2
        {
            // Value2 is the same as Value here, so a date written as text comes back as a
            // DateTime, while Excel's Value2 gives dates as serial numbers.
            get { return Value; }
            set { Value = value; }
        }

        /// <summary>
        /// Text is Convert.ToString of the value in the current culture, ignoring NumberFormat,
        /// unlike Excel's formatted text; "12:00" written into a cell reads back as the text of
        /// 0.5.
        /// </summary>
        public string Text => sheet.GetText(row1, column1);

        public object NumberFormat
        {
            get { return TopLeft.NumberFormat; }
            set { TopLeft.NumberFormat = value; }
        }

        public Interior Interior => new Interior(TopLeft);

        public Comment Comment => sheet.GetCell(row1, column1, false)?.Comment;

        public Comment AddComment(object Text)
        {
            // An existing comment on the cell is replaced here, where Excel's AddComment fails.
            return TopLeft.Comment = new Comment(TopLeft, Convert.ToString(Text));
        }

        /// <summary>Deletes the range's rows; the rows below move up.</summary>
        public void Delete()
        {
            // Whole rows are deleted whatever the range's columns, where Excel shifts up only the
            // cells of the range.
            sheet.DeleteRows(row1, row2);
        }

        /// <summary>
        /// What null finds the next empty cell, "*" the next non-empty one, other text a cell whose text equals it;
        /// the search starts after After (the range's top-left cell when missing) and wraps around.
        /// </summary>
        public Range Find(object What, object After, object LookIn, object LookAt, object SearchOrder,
            XlSearchDirection SearchDirection, object MatchCase, object MatchByte, object SearchFormat)
        {
            int rows = Math.Min(row2, sheet.LastRow + 1) - row1 + 1;
            int columns = Math.Min(column2, sheet.LastColumn + 1) - column1 + 1;
            bool byColumns = SearchOrder is XlSearchOrder && (XlSearchOrder)SearchOrder == XlSearchOrder.xlByColumns;
            var after = After as Range;
            int afterRow = (after == null ? row1 : after.row1) - row1;
            int afterColumn = (after == null ? column1 : after.column1) - column1;
            int start = byColumns ? afterColumn * rows + afterRow : afterRow * columns + afterColumn;
            int step = SearchDirection == XlSearchDirection.xlPrevious ? -1 : 1;
            int count = rows * columns;
            for (int k = 1; k <= count; k++)
            {
                int i = ((start + step * k) % count + count) % count;
                int row = row1 + (byColumns ? i % rows : i / columns);
                int column = column1 + (byColumns ? i / rows : i % columns);
                string text = sheet.GetText(row, column);
                if (What == null ? text.Length == 0 : "*".Equals(What) ? text.Length > 0 : text == Convert.ToString(What))
                {
                    return new Range(sheet, row, column, row, column, false);
                }
            }
            return null;
        }
    }

    public class Interior
    {
        private readonly Cell cell;

        internal Interior(Cell cell)
        {
            this.cell = cell;
        }

        public object Color
        {
            // A cell that was never colored gives null here, where Excel gives the number for
            // white.
            get { return cell.Color; }
            set { cell.Color = value; }
        }
    }

    public class Comment
    {
        private readonly Cell cell;
        private readonly string text;

        internal Comment(Cell cell, string text)
        {
            this.cell = cell;
            this.text = text;
        }

        public string Text()
        {
            return text;
        }

        public void Delete()
        {
            cell.Comment = null;
        }
    }
}
