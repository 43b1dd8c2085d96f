/*
 * Reads a parsed JSON object held as a string-keyed dictionary, converting loosely between the
 * shapes a value may arrive in. Every getter starts from GetObject, so a missing key reads as
 * null, 0 or false. The numeric getters go through GetDouble, which also parses strings and maps
 * booleans to 1 or 0. Nested objects and arrays are wrapped as JsonDic or JsonList over the same
 * data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// JSON辞書 (JSONオブジェクトを読み出す)
/// </summary>
public class JsonDic
{
	private Dictionary<string, object>	m_Dic;						// 中身

	/// <summary>
	/// JSON文字列から作成 (暗号化セーブの末尾の0埋めは除く)
	/// </summary>
	public JsonDic( string json )
	{
		// Input that parses to anything but an object, such as an array or malformed text, gives
		// null here and falls through to the empty dictionary below.
		m_Dic = ( json == null ) ? null : MiniJSON.Json.Deserialize( json.TrimEnd( '\0' ) ) as Dictionary<string, object>;
		if( m_Dic == null ) {
			m_Dic = new Dictionary<string, object>();
		}
	}

	/// <summary>
	/// 解析済みの辞書から作成
	/// </summary>
	public JsonDic( Dictionary<string, object> dic )
	{
		// Shares the caller's dictionary rather than copying it.
		m_Dic = dic;
	}

	/// <summary>
	/// キーがあるか
	/// </summary>
	public bool IsExist( string key )
	{
		return m_Dic.ContainsKey( key );
	}

	/// <summary>
	/// キー一覧
	/// </summary>
	public ICollection GetKeys()
	{
		// Returns a copy, so a caller changing it leaves the dictionary untouched.
		return new List<string>( m_Dic.Keys );
	}

	/// <summary>
	/// 値一覧 (文字列, 並びはJSONの順)
	/// </summary>
	public ICollection GetValues()
	{
		List<string> values = new List<string>();
		foreach( object value in m_Dic.Values ) {
			values.Add( ToText( value ) );
		}
		return values;
	}

	public object GetObject( string key )
	{
		object value;
		return m_Dic.TryGetValue( key, out value ) ? value : null;
	}

	public int GetInt( string key )
	{
		// Truncates toward zero: "3.7" parses to 3.7 and returns 3.
		return (int)GetDouble( key );
	}

	public long GetLong( string key )
	{
		object value = GetObject( key );
		long result;
		// Strings and longs are read directly because going through double loses digits past 2^53;
		// for example, 9007199254740993 would come back as 9007199254740992.
		if( value is string && long.TryParse( (string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result ) ) {
			return result;
		}
		return ( value is long ) ? (long)value : (long)GetDouble( key );
	}

	public float GetFloat( string key )
	{
		return (float)GetDouble( key );
	}

	/// <summary>
	/// 真偽値 (数値は0以外, 文字列は"true"か0以外の数)
	/// </summary>
	public bool GetBool( string key )
	{
		object value = GetObject( key );
		if( value is bool ) {
			return (bool)value;
		}
		// The match is case-insensitive, so "TRUE" is true. Any other string falls to GetDouble,
		// where "1" is true and "false" fails to parse and gives false.
		if( value is string && ( (string)value ).ToLower() == "true" ) {
			return true;
		}
		return GetDouble( key ) != 0.0;
	}

	/// <summary>
	/// 文字列 (bEmpty: 無い時はnullでなく空文字)
	/// </summary>
	public string GetString( string key, bool bEmpty = false )
	{
		object value = GetObject( key );
		if( value == null ) {
			return bEmpty ? string.Empty : null;
		}
		return ToText( value );
	}

	public JsonDic GetJsonDic( string key )
	{
		return ToJsonDic( GetObject( key ) );
	}

	public JsonList GetJsonList( string key )
	{
		object value = GetObject( key );
		if( value is IList ) {
			return new JsonList( (IList)value );
		}
		// 空の配列が辞書で来た場合も並びとして読む
		if( value is Dictionary<string, object> ) {
			return new JsonList( new List<object>( ( (Dictionary<string, object>)value ).Values ) );
		}
		return null;
	}

	/// <summary>
	/// 値を辞書に (空の配列やPHPの連番配列も辞書として読む)
	/// </summary>
	public static JsonDic ToJsonDic( object value )
	{
		if( value is Dictionary<string, object> ) {
			return new JsonDic( (Dictionary<string, object>)value );
		}
		if( value is IList ) {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			IList list = (IList)value;
			for( int i = 0; i < list.Count; i++ ) {
				// An array [a, b] becomes keys "0" and "1".
				dic.Add( i.ToString(), list[i] );
			}
			return new JsonDic( dic );
		}
		return null;
	}

	/// <summary>
	/// 値を数値に (文字列の数も読む, 無い時は0)
	/// </summary>
	private double GetDouble( string key )
	{
		object value = GetObject( key );
		double result = 0.0;
		if( value is string ) {
			double.TryParse( (string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result );
			return result;
		}
		if( value is bool ) {
			return (bool)value ? 1.0 : 0.0;
		}
		// Numbers stored as long or double convert here; objects, arrays and null are not
		// IConvertible and give 0.
		return ( value is IConvertible ) ? Convert.ToDouble( value, CultureInfo.InvariantCulture ) : 0.0;
	}

	private static string ToText( object value )
	{
		if( value == null ) {
			return string.Empty;
		}
		if( value is bool ) {
			// Spelled out in lower case to match JSON, since Convert.ToString would give "True".
			return (bool)value ? "true" : "false";
		}
		if( value is string || value is IConvertible ) {
			return Convert.ToString( value, CultureInfo.InvariantCulture );
		}
		// Nested objects and arrays come back as JSON text.
		return MiniJSON.Json.Serialize( value );
	}
}
