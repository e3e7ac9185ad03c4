using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads the unit table: a header row naming MetaInfo fields (CharacterID, Name, Type, Army,
/// Upgrades, Health, Damage, Speed, Range, AttackDelay, Coins, Gems, in any order), then one row
/// per character upgrade, comma separated, numbers with a '.' decimal point.
/// </summary>
public class CSVParsing
{
    private static CSVParsing instance;

    /// <summary>
    /// The rows of the last table read.
    /// </summary>
    public List<MetaInfo> listMeta = new List<MetaInfo>();

    private CSVParsing()
    {
    }

    public static CSVParsing Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CSVParsing();
            }

            return instance;
        }
    }

    /// <summary>
    /// Reads the table at a file path, or failing that a TextAsset at that Resources path, into
    /// listMeta and SaveMeta. Blank lines are skipped, empty cells keep the field's default, and
    /// a row with a bad number is left out.
    /// </summary>
    public List<MetaInfo> readData(string path)
    {
        listMeta = new List<MetaInfo>();
        SaveMeta.Instance.Meta = listMeta;

        string Text = ReadText(path);
        if (Text == null)
        {
            Debug.LogWarning("No unit table found at " + path);
            return listMeta;
        }

        string[] Lines = Text.Split('\n');
        FieldInfo[] Columns = null;

        for (int i = 0; i < Lines.Length; i++)
        {
            string Line = Lines[i].Trim();
            if (Line.Length == 0)
            {
                continue;
            }

            string[] Cells = Line.Split(',');

            // The first line names the field each column fills; unknown names are ignored.
            if (Columns == null)
            {
                Columns = new FieldInfo[Cells.Length];
                for (int c = 0; c < Cells.Length; c++)
                {
                    Columns[c] = typeof(MetaInfo).GetField(Cells[c].Trim(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (Columns[c] == null)
                    {
                        Debug.LogWarning("Unit table column '" + Cells[c].Trim() + "' names no MetaInfo field");
                    }
                }
                continue;
            }

            MetaInfo Row = new MetaInfo();
            try
            {
                for (int c = 0; c < Cells.Length && c < Columns.Length; c++)
                {
                    string Cell = Cells[c].Trim();
                    if (Columns[c] != null && Cell.Length > 0)
                    {
                        Columns[c].SetValue(Row, Convert.ChangeType(Cell, Columns[c].FieldType, CultureInfo.InvariantCulture));
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogWarning("Unit table line " + (i + 1) + " skipped: " + Line);
                continue;
            }

            listMeta.Add(Row);
        }

        return listMeta;
    }

    private string ReadText(string path)
    {
        if (File.Exists(path))
        {
            return File.ReadAllText(path);
        }

        // Resources paths carry no extension.
        TextAsset Asset = Resources.Load<TextAsset>(Path.ChangeExtension(path, null));
        return Asset != null ? Asset.text : null;
    }
}
