/*
 * Builds and reads the styles part of a spreadsheet package: fonts, fills, borders, number formats
 * and cell formats. A builder wraps one Stylesheet, which comes from a workbook part, from the
 * caller or from a default template. Each Append overload adds elements to one collection of it,
 * keeps that collection's Count attribute in step, and returns the position of the last element
 * added. AppendCellFormat turns one style description into a new font, fill and border and appends
 * them. It then points a new cell format at their positions and at an optional id from
 * AppendNumberingFormat, and its result is the style index a cell uses. The Get methods read back
 * through those same indices, and CopyToWorkbookPart puts the stylesheet on a workbook part.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Linq;
using System.Text;

namespace StyleBuilder
{
    internal sealed class StyleSheetBuilder
    {

        /// <summary>
        /// Every method reads and writes this one stylesheet, so positions returned by earlier
        /// calls stay valid only while nothing else removes elements from it.
        /// </summary>
        readonly Stylesheet _stylesheet;

        internal static StyleSheetBuilder Create()
        {
            return new StyleSheetBuilder(GetDefaultStylesheet());
        }
        internal static StyleSheetBuilder Create(Stylesheet stylesheet)
        {
            return new StyleSheetBuilder(stylesheet);
        }
        /// <summary>
        /// Makes sure the part has a styles part and a stylesheet before wrapping it. A new
        /// stylesheet gets the default template, so its collections already hold the entries that
        /// index 0 refers to.
        /// </summary>
        internal static StyleSheetBuilder Create(WorkbookPart workbookPart)
        {
            if (workbookPart.WorkbookStylesPart == null)
            {
                // The new part is not kept in a variable; the WorkbookStylesPart property is read
                // again below to reach it.
                workbookPart.AddNewPart<WorkbookStylesPart>();
            }
            if (workbookPart.WorkbookStylesPart.Stylesheet == null)
            {
                workbookPart.WorkbookStylesPart.Stylesheet = GetDefaultStylesheet();
            }
            return new StyleSheetBuilder(workbookPart.WorkbookStylesPart.Stylesheet);
        }
        /// <summary>
        /// The result is the zero-based position of the last border passed in. For example, with
        /// one border already present, appending two raises Count to 3 and returns 2, and the first
        /// of the two is at 1.
        /// </summary>
        internal uint Append(params Border[] borders)
        {
            if (_stylesheet.Borders == null)
            {
                _stylesheet.Borders = new Borders();
            }
            // A stylesheet loaded without a count attribute is first counted by its actual
            // elements, so the index arithmetic below starts from the real size.
            if (_stylesheet.Borders.Count == null)
            {
                _stylesheet.Borders.Count = (uint)_stylesheet.Borders.Elements<Border>().Count();
            }
            _stylesheet.Borders.Count += (uint)borders.Count();
            _stylesheet.Borders.Append(borders);
            // Count - 1 is only a real position while Count equals the number of child elements,
            // which the template and the block above establish.
            return _stylesheet.Borders.Count - 1;
        }
        /// <summary>
        /// Same pattern as the border overload. The result is the cellXfs position that a cell's
        /// StyleIndex refers to.
        /// </summary>
        internal uint Append(params CellFormat[] cellFormats)
        {
            if (_stylesheet.CellFormats == null)
            {
                _stylesheet.CellFormats = new CellFormats();
            }
            if (_stylesheet.CellFormats.Count == null)
            {
                _stylesheet.CellFormats.Count = (uint)_stylesheet.CellFormats.Elements<CellFormat>().Count();
            }
            _stylesheet.CellFormats.Count += (uint)cellFormats.Count();
            _stylesheet.CellFormats.Append(cellFormats);
            return _stylesheet.CellFormats.Count - 1;
        }

        /// <summary>
        /// Same pattern for named cell styles. The default template already holds one, so the first
        /// appended style gets 1.
        /// </summary>
        internal uint Append(params CellStyle[] cellStyles)
        {
            if (_stylesheet.CellStyles == null)
            {
                _stylesheet.CellStyles = new CellStyles();
            }
            if (_stylesheet.CellStyles.Count == null)
            {
                _stylesheet.CellStyles.Count = (uint)_stylesheet.CellStyles.Elements<CellStyle>().Count();
            }
            _stylesheet.CellStyles.Count += (uint)cellStyles.Count();
            _stylesheet.CellStyles.Append(cellStyles);
            return _stylesheet.CellStyles.Count - 1;
        }
        /// <summary>
        /// The default template starts with two fills, so the first fill added through this builder
        /// gets id 2.
        /// </summary>
        internal uint Append(params Fill[] fills)
        {
            if (_stylesheet.Fills == null)
            {
                _stylesheet.Fills = new Fills();
            }
            if (_stylesheet.Fills.Count == null)
            {
                _stylesheet.Fills.Count = (uint)_stylesheet.Fills.Elements<Fill>().Count();
            }
            _stylesheet.Fills.Count += (uint)fills.Count();
            _stylesheet.Fills.Append(fills);
            return _stylesheet.Fills.Count - 1;
        }
        internal uint Append(params Font[] fonts)
        {
            if (_stylesheet.Fonts == null)
            {
                _stylesheet.Fonts = new Fonts();
            }
            if (_stylesheet.Fonts.Count == null)
            {
                _stylesheet.Fonts.Count = (uint)_stylesheet.Fonts.Elements<Font>().Count();
            }
            _stylesheet.Fonts.Count += (uint)fonts.Count();
            _stylesheet.Fonts.Append(fonts);
            return _stylesheet.Fonts.Count - 1;
        }
        /// <summary>
        /// Returns a position in the numFmts list, which is not the id that cell formats refer to;
        /// AppendNumberingFormat returns the id instead.
        /// </summary>
        internal uint Append(params NumberingFormat[] numberingFormats)
        {
            if (_stylesheet.NumberingFormats == null)
            {
                _stylesheet.NumberingFormats = new NumberingFormats();
            }
            if (_stylesheet.NumberingFormats.Count == null)
            {
                _stylesheet.NumberingFormats.Count = (uint)_stylesheet.NumberingFormats.Elements<NumberingFormat>().Count();
            }
            _stylesheet.NumberingFormats.Count += (uint)numberingFormats.Count();
            _stylesheet.NumberingFormats.Append(numberingFormats);
            return _stylesheet.NumberingFormats.Count - 1;
        }
        internal uint Append(params TableStyle[] tableStyles)
        {
            if (_stylesheet.TableStyles == null)
            {
                _stylesheet.TableStyles = new TableStyles();
            }
            if (_stylesheet.TableStyles.Count == null)
            {
                _stylesheet.TableStyles.Count = (uint)_stylesheet.TableStyles.Elements<TableStyle>().Count();
            }
            _stylesheet.TableStyles.Count += (uint)tableStyles.Count();
            _stylesheet.TableStyles.Append(tableStyles);
            return _stylesheet.TableStyles.Count - 1;
        }
        /// <summary>
        /// Builds a format code from the style description and stores it under the next free id,
        /// which is the largest existing id plus one, and at least 164: the ids below are the
        /// built-in formats. The returned value is the NumberFormatId to put on a cell format, not
        /// a position in the list.
        /// </summary>
        internal uint AppendNumberingFormat(Lorrolor.Office.Excel.NumberFormat format)
        {
            UInt32Value id = 163;
            if (_stylesheet.NumberingFormats != null)
            {
                // Takes the largest stored id and raises 163 to it when higher. For example,
                // stored ids 164 and 170 give 170, and the new format gets 171; a stylesheet with
                // no numFmts element gives 164.
                id = Math.Max(id, _stylesheet.NumberingFormats.Elements<NumberingFormat>().Max(u => u.NumberFormatId));
            }
            // The positive section starts with one integer digit. The loop then adds a point and
            // DigitsCount zeros, so DigitsCount 2 yields "0.00" and DigitsCount 0 leaves "0" with
            // no point.
            var sb = new StringBuilder("0");
            for (int i = 0; i < format.DigitsCount; i++)
            {
                if (i == 0)
                {
                    sb.Append(".");
                }
                sb.Append("0");
            }
            // The negative section takes the same decimals as the positive one, e.g. ".00".
            var decimals = sb.ToString(1, sb.Length - 1);
            // Grouping is inserted after the decimals are taken, so the negative section always
            // keeps its own "#,##0" grouping whatever this flag says.
            if (format.IsThreeComma)
            {
                sb.Insert(0, "#,");
            }
            // Negative values are shown in parentheses, and in red when this flag is set. For
            // example, DigitsCount 2 with grouping gives "#,0.00;[Red]\(#,##0.00\)".
            if (format.IsNegativeRed)
            {
                sb.AppendFormat(";[Red]\\(#,##0{0}\\)", decimals);
            }
            else
            {
                // With DigitsCount 2 and no grouping, the full code is "0.00;\(#,##0.00\)".
                sb.AppendFormat(";\\(#,##0{0}\\)", decimals);
            }
            NumberingFormat numberingFormat = new NumberingFormat
            {
                NumberFormatId = id + 1,
                FormatCode = sb.ToString()
            };
            // Append returns a list position and that result is dropped here; callers need the id.
            this.Append(numberingFormat);
            return numberingFormat.NumberFormatId.Value;
        }
        /// <summary>
        /// Every call adds one new font, one new fill, one new border and one new cell format, even
        /// when an identical style was added before. Identical styles therefore get distinct
        /// indices.
        /// </summary>
        internal uint AppendCellFormat(Lorrolor.Office.Excel.CellStyle cellStyle, uint? numFormatId)
        {
            // All ids start at 0, the template's default entries; the font, fill and border ids
            // are replaced below and the number format id only when one is given.
            var cellFormat = new CellFormat
            {
                NumberFormatId = 0,
                FontId = 0,
                FillId = 0,
                BorderId = 0,
                FormatId = 0
            };
            var font = new Font
            {
                FontSize = new FontSize { Val = cellStyle.FontSize },
                FontName = new FontName { Val = cellStyle.FontFamily },
                Color = new Color() { Rgb = cellStyle.Foreground },
                Bold = new Bold() { Val = cellStyle.FontBold }
            };
            // The font's position in the fonts list becomes FontId, so it must be appended to this
            // same stylesheet before the cell format is.
            cellFormat.FontId = Append(font);
            cellFormat.ApplyFont = true;
            // A solid pattern shows the foreground color across the whole cell, so the style's
            // Background is set as the pattern's foreground color.
            var fill = new Fill
            {
                PatternFill = new PatternFill
                {
                    PatternType = PatternValues.Solid,
                    ForegroundColor = new ForegroundColor()
                    {
                        Rgb = cellStyle.Background,
                    },
                    BackgroundColor = new BackgroundColor() { Indexed = 64 }
                }
            };
            cellFormat.FillId = Append(fill);
            cellFormat.ApplyFill = true;
            // Each side's thickness value is cast straight to the border style enumeration, so the
            // source values must match that enumeration's members.
            var border = new Border
            {
                LeftBorder = new LeftBorder { Style = (BorderStyleValues)cellStyle.BorderThickness.Left, Color = new Color { Indexed = 64 } },
                RightBorder = new RightBorder { Style = (BorderStyleValues)cellStyle.BorderThickness.Right, Color = new Color { Indexed = 64 } },
                TopBorder = new TopBorder { Style = (BorderStyleValues)cellStyle.BorderThickness.Top, Color = new Color { Indexed = 64 } },
                BottomBorder = new BottomBorder { Style = (BorderStyleValues)cellStyle.BorderThickness.Bottom, Color = new Color { Indexed = 64 } }
            };
            cellFormat.BorderId = Append(border);
            cellFormat.ApplyBorder = true;
            cellFormat.ApplyAlignment = true;
            cellFormat.Alignment = new Alignment { Horizontal = (HorizontalAlignmentValues)cellStyle.HorizontalAlignment, Vertical = (VerticalAlignmentValues)cellStyle.VerticalAlignment };
            // Without an id the cell format keeps NumberFormatId 0 and leaves ApplyNumberFormat
            // unset, which GetIsNumberFormatFromStyleIndex reads as no number format.
            if (numFormatId != null)
            {
                cellFormat.NumberFormatId = numFormatId.Value;
                cellFormat.ApplyNumberFormat = true;
            }
            // The returned cellXfs position is the value to store as a cell's StyleIndex.
            return Append(cellFormat);
        }

        /// <summary>
        /// Looks a cell format up by its position in cellXfs, the same number a cell holds as
        /// StyleIndex. Returns null when the stylesheet has no cellXfs or the index is past the
        /// end.
        /// </summary>
        internal CellFormat GetCellFormatFromStyleIndex(int index)
        {
            if (_stylesheet.CellFormats == null)
            {
                return null;
            }
            var list = _stylesheet.CellFormats.Elements<CellFormat>().ToList();
            if (index < list.Count)
            {
                return list[index];
            }
            return null;
        }
        /// <summary>
        /// Searches only the numFmts entries stored in this stylesheet, matching on NumberFormatId
        /// rather than position. Returns null if none matches or the list is absent.
        /// </summary>
        internal NumberingFormat GetNumberingFormatFromId(int id)
        {
            if (_stylesheet.NumberingFormats == null)
            {
                return null;
            }
            return _stylesheet.NumberingFormats.Elements<NumberingFormat>().FirstOrDefault(u => u.NumberFormatId.Value == id);
        }
        /// <summary>
        /// True only when the cell format exists, sets ApplyNumberFormat to true and names a
        /// non-zero number format id. A missing attribute counts as false.
        /// </summary>
        internal bool GetIsNumberFormatFromStyleIndex(int index)
        {
            var cellformat = GetCellFormatFromStyleIndex(index);
            if (cellformat == null)
            {
                return false;
            }
            var isApplyNumberFormat = cellformat.ApplyNumberFormat != null && cellformat.ApplyNumberFormat.Value;
            if (!isApplyNumberFormat || cellformat.NumberFormatId == null)
            {
                return false;
            }
            // Id 0 is the General format, which counts as no number format here.
            return cellformat.NumberFormatId.Value != 0;
        }

        internal Stylesheet GetStylesheet()
        {
            return _stylesheet;
        }
        /// <summary>
        /// Creates the styles part when absent, then sets this builder's stylesheet as the part's
        /// stylesheet, replacing whatever it held.
        /// </summary>
        internal void CopyToWorkbookPart(WorkbookPart workbookPart)
        {
            if (workbookPart.WorkbookStylesPart == null)
            {
                workbookPart.AddNewPart<WorkbookStylesPart>();
            }
            workbookPart.WorkbookStylesPart.Stylesheet = _stylesheet;
        }

        /// <summary>
        /// Rejects null so that every method can rely on the stylesheet being present.
        /// </summary>
        private StyleSheetBuilder(Stylesheet stylesheet)
        {
            if (stylesheet == null)
            {
                throw new ArgumentNullException("stylesheet");
            }
            _stylesheet = stylesheet;
        }
        /// <summary>
        /// Builds the minimal stylesheet whose entries at index 0 the other methods use as
        /// defaults. Each collection's Count is set to its number of children, so the Append
        /// arithmetic starts right.
        /// </summary>
        private static Stylesheet GetDefaultStylesheet()
        {
            // Declares the markup-compatibility prefix and lists x14ac as ignorable, so readers
            // that do not know that namespace may skip its content.
            Stylesheet stylesheet = new Stylesheet() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "x14ac" } };
            stylesheet.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            stylesheet.AddNamespaceDeclaration("x14ac", "http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");
            stylesheet.AddNamespaceDeclaration("x16r2", "http://schemas.microsoft.com/office/spreadsheetml/2015/02/main");
            stylesheet.AddNamespaceDeclaration("xr", "http://schemas.microsoft.com/office/spreadsheetml/2014/revision");
            Fonts fonts = new Fonts() { Count = 1 };
            {
                Font font = new Font
                {
                    FontSize = new FontSize() { Val = 11 },
                    Color = new Color { Theme = 1 },
                    FontName = new FontName() { Val = "宋体" },
                    FontFamilyNumbering = new FontFamilyNumbering() { Val = 2 },
                    FontScheme = new FontScheme() { Val = FontSchemeValues.Minor }
                };
                fonts.Append(font);

                // Children are appended in the order fonts, fills, borders, cellStyleXfs, cellXfs,
                // cellStyles, which is the order the schema requires inside a stylesheet.
                stylesheet.Append(fonts);
                // Two fills are added: an empty pattern at 0 and the gray125 pattern at 1. Fills
                // added later start at 2.
                Fills fills = new Fills() { Count = 2 };
                {
                    Fill fill = new Fill() { PatternFill = new PatternFill() { PatternType = PatternValues.None } };
                    var fill1 = new Fill() { PatternFill = new PatternFill() { PatternType = PatternValues.Gray125 } };
                    fills.Append(fill);
                    fills.Append(fill1);

                    stylesheet.Append(fills);
                    Borders borders = new Borders() { Count = 1 };
                    {
                        Border border = new Border()
                        {
                            LeftBorder = new LeftBorder(),
                            TopBorder = new TopBorder(),
                            RightBorder = new RightBorder(),
                            BottomBorder = new BottomBorder(),
                            DiagonalBorder = new DiagonalBorder()
                        };
                        borders.Append(border);

                        stylesheet.Append(borders);
                        // The single cell style format is the base that FormatId 0 refers to, both
                        // in cellXfs and in the named style below.
                        CellStyleFormats cellStyleFormats = new CellStyleFormats() { Count = 1 };
                        {
                            CellFormat cellFormat = new CellFormat
                            {
                                NumberFormatId = 0,
                                FontId = 0,
                                FillId = 0,
                                FormatId = 0
                            };
                            cellStyleFormats.Append(cellFormat);

                            stylesheet.Append(cellStyleFormats);
                            // The one cell format here is style index 0, which cells without a
                            // StyleIndex use. Formats from AppendCellFormat start at 1.
                            CellFormats cellFormats = new CellFormats() { Count = 1 };
                            {
                                CellFormat cellFormat1 = new CellFormat
                                {
                                    NumberFormatId = 0,
                                    FontId = 0,
                                    BorderId = 0,
                                    FillId = 0,
                                    FormatId = 0
                                };

                                cellFormats.Append(cellFormat1);

                                stylesheet.Append(cellFormats);
                                CellStyles cellStyles = new CellStyles() { Count = 1 };
                                {
                                    // BuiltinId 0 marks this entry as the built-in normal style,
                                    // linked to cell style format 0.
                                    CellStyle cellStyle = new CellStyle() { Name = "標準", FormatId = 0, BuiltinId = 0U };
                                    cellStyles.Append(cellStyle);
                                    stylesheet.Append(cellStyles);
                                    TableStyles tableStyles = new TableStyles
                                    {
                                        Count = 0
                                    };
                                    ExtensionList extensionList = new ExtensionList();
                                    {
                                        Extension extension = new Extension
                                        {
                                            MCAttributes = new MarkupCompatibilityAttributes(),
                                            Uri = string.Format("{{{0}}}", Guid.NewGuid().ToString().ToUpper())
                                        };
                                        extensionList.Append(extension);

                                        return stylesheet;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
