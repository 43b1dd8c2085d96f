/*
 * Unpacks an archive of named files into the directory that holds path and reports each written
 * file's MD5 as hex through the callback. The archive starts with a signature and a file count.
 * Each entry is a length-prefixed UTF-8 name followed either by a packed .fe blob, whose size
 * comes from its own header, or by a 32-bit size and raw bytes. Runs as a coroutine and yields now
 * and then, so extraction spreads over several frames.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class ResourceFileElementArchive
{
	private enum eType {
		INVALID,
		FA00,
		FA01,
	}


	private const int HEADER_OFFSET	= 0;
	private const int HEADER_SIZE	= 16;
	private const int MD5_OFFSET	= 16;
	private const int MD5_SIZE		= 16;
	private const int AES_IV_OFFSET	= 32;
	private const int AES_IV_SIZE	= 16;
	private const int BODY_OFFSET	= 48;


	public static IEnumerator ExtractAll( string path, byte[] data, System.Action<Dictionary<string, string>> ret )
	{
		if( data == null ) {
			yield break;
		}

		int				seek		=	0;
		eType			type		=	eType.INVALID;
		string			signature	=	Encoding.UTF8.GetString( data, seek, 4 );
		switch( signature ) {
		case "fa00":
			type	=	eType.FA00;
			break;
		case "fa01":
			type	=	eType.FA01;
			break;
		default:
			Debug.LogError( "not .fea" );
			yield break;
		}
		seek	+=	4;

		string			writepath	=	Path.GetDirectoryName( path );

		Dictionary<string, string>	md5List		=	new Dictionary<string, string>();
		int				filenum		=	BitConverter.ToInt32( data, seek );
		int				divide		=	0;
		seek	+=	4;
		for( int i = 0; i < filenum; ++i ) {
			int	filename_length	=	BitConverter.ToInt32( data, seek );
			seek	+=	4;
			string	filename	=	Encoding.UTF8.GetString( data, seek, filename_length );
			seek	+=	filename_length;
			int	filesize	=	0;
			switch( type ) {
			case eType.FA00:
				filesize	=	ResourceFileElement.GetFileSize( data, seek );
				break;
			case eType.FA01:
				filesize	=	BitConverter.ToInt32( data, seek );
				seek	+=	4;
				break;
			default:
				break;
			}

			// Entries with no positive size are skipped without being written or hashed.
			if( filesize <= 0 ) {
				continue;
			}

			if( seek + filesize > data.Length ) {
				Debug.LogWarning( "seek error." );
			}

			// Names that would land outside the target directory are skipped, but their bytes are
			// still stepped over.
			if( !IsInsideDirectory( writepath, filename ) ) {
				Debug.LogWarning( "invalid file name. " + filename );
				seek	+=	filesize;
				continue;
			}

			// A repeated name replaces the earlier hash, and FileMode.Create overwrites the
			// earlier file.
			if( md5List.ContainsKey( filename ) ) {
				md5List.Remove( filename );
			}

			using( MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider() ) {
				byte[]	md5		=	hasher.ComputeHash( data, seek, filesize );
				string	file_md5=	Utility.Bin2Hex( md5, -1 );
				md5List.Add( filename, file_md5 );
			}

			FileStream	fs	=	new FileStream( writepath + "/" + filename, FileMode.Create, FileAccess.Write );
			fs.Write( data, seek, filesize );
			fs.Close();
			
			seek	+=	filesize;

			divide++;
			// Yields after every filenum/3 written files, so 9 files yield after each third one.
			// Fewer than 3 files make the limit 0, so it yields after each file.
			if( divide >= (filenum / 3) ) {
				divide	=	0;
				yield return null;
			}
		}
		// Reached only after a full pass; a null buffer or an unknown signature ends the coroutine
		// without calling ret.
		ret( md5List );
		yield break;
	}


	private static bool IsInsideDirectory( string writepath, string filename )
	{
		if( string.IsNullOrEmpty( filename ) || Path.IsPathRooted( filename ) ) {
			return	false;
		}
		string	basePath	=	Path.GetFullPath( writepath + "/" );
		if( !basePath.EndsWith( Path.DirectorySeparatorChar.ToString() ) && !basePath.EndsWith( Path.AltDirectorySeparatorChar.ToString() ) ) {
			basePath	+=	Path.DirectorySeparatorChar;
		}
		string	fullPath	=	Path.GetFullPath( writepath + "/" + filename );
		// For example, writepath /data with ../x resolves to /x, which does not start with /data/
		// and is refused. The length check also refuses a name that resolves to the directory
		// itself.
		return	(fullPath.Length > basePath.Length) && fullPath.StartsWith( basePath, StringComparison.Ordinal );
	}
}
