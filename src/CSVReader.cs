/*
 * Turns a text asset into rows of string fields: the text is split on the line separator and each
 * line on the field separator. A row whose first field is the quoted id header is skipped, and
 * every double quote is removed from each field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSVReader  {

  private char lineSeperater = '\n';
  private char fieldSeperator = '|';

  public CSVReader() { }
  public CSVReader(char fieldSep) => fieldSeperator = fieldSep;

  public CSVReader(char fieldSep, char lineSep)
  {
    lineSeperater = lineSep;
    fieldSeperator = fieldSep;
  }

  public List<List<string>> parseCSV(string csvAsset)
  {
    return parseCSV(Resources.Load<TextAsset>(csvAsset));
  }

  public List<List<string>> parseCSV(TextAsset csvFile)
  {
    List<List<string>> list = new List<List<string>>();
    // Empty pieces are kept, so a trailing line separator yields a final row holding one empty
    // field.
    string[] lines = csvFile.text.Split(new char[1]{lineSeperater});
    for (int i = 0; i < lines.Length; i++)
    {
      string[] fields = lines[i].Split(new char[1]{fieldSeperator});

      if (fields[0].Equals("\"id\"")) continue;

      List<string> fieldsList = new List<string>();



      foreach (string f in fields)
      {
        fieldsList.Add(f.Replace("\"", ""));
      }
      list.Add(fieldsList);
    }

    return list;
  }
}
