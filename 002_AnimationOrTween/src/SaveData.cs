/*
 * Turns a string-keyed dictionary into MiniJSON text and encrypts it with AES-128 in CBC mode,
 * writing a fresh IV ahead of the ciphertext. Load splits off the first 16 bytes as the IV,
 * decrypts through ResourceFileElement.DecodeAES and parses the result into a JsonDic. File names
 * become a hash-derived name under the persistent data folder. Save and Load must be given the
 * same key string.
 */
using System;                     // Byte型
using System.IO;                  // ストリーム, ファイル
using System.Text;                // UTF8用
using System.Security.Cryptography; // 暗号関連のライブラリ

//! セーブクラス
/*!
	マネージャーでクラス化して管理した方が本当はいいのだが、
	分割せずに簡潔したかったためstaticクラスとしても実装可能にした。
 */
public class SaveData {

	//! セーブ処理
	public static bool Save( string path, System.Collections.Generic.Dictionary<string, object> save, string key )
	{
		// 暗号鍵作成
		AesManaged aes = new AesManaged
		{
			BlockSize = 128,
			KeySize = 128,
			Mode = CipherMode.CBC,
			Padding = PaddingMode.Zeros
		};
		// A new random IV on every save means identical data encrypts differently each time. The
		// IV is stored unencrypted at the start of the file.
		aes.GenerateIV();
		// 鍵をセット
		aes.Key = System.Text.Encoding.UTF8.GetBytes( key );

		// メモリ上にファイルを生成
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptStream = new CryptoStream( memoryStream, aes.CreateEncryptor(), CryptoStreamMode.Write );
		StreamWriter streamWriter = new StreamWriter( cryptStream );
		string scoreDatas = MiniJSON.Json.Serialize( save );
		streamWriter.Write( scoreDatas );
		// すべてのストリームを閉じる
		streamWriter.Close();
		cryptStream.Close();
		// ToArray still works after Close. Closing the CryptoStream first writes out the final
		// zero-padded block.
		memoryStream.Close();
		
		// 暗号化したデータを取り出す
		byte[] bEncrypt = memoryStream.ToArray();
		byte[] bArrayIV = aes.IV;
		// The file layout is the IV followed by the ciphertext. For example, 40 bytes of JSON pad
		// to 48, giving a 64-byte file.
		byte[] bArrayBuffer	= new byte[ bArrayIV.Length + bEncrypt.Length ];
		// 初期化ベクトルをコピー
		System.Array.Copy( bArrayIV, 0, bArrayBuffer, 0, bArrayIV.Length );
		// 暗号化したデータをコピー
		System.Array.Copy( bEncrypt, 0, bArrayBuffer, bArrayIV.Length, bEncrypt.Length );
		
		// 保存
		File.WriteAllBytes( path, bArrayBuffer );

		return true;
	}

	//! ロード処理
	public static JsonDic Load( string path, string key )
	{
		// ファイル検査
		if( File.Exists( path ) == false ) {
			return null;
		}

		// バイト列を取得
		byte[] bArraySave = File.ReadAllBytes( path );
		
		// バイト域を作成
		byte[] bArrayIV = new byte[16];
		// A file shorter than 16 bytes makes this length negative, and the allocation throws.
		byte[] bArrayCode = new byte[bArraySave.Length - bArrayIV.Length];
		
		// 暗号データを分割
		System.Array.Copy( bArraySave, bArrayIV, bArrayIV.Length );
		System.Array.Copy( bArraySave, bArrayIV.Length, bArrayCode, 0, bArrayCode.Length );
		
		// 暗号化してあるデータを復号
		byte[] bArrayDecode = ResourceFileElement.DecodeAES( bArrayCode, bArrayIV, System.Text.Encoding.UTF8.GetBytes( key ) );
		
		// 文字列化
		string strUTF8 = System.Text.Encoding.UTF8.GetString( bArrayDecode );
		
		// JsonDicとして作成
		JsonDic jsonLoad = new JsonDic( strUTF8 );
		
		return jsonLoad;
	}

	//! 削除処理
	public static void Delete( string path )
	{
		// ファイル検査
		if( File.Exists( path ) == false ) {
			return;
		}

		// ファイル削除
		File.Delete( path );
	}

	//! 保存先フルパスを作成
	public static string GetFilePath( string filename )
	{
		byte[ ] md5 = null;
		using( var md5CSP = new MD5CryptoServiceProvider( ) ) {
			md5 = md5CSP.ComputeHash( System.Text.Encoding.UTF8.GetBytes( filename ) );
		}
		// The MD5 digest is read as UTF-8 text and then URL-escaped. One filename therefore always
		// maps to the same path.
		return UnityEngine.Application.persistentDataPath + "/" + UnityEngine.WWW.EscapeURL( System.Text.Encoding.UTF8.GetString( md5 ) );
	}
}
