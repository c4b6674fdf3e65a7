/*
 * Pairs a cell formula with an optional number format; HasFormat is false for a null or empty
 * format, which the one-argument constructor always leaves null.
 */
using System;

class CellValue
{
    public readonly string Formula;
    public readonly string Format;
    public CellValue(string formula, string format)
    {
        this.Formula = formula;
        this.Format = format;
    }

    public CellValue(string formula)
    {
        this.Formula = formula;
    }

    public bool HasFormat
    {
        get
        {
            return !String.IsNullOrEmpty(Format);
        }
    }
}
