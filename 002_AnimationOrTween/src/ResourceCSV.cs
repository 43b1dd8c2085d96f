/*
 * Parses CSV text into a grid of strings indexed [column, row] and reads cells back as strings or
 * numbers. Attach splits the text once and keeps the grid until Detach clears it. The lookup and
 * count methods work on that grid and treat a missing grid as empty.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text.RegularExpressions;

public class ResourceCSV
{


	private string[,] m_Grid;


	public void Attach( TextAsset csv )
	{
		if( csv == null ) {
			return;
		}

		this.Attach( csv.text );
	}


	public void Attach( string csv )
	{
		if( csv == null ) {
			return;
		}

		m_Grid	=	this.SplitCsvGrid( csv );
	}


	public void Detach()
	{
		m_Grid	=	null;
	}


	private string[,] SplitCsvGrid( string csvText )
	{
		// Rows are split on newline only, and a trailing empty element left by a final newline is
		// not counted as a row.
		string[]	lines		=	csvText.Split( "\n"[0] );

		int			rowSize		=	lines.Length;
		if( "" == lines[lines.Length - 1] ) {
			rowSize--;
		}

		int			columnSize	=	0;
		for( int i = 0; i < rowSize; ++i ) {
			string[]	tmpcols		=	SplitCsvLine( lines[i] );
			columnSize	=	Mathf.Max( columnSize, tmpcols.Length );
		}
		// Both sizes get one extra slot so that GetUpperBound returns the real counts. Three lines
		// plus a trailing newline give rowSize 3, an array of 4 rows, and GetRowNumber 3. Cells
		// past the end of a short row stay null.
		string[,]	result		=	new string[(columnSize + 1), (rowSize + 1)];

		for( int row = 0; row < rowSize; ++row ) {
			string[]	cols	=	SplitCsvLine( lines[row] );
			for( int col = 0; col < cols.Length; col++ ) {
				result[col, row]	=	cols[col];
				// Doubled quotes become single quotes. Surrounding quotes are not removed, and
				// commas inside quotes still split fields.
				result[col, row]	=	result[col, row].Replace( "\"\"", "\"" );
			}
		}

		return	result;
	}


	private string[] SplitCsvLine( string line )
	{
		// Each match is either an empty field before a comma or a run of characters other than
		// comma, CR or LF, and its trailing comma is consumed. So "a,,b" gives "a", "", "b", and a
		// trailing comma adds no field.
		return	(from Match m in Regex.Matches( line, "(((?<x>(?=[,\\r\\n]+))|(?<x>[^,\\r\\n]+)),?)", RegexOptions.ExplicitCapture ) select m.Groups[1].Value).ToArray<string>();
	}


	public int FindRowString( int column, string value )
	{
		int		rowMax	=	this.GetRowNumber();
		for( int row = 0; row < rowMax; row++ ) {
			if( m_Grid[column, row] == value ) {
				return row;
			}
		}

		return -1;
	}


	/// <summary>
	/// Returns the first row whose cells match every column and value pair; only as many pairs as
	/// the shorter array holds are compared.
	/// </summary>
	public int FindRowString( int[] column, string[] value )
	{
		int		checkNum	=	Mathf.Min( column.Length, value.Length );

		int		rowMax		=	this.GetRowNumber();
		for( int row = 0; row < rowMax; row++ ) {
			bool	same		=	true;
			for( int i = 0; i < checkNum; i++ ) {
				if( m_Grid[column[i], row] != value[i] ) {
					same	=	false;
					break;
				}
			}

			if( same == true ) {
				return row;
			}
		}

		return -1;
	}


	public string GetString( int column, int row )
	{
		return m_Grid[column, row];
	}


	public int GetInteger( int column, int row )
	{
		if( this.IsOutOfRange( column, row ) ) {
			return	0;
		}

		int		resultInteger	=	0;
		// Cells that are null or cannot be parsed give 0.
		int.TryParse( m_Grid[column, row], out resultInteger );
		return	resultInteger;
	}


	public long GetLong( int column, int row )
	{
		if( this.IsOutOfRange( column, row ) ) {
			return	0;
		}

		long		resultLong	=	0;
		long.TryParse( m_Grid[column, row], out resultLong );
		return	resultLong;
	}


	public float GetFloat( int column, int row )
	{
		float	resultFloat	=	0.0f;
		float.TryParse( m_Grid[column, row], out resultFloat );
		return	resultFloat;
	}


	public int GetColumnNumber()
	{
		if( m_Grid == null ) {
			return	0;
		}

		return	m_Grid.GetUpperBound( 0 );
	}


	public int GetRowNumber()
	{
		if( m_Grid == null ) {
			return	0;
		}

		return	m_Grid.GetUpperBound( 1 );
	}


	public void OutputGrid()
	{
		this.OutputGrid( m_Grid );
	}


	private void OutputGrid( string[,] grid )
	{
		string	log		=	string.Empty;

		for( int row = 0; row < grid.GetUpperBound( 1 ); row++ ) {
			for( int col = 0; col < grid.GetUpperBound( 0 ); col++ ) {
				log	+= grid[col, row];
				log	+= "|";
			}
			log	+= "\n";
		}

		Debug.Log( log );
	}


	public bool IsOutOfRange( int column, int row )
	{
		if( m_Grid == null ) {
			return	true;
		}

		if( (column < 0) || (row < 0) || (m_Grid.GetLength( 0 ) <= column) || (m_Grid.GetLength( 1 ) <= row) ) {
			Debug.LogWarning( "out of range." );
			return true;
		}

		return	false;
	}
}
