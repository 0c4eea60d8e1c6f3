/*
 * Loads a comma-separated text resource from the Data folder into a jagged string array. Row 0
 * holds the column keys and column 0 holds the row keys. Assigning file clears the previous table
 * and loads the new one, so lookups need file set first; before that _data is null and they throw.
 * Lookups scan the header row or key column and return null when a key or result is missing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatrixParserCSV
{
	protected const string default_file = "Matrix";
	protected const string _route = "Data/";
	protected string _file;
	protected string _raw_data;
    protected string [][] _data;
    protected IDictionary<string,int> _key_row_id;
    protected IDictionary<string,int> _key_column_id;
    protected int _total_rows;
    protected int _total_columns;

	protected MatrixParserCSV() {
        _key_row_id = new Dictionary<string, int>();
        _key_column_id = new Dictionary<string, int>();
    }

    /// <summary>
    /// Shared table; the constructor is protected, so other code reaches it through Instance or a
    /// subclass.
    /// </summary>
    protected static MatrixParserCSV _instance = null;
	public static MatrixParserCSV Instance{get {
			if (_instance == null)
				_instance = new MatrixParserCSV ();
			return MatrixParserCSV._instance;
		}
	}

    public string file
    {
        get
        {
            return _file;
        }
        set
        {
            clearData();
            _file = value;
            loadFile();
        }
    }

    public string raw_data { get { return _raw_data; } }

    public int total_rows
    {
        get
        {
            return _total_rows;
        }
    }


    public int total_columns
    {
        get
        {
            return _total_columns;
        }
    }

	protected bool loadFile(){
		if (_file == null)
			return false;
		TextAsset asset = Resources.Load (_route + _file) as TextAsset;
		if (asset == null) {
			Debug.LogError ("Couldn't load resources data file matrix: "
			+ _route + _file+".extension");
			return false;}
		// Only '\n' splits rows, so with CRLF line endings a '\r' stays at the end of each row's
		// last cell, and a trailing newline adds a final row holding one empty cell.
		string [] rows = asset.text.Split ('\n');
		_total_rows = rows.Length;
        _data = new string[rows.Length][];
        for (int i = 0; i < rows.Length; i++)
        {
            string[] columns = rows[i].Split(',');
            _data[i] = new string[columns.Length];
            // Overwritten for every row, so it ends as the cell count of the last row.
            _total_columns = columns.Length;
            for (int j = 0; j < columns.Length; j++)
            {
                _data[i][j] = columns[j];
                // The corner cell [0][0] goes into neither map; for header "k,a,b" and row
                // "r1,1,2", a maps to 1, b to 2 and r1 to 1, and a repeated key keeps its last
                // index.
                if (i == 0 && j>0)
                {
                    _key_column_id[columns[j]] = j;
                } else if (j == 0 && i > 0)
                {
                    _key_row_id[columns[j]] = i;
                }
            }
        }
        return _data[0].Length>0?true:false;
	}

    protected void clearData()
    {
        _file = null;
        _data = null;
        _total_columns = 0;
        _total_rows = 0;
        _key_row_id.Clear();
        _key_column_id.Clear();
    }

    public string getValue (string rowValue, string columnValue)
    { 
        int row = -1;
        // Starts at row 1 so the header is never matched; with no break, a repeated key resolves
        // to its last row.
        for (int i = 1; i < _data.Length; i++)
        {
            if (_data[i][0] == rowValue)
            {
                row = i;
            }
        }
        int column = -1;
        // Starts at column 0, so the corner cell's text selects the key column; with the table
        // above, getValue("r1","b") returns "2".
        for (int i = 0; i < _data[0].Length; i++)
        {
            if (_data[0][i] == columnValue)
            {
                column = i;
            }
        }
        // A row shorter than the found column throws IndexOutOfRangeException.
        return (row == -1 || column == -1)? null: _data[row][column];
	}
	public string getValue(int row, int column){
        return _data[row][column];
    }

    public ICollection<string> getColumnsKeys() {
        List<string> data = new List<string>();
        for (int i = 1; i < _data[0].Length; i++)
        {
            if (!string.IsNullOrEmpty(_data[0][i])) {
                data.Add(_data[0][i]);
            }
        }
        // Empty headers are skipped, and null comes back instead of an empty list when none
        // remain.
        return data.Count > 0 ? data:null;
    }

    public ICollection<string> getRowsKeys()
    {
        List<string> data = new List<string>();
        for (int i = 1; i < _data.Length; i++)
        {
            if (!string.IsNullOrEmpty(_data[i][0]))
            {
                data.Add(_data[i][0]);
            }
        }
        return data.Count > 0 ? data : null;
    }

    public IList<string> getValuesFromColumn(string columnValue)
    { 
        List<string> data = new List<string>();
        int column = -1;
        for (int i = 0; i < _data[0].Length; i++) {
            if (_data[0][i] == columnValue)
            {
                column = i;
            }
        }
        if (column == -1) {
            return null;
        }
        // Empty cells are kept here, unlike in the key lists, and every data row must reach the
        // column.
        for (int i= 1; i < _data.Length; i++) {
            string currentValue = _data[i][column];
            data.Add(currentValue);
        }
        return data.Count>0? data:null ;
    }
    public IList<string> getValuesFromRow(string rowValue)
    {
        List<string> data = new List<string>();
        int row = -1;
        for (int i = 1; i < _data.Length; i++)
        {
            if (_data[i][0] == rowValue)
            {
                row = i;
            }
        }
        if (row == -1)
        {
            return null;
        }
        // Returns the cells after the row key, in column order.
        for (int i = 1; i < _data[row].Length; i++)
        {
            data.Add(_data[row][i]);
        }
        return data.Count > 0 ? data : null;
    }
	
}
