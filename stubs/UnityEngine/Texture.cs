// Stand-in for UnityEngine's Texture and Texture2D: a named size; no pixels.
namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// Takes the size from a PNG header; other data leaves Unity's 8x8 "no image" size.
		public bool LoadImage(byte[] data) {
			bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
			width = png ? (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19] : 8;
			height = png ? (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23] : 8;
			return png;
		}
	}
}
