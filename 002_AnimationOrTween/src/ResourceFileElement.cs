/*
 * Decodes a single encrypted resource blob. It checks the header signature, decrypts the body with
 * AES, trims the padding and gunzips when flagged. It then verifies the MD5 stored in the header
 * and, for known extensions, checks the decoded data's leading bytes. Any failed check logs an
 * error and returns null. GetFileSize reads the size field from the same header so that
 * ResourceFileElementArchive can walk blobs packed back to back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class ResourceFileElement
{
	public static string SIGNATURE = "fe00";

	private const int HEADER_OFFSET			= 0;
	private const int HEADER_SIZE			= 16;
	private const int MD5_OFFSET			= 16;
	private const int MD5_SIZE				= 16;
	private const int AES_IV_OFFSET			= 32;
	private const int AES_IV_SIZE			= 16;
	private const int BODY_OFFSET			= 48;

	public static byte[] Decode( byte[] data, string key, string extension = "" )
	{
		string	info	=	Encoding.UTF8.GetString( data, 0, 4 );
		if( info != SIGNATURE ) {
			Debug.LogError( "not .fe" );
			return null;
		}
		
		// The 16-byte header holds the signature at 0, a size at 8, the compression flag at 12 and
		// the pad length at 14. The MD5 and the IV follow, and the body starts at 48.
		int		lzflg	=	BitConverter.ToInt16( data, 12 );
		int		padsize	=	BitConverter.ToInt16( data, 14 );
		
		byte[]	md5		=	new byte[MD5_SIZE];
		System.Array.Copy( data, MD5_OFFSET,	md5,		0, MD5_SIZE );
		byte[]	iv		=	new byte[AES_IV_SIZE];
		System.Array.Copy( data, AES_IV_OFFSET,	iv,			0, AES_IV_SIZE );

		int		bodySize			=	data.Length - (BODY_OFFSET);

		// The key string's UTF-8 bytes become the AES key, so with KeySize 128 the key must encode
		// to 16 bytes.
		byte[]	decodeData			=	DecodeAES( data, BODY_OFFSET, bodySize, iv, Encoding.UTF8.GetBytes( key ) );
		// The decryptor does not strip zero padding, so the header's pad count trims it here.
		if( padsize > 0 ) {
			System.Array.Resize<byte>( ref decodeData, decodeData.Length - padsize );
		}

		if( lzflg == 1 ) {
			decodeData	=	DecompressGZip( decodeData );
		}

		// The hash covers the final, decompressed bytes.
		byte[]	fileMD5	=	null;
		using( MD5CryptoServiceProvider hasher = new MD5CryptoServiceProvider() ) {
			fileMD5	=	hasher.ComputeHash( decodeData );
		}

		if( Utility.Bin2Hex( md5, -1 ) != Utility.Bin2Hex( fileMD5, -1 ) ) {
			Debug.LogError( "md5 check error." );
			return null;
		}

		string	tmpSignature	=	string.Empty;
		bool	invalid			=	false;
		// The extension match is case-sensitive, and any other extension skips the content check.
		switch( extension ) {
		case ".unity3d":
			tmpSignature	=	Encoding.UTF8.GetString( decodeData, 0, 8 );
			if( (tmpSignature != "UnityWeb") && (tmpSignature != "UnityRaw") ) {
				invalid		=	true;
			}
			break;
		case ".jpg":
			tmpSignature	=	BitConverter.ToString( decodeData, 0, 2 );
			if( tmpSignature != "FF-D8" ) {
				invalid		=	true;
			}
			break;
		case ".png":
			tmpSignature	=	BitConverter.ToString( decodeData, 0, 4 );
			if( tmpSignature != "89-50-4E-47" ) {
				invalid		=	true;
			}
			break;
		case ".acb":
		case ".acf":
			tmpSignature	=	Encoding.UTF8.GetString( decodeData, 0, 4 );
			if( tmpSignature != "@UTF" ) {
				invalid		=	true;
			}
			break;
		default:
			break;
		}

		if( invalid == true ) {
			Debug.LogError( "signature = " + tmpSignature + " error." );
			return null;
		}

		return	decodeData;
	}


	public static byte[] DecompressGZip( byte[] data )
	{
		byte[]						buffer		=	new byte[32768];
		
		MemoryStream				inMemory	=	new MemoryStream( data, 0, data.Length );
		MemoryStream				resultMemory=	new MemoryStream();

		Ionic.Zlib.GZipStream		gzipStream	=	new Ionic.Zlib.GZipStream( inMemory, Ionic.Zlib.CompressionMode.Decompress );
		int							readLen		=	0;

		while( (readLen = gzipStream.Read( buffer, 0, buffer.Length )) > 0 ) {
			resultMemory.Write( buffer, 0, readLen );
		}
		byte[]	result	=	resultMemory.ToArray();
		
		resultMemory.Close();
		gzipStream.Close();
		inMemory.Close();
		
		return	result;
	}


	public static byte[] DecodeAES( byte[] data, int seek, int size, byte[] iv, byte[] key )
	{
		AesManaged		aesManager	=	new AesManaged();
		aesManager.BlockSize		=	128;
		aesManager.KeySize			=	128;
		aesManager.Mode				=	CipherMode.CBC;
		aesManager.Padding			=	PaddingMode.Zeros;
		aesManager.IV				=	iv;
		aesManager.Key				=	key;

		byte[]		result			=	null;
		// Reads the slice [seek, seek+size) through the decryptor in 32 KB chunks until the stream
		// ends.
		using( MemoryStream ms = new MemoryStream( data, seek, size, false, true ) ) {
			using( CryptoStream cs = new CryptoStream( ms, aesManager.CreateDecryptor(), CryptoStreamMode.Read ) ) {
				using( MemoryStream resultMemory = new MemoryStream() ) {
					byte[]	tmp	=	new byte[32768];
					while( true ) {
						int	readLen	=	cs.Read( tmp, 0, tmp.Length );
						if( readLen > 0 ) {
							resultMemory.Write( tmp, 0, (int)readLen );
						}
						else {
							break;
						}
					}
					result	=	resultMemory.ToArray();
				}
			}
		}

		return result;
	}


	public static byte[] DecodeAES( byte[] data, byte[] iv, byte[] key )
	{
		return	DecodeAES( data, 0, data.Length, iv, key );
	}


	public static int GetFileSize( byte[] data, int seek )
	{
		if( data == null ) {
			return	0;
		}

		string	signature	=	Encoding.UTF8.GetString( data, seek, SIGNATURE.Length );
		if( signature != SIGNATURE ) {
			Debug.LogError( "not .fe" );
			return	0;
		}

		// Reads the 32-bit size at offset 8 of the header that starts at seek.
		return	BitConverter.ToInt32( data, seek + 8 );
	}
}
