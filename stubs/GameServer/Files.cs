// Part of the game-server stand-in: images, asset bundles and asset packages, all blank placeholders made in code.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		static readonly byte[] BlankPng = Png(16, 16);
		static readonly byte[] BlankBundle = new byte[16];
		static readonly byte[] AssetPackage = Gzip(Encoding.UTF8.GetBytes("placeholder asset\n"));

		/// <summary>GET of an image (any picture extension) → a blank 16x16 PNG; an asset bundle → blank bytes; a .gz asset package → a small gzip.</summary>
		bool ServeFile(HttpListenerContext ctx, string path)
		{
			string ext = Path.GetExtension(path).ToLowerInvariant();
			if (ext == ".png" || ext == ".jpg" || ext == ".jpeg" || ext == ".gif" || ext == ".bmp") {
				Write(ctx, "image/png", BlankPng);
			} else if (ext == ".unity3d" || ext == ".assetbundle") {
				Write(ctx, "application/octet-stream", BlankBundle);
			} else if (ext == ".gz") {
				WritePaced(ctx, "application/gzip", AssetPackage);
			} else {
				return false;
			}
			Console.WriteLine("[server] GET /" + path);
			return true;
		}

		/// <summary>An asset package goes out in four parts a quarter second apart, as over a slow mobile link.</summary>
		static void WritePaced(HttpListenerContext ctx, string contentType, byte[] bytes)
		{
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = bytes.Length;
			int part = (bytes.Length + 3) / 4;
			for (int at = 0; at < bytes.Length; at += part) {
				if (at > 0) {
					Thread.Sleep(250);
				}
				ctx.Response.OutputStream.Write(bytes, at, Math.Min(part, bytes.Length - at));
				ctx.Response.OutputStream.Flush();
			}
		}

		static byte[] Gzip(byte[] data)
		{
			var ms = new MemoryStream();
			using (var gz = new GZipStream(ms, CompressionLevel.Optimal)) {
				gz.Write(data, 0, data.Length);
			}
			return ms.ToArray();
		}

		/// <summary>A fully transparent RGBA PNG of the given size.</summary>
		static byte[] Png(int width, int height)
		{
			var raw = new byte[height * (1 + width * 4)]; // each row: filter byte 0, then zero pixels
			var idat = new MemoryStream();
			using (var z = new ZLibStream(idat, CompressionLevel.Optimal)) {
				z.Write(raw, 0, raw.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, width);
			BigEndian(ihdr, 4, height);
			ihdr[8] = 8; // bit depth
			ihdr[9] = 6; // RGBA
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", idat.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			var head = new byte[8];
			BigEndian(head, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			png.Write(head, 0, 8);
			png.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) {
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			var tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			png.Write(tail, 0, 4);
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}
