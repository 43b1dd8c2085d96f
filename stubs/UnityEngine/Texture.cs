// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat: blank images that know their size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; } = 4;
		public int height { get; protected set; } = 4;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Takes the size from a PNG or JPEG header; the pixels are not decoded.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				width = BigEndian(data, 16); height = BigEndian(data, 20);
				return true;
			}
			for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8; )
			{
				if (data[i] != 0xFF) break;
				byte m = data[i + 1];
				if (m >= 0xC0 && m <= 0xC3) { height = (data[i + 5] << 8) | data[i + 6]; width = (data[i + 7] << 8) | data[i + 8]; return true; }
				i += 2 + ((data[i + 2] << 8) | data[i + 3]);
			}
			width = height = 8;
			return true;
		}
		static int BigEndian(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
	}

	public enum TextureFormat { RGBA32 = 4 }
}
