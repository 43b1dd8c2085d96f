// Stand-in for the resource server: pack lists and .fea packs built from Resources_Additions/Additions.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Text/&lt;Name&gt;.csv is one raw element "&lt;Name&gt;.csv"; every other folder &lt;bundle&gt; is one asset
	/// bundle "&lt;bundle&gt;.unity3d" whose bytes are "UnityRaw" and UTF-8 JSON {asset name: object}.
	/// All go in one common pack; the Android list is empty.
	/// </summary>
	public class Packs
	{
		/// <summary>The key the client gets as decryption_key from master/management.</summary>
		public const string LIST_KEY = "StandInPackList0";
		public const string PACK_NAME = "pack9000";
		/// <summary>The art bundles the code loads prefabs from (ResourceManager.Load*): shop, battle camera, stage maps, character models, world and area maps, the guerrilla area.</summary>
		private static readonly string[] ART = { "Asset_SH0001", "Asset_CB0001", "Asset_CB0002", "Asset_ET0001", "Asset_SCm001", "Asset_SCm002", "Asset_SCm003", "Asset_MS0st01", "Asset_MS0st02", "Asset_MS0st03", "Asset_MCmc001", "Asset_MCmc002", "Asset_MCmc003",
			"Asset_MCmc004", "Asset_MCmc005", "Asset_MCmc006", "Asset_MCmc007", "Asset_MCmc008", "Asset_MCmc009",
			"Asset_WM0001", "Asset_AR0001", "Asset_AR0002", "Asset_GU0001" };
		private readonly Dictionary<string, byte[]> m_aFile = new Dictionary<string, byte[]>();

		public Packs(string additions)
		{
			List<(string name, byte[] data)> elements = new List<(string, byte[])>();
			string text = Path.Combine(additions, "Text");
			if(Directory.Exists(text))
			{
				foreach(string file in Directory.GetFiles(text, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
				{
					elements.Add((Path.GetFileName(file), File.ReadAllBytes(file)));
				}
			}
			if(Directory.Exists(additions))
			{
				foreach(string dir in Directory.GetDirectories(additions).OrderBy(f => f, StringComparer.Ordinal))
				{
					if(Path.GetFileName(dir) == "Text") continue;
					JsonObject bundle = new JsonObject();
					foreach(string file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
					{
						bundle[Path.GetFileNameWithoutExtension(file)] = JsonNode.Parse(File.ReadAllText(file));
					}
					elements.Add((Path.GetFileName(dir) + ".unity3d", Encoding.UTF8.GetBytes("UnityRaw" + bundle.ToJsonString())));
				}
			}
			// Art bundles hold nothing the code reads: each is served empty, so its prefabs come as placeholders.
			foreach(string art in ART) elements.Add((art + ".unity3d", Encoding.UTF8.GetBytes("UnityRaw{}")));
			StringBuilder list = new StringBuilder("group,fe_md5,decode_key,filename_md5,date,time,filename\n");
			MemoryStream fea = new MemoryStream();
			BinaryWriter w = new BinaryWriter(fea);
			w.Write(Encoding.ASCII.GetBytes("fa01"));
			w.Write(elements.Count);
			foreach(var (name, data) in elements)
			{
				string id = Hex(MD5.HashData(Encoding.UTF8.GetBytes(name)));
				string key = id.Substring(0, 16);
				byte[] fe = Encode(data, key, MD5.HashData(Encoding.UTF8.GetBytes(id)));
				byte[] feName = Encoding.UTF8.GetBytes(id + ".fe");
				w.Write(feName.Length);
				w.Write(feName);
				w.Write(fe.Length);
				w.Write(fe);
				list.Append(PACK_NAME + "," + Hex(MD5.HashData(fe)) + "," + key + "," + id + ",2015-01-01,00:00:00," + name + "\n");
			}
			w.Flush();
			m_aFile["Common/" + PACK_NAME + ".fea"] = fea.ToArray();
			m_aFile["Common/common_list.fe"] = Encode(Encoding.UTF8.GetBytes(list.ToString()), LIST_KEY, new byte[16]);
			m_aFile["Android/android_list.fe"] = Encode(Encoding.UTF8.GetBytes("group,fe_md5,decode_key,filename_md5,date,time,filename\n"), LIST_KEY, new byte[16]);
		}

		/// <summary>The file at a path under the resource root, or null.</summary>
		public byte[] Get(string path)
		{
			m_aFile.TryGetValue(path, out byte[] data);
			return data;
		}

		/// <summary>
		/// A .fe element: "fe00", total size at 8, gzip flag at 12, pad size at 14, MD5 of the plain data
		/// at 16, AES IV at 32, then the gzipped data AES-128-CBC encrypted with zero padding.
		/// </summary>
		public static byte[] Encode(byte[] data, string key, byte[] iv)
		{
			MemoryStream gz = new MemoryStream();
			using(GZipStream zip = new GZipStream(gz, CompressionLevel.Optimal, true)) { zip.Write(data, 0, data.Length); }
			byte[] packed = gz.ToArray();
			int pad = (16 - packed.Length % 16) % 16;
			Array.Resize(ref packed, packed.Length + pad);
			byte[] body;
			using(Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(key);
				body = aes.EncryptCbc(packed, iv, PaddingMode.None);
			}
			byte[] fe = new byte[48 + body.Length];
			Encoding.ASCII.GetBytes("fe00").CopyTo(fe, 0);
			BitConverter.GetBytes(fe.Length).CopyTo(fe, 8);
			BitConverter.GetBytes((short)1).CopyTo(fe, 12);
			BitConverter.GetBytes((short)pad).CopyTo(fe, 14);
			MD5.HashData(data).CopyTo(fe, 16);
			iv.CopyTo(fe, 32);
			body.CopyTo(fe, 48);
			return fe;
		}

		public static string Hex(byte[] data)
		{
			return Convert.ToHexString(data).ToLowerInvariant();
		}
	}
}
