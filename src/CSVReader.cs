/*
 * Splits CSV text into rows and fields. CsvSheet reads its input one line at a time and builds one
 * CsvRow per line, using the comma separator. CsvRow splits its line on the separator and then
 * joins back the pieces that run from one starting with a quote to one ending with a quote. It
 * restores the separators between them and drops the outer quotes. Both types expose Count, an
 * indexer and enumeration over lists that are filled only in their constructors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CsvRow : IEnumerable<String>
{
    private static readonly char[] defaultSeparator = { ',' };

    private List<String> itemList;
    public CsvRow(string textRow)
    {
        itemList = new List<String>();
        // Split keeps empty pieces, so "a,,b" gives three fields with an empty middle one, and an
        // empty line gives one empty field.
        string[] items = textRow.Split(defaultSeparator);


        string concat = string.Empty;
        // True while inside a quoted field; the pieces read meanwhile collect in concat until the
        // closing quote.
        bool separatorBeingUsed = false;

        foreach (string item in items)
        {
            concat += item;

            // For example, a,"b,c",d gives a | b,c | d. A piece like "x" opens and closes in the
            // same pass and gives x; a lone " only opens, so a,",",d gives a | , | d.
            if (!separatorBeingUsed && item.StartsWith("\""))
            {
                separatorBeingUsed = true;
                concat = concat.Substring(1);
            }

            // The length check keeps a lone quote piece, already emptied by the line above, from
            // also closing the field it just opened.
            if (separatorBeingUsed && item.EndsWith("\"") && concat.Length > 0)
            {
                separatorBeingUsed = false;
                concat = concat.Substring(0, concat.Length - 1);
            }

            if (separatorBeingUsed)
            {
                // The separator eaten by Split is put back, so the next piece of the same quoted
                // field follows it.
                concat += defaultSeparator[0];
            }
            else
            {
                itemList.Add(concat);
                concat = string.Empty;
            }

        }
    }

    /// <summary>
    /// Same algorithm as the comma constructor but with a separator chosen by the caller; CsvSheet
    /// uses only the comma one.
    /// </summary>
    public CsvRow(string textData, char separator)
    {
        itemList = new List<String>();
        string[] items = textData.Split(separator);


        string concat = string.Empty;
        bool separatorBeingUsed = false;

        foreach (string item in items)
        {
            concat += item;

            if (!separatorBeingUsed && item.StartsWith("\""))
            {
                separatorBeingUsed = true;
                concat = concat.Substring(1);
            }

            if (separatorBeingUsed && item.EndsWith("\"") && concat.Length > 0)
            {
                separatorBeingUsed = false;
                concat = concat.Substring(0, concat.Length - 1);
            }

            if (separatorBeingUsed)
            {
                concat += separator;
            }
            else
            {
                itemList.Add(concat);
                concat = string.Empty;
            }
        }
    }

    public int Count
    {
        get
        {
            return itemList.Count;
        }
    }

    public string this[int index]
    {
        get
        {
            return itemList[index];
        }
    }

    public IEnumerator<string> GetEnumerator()
    {
        foreach (string item in itemList)
        {
            yield return item;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}

public class CsvSheet : IEnumerable<CsvRow>
{
    List<CsvRow> csvRowList;

    public CsvSheet(string textData)
    {
        // ReadLine splits on \n, \r or \r\n and drops the terminator, so each physical line
        // becomes exactly one row and a quoted field cannot span lines.
        using (var reader = new StringReader(textData))
        {
            csvRowList = new List<CsvRow>();

            var line = reader.ReadLine();
            // A final line terminator does not add an empty row, because ReadLine returns null
            // right after it.
            while (line != null)
            {
                csvRowList.Add(new CsvRow(line));

                line = reader.ReadLine();
            }
        }
    }

    public int Count
    {
        get
        {
            return csvRowList.Count;
        }
    }

    public CsvRow this[int index]
    {
        get
        {
            return csvRowList[index];
        }
    }

    public IEnumerator<CsvRow> GetEnumerator()
    {
        foreach (CsvRow csvRow in csvRowList)
        {
            yield return csvRow;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
