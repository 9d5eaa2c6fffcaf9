/*
 * Extension helpers for EPPlus worksheets and ranges. Callers pass zero-based row and column
 * indices, and the helpers add one to reach EPPlus's one-based cells. Sheets are treated as having
 * a header in row 1 with data from row 2 down. Row and whole-sheet ranges are bounded by the
 * worksheet's Dimension, which is its used area. The file also sets fills, header styling and cell
 * comments, and copies values between workbooks.
 */
using System.Collections.Generic;
using System.Drawing;
using OfficeOpenXml;
using OfficeOpenXml.Drawing.Vml;
using OfficeOpenXml.Style;

namespace EasyStorage.Common.Infrastructure.Excel
{
    public static class ExcelExtensions
    {
        /// <summary>
        /// Moves both the start and end row down by one and keeps the columns, so B3:D3 becomes
        /// B4:D4.
        /// </summary>
        public static ExcelRange NextRow(this ExcelRange range)
        {
            return range.Worksheet.Cells[range.Start.Row + 1, range.Start.Column, range.End.Row + 1, range.End.Column];
        }

        /// <summary>
        /// Keeps the row span of the given range but narrows it to one column; columnIdx 0 maps to
        /// column A (1), so GetColumn(row, 2) gives column C.
        /// </summary>
        public static ExcelRange GetColumn(this ExcelRange row, int columnIdx)
        {
            return row.Worksheet.Cells[row.Start.Row, columnIdx + 1, row.End.Row, columnIdx + 1];
        }

        /// <summary>
        /// Both indices are zero-based, so (0, 0) is A1 and (2, 1) is B3.
        /// </summary>
        public static ExcelRange GetRange(this ExcelWorksheet ws, int rowIdx, int columnIdx)
        {
            return ws.Cells[rowIdx + 1, columnIdx + 1];
        }

        /// <summary>
        /// Spans the sheet's used columns for that one zero-based row; rowIdx 0 is the header row
        /// when the used area starts at row 1.
        /// </summary>
        public static ExcelRange GetRange(this ExcelWorksheet ws, int rowIdx)
        {
            var r = rowIdx + 1;

            return ws.Cells[r, ws.Dimension.Start.Column, r, ws.Dimension.End.Column];
        }

        /// <summary>
        /// The first used row is treated as the header and skipped, and every later used row is
        /// yielded lazily across the used columns. When the used area ends above row 2, nothing is
        /// yielded.
        /// </summary>
        public static IEnumerable<ExcelRange> GetDataRows(this ExcelWorksheet ws)
        {
            if (ws.Dimension.End.Row < 2)
            {
                yield break;
            }

            for (var i = ws.Dimension.Start.Row + 1; i <= ws.Dimension.End.Row; i++)
            {
                yield return ws.Cells[i, ws.Dimension.Start.Column, i, ws.Dimension.End.Column];
            }
        }

        public static ExcelRange GetRange(this ExcelWorksheet ws)
        {
            return ws.Cells[ws.Dimension.Start.Row, ws.Dimension.Start.Column, ws.Dimension.End.Row, ws.Dimension.End.Column];
        }

        /// <summary>
        /// The header row is fixed at row 1, whatever row the used area actually starts on.
        /// </summary>
        public static ExcelRange GetHeaderRange(this ExcelWorksheet ws)
        {
            return ws.Cells[1, ws.Dimension.Start.Column, 1, ws.Dimension.End.Column];
        }

        /// <summary>
        /// Always starts at row 2. When the sheet has no data rows the end row is clamped to 2,
        /// giving one empty row instead of a range whose end lies above its start.
        /// </summary>
        public static ExcelRange GetDataRange(this ExcelWorksheet ws)
        {
            return ws.Cells[2, ws.Dimension.Start.Column, ws.Dimension.End.Row < 2 ? 2 : ws.Dimension.End.Row, ws.Dimension.End.Column];
        }

        /// <summary>
        /// A null color clears the fill. Any other color sets a solid pattern before the color,
        /// because the background color only shows under a solid pattern.
        /// </summary>
        public static void SetBackgroundColor(this ExcelRange range, Color? color)
        {
            if (color == null)
            {
                range.Style.Fill.PatternType = ExcelFillStyle.None;
            }
            else
            {
                range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                var val = color.Value;
                range.Style.Fill.BackgroundColor.SetColor(val);

            }
        }

        /// <summary>
        /// The comment author is always "EasyStorage". The result is cast to the VML comment type
        /// to reach AutoFit, which sizes the comment box to its text.
        /// </summary>
        public static void AddComment(this ExcelRange cell, string comment)
        {
            ((ExcelVmlDrawingComment)cell.AddComment(comment, "EasyStorage")).AutoFit = true;
        }

        /// <summary>
        /// Keeps removing index 0 until the collection is empty, so the loop never changes a
        /// collection it is enumerating.
        /// </summary>
        public static void RemoveComments(this ExcelWorksheet ws)
        {
            while (ws.Comments.Count > 0)
            {
                ws.Comments.RemoveAt(0);
            }
        }

        /// <summary>
        /// Copies only values, not styles or formulas, one cell at a time. Only the top-left cell
        /// of targetRange is used, so copying source A1:B2 to target C5 fills C5:D6. Copying within
        /// one workbook throws NotSupportedException.
        /// </summary>
        public static void CopyTo(this ExcelWorksheet sourceSheet, ExcelRange sourceRange, ExcelWorksheet targetSheet, ExcelRange targetRange)
        {
            if (sourceSheet.Workbook == targetSheet.Workbook)
            {
                throw new System.NotSupportedException("User different CopyTo method for the same workbook.");
            }

            // Despite its name, this is the current target row; it starts at the target's first
            // row and moves down once per source row.
            var sourceRangesRowStart = targetRange.Start.Row;

            for (var i = sourceRange.Start.Row; i <= sourceRange.End.Row; i++)
            {
                // The target column is reset for each source row, so every copied row lines up
                // under the target's first column.
                var sourceRangesColumnStart = targetRange.Start.Column;

                for (var j = sourceRange.Start.Column; j <= sourceRange.End.Column; j++)
                {
                    targetSheet.Cells[sourceRangesRowStart, sourceRangesColumnStart].Value = sourceSheet.Cells[i, j].Value;
                    sourceRangesColumnStart++;
                }

                sourceRangesRowStart++;
            }
        }

        /// <summary>
        /// Header look: bold text on a solid light green fill.
        /// </summary>
        public static void ApplyHeaderStyle(this ExcelRange range)
        {
            range.Style.Font.Bold = true;
            range.Style.Fill.PatternType = ExcelFillStyle.Solid;
            range.Style.Fill.BackgroundColor.SetColor(Color.LightGreen);
        }

        /// <summary>
        /// Unlike SetBackgroundColor, this takes a non-null color and always applies a solid fill.
        /// </summary>
        public static void ApplyColor(this ExcelRange range, Color color)
        {
            range.Style.Fill.PatternType = ExcelFillStyle.Solid;
            range.Style.Fill.BackgroundColor.SetColor(color);
        }
    }
}
