using System;
using System.Globalization;
using System.IO;
using Aspose.Cells.Drawing;
using App.Records;
using Hashing;

namespace GradientSerialization
{
	/// <summary>
	/// The built-in fill data: the stops of each preset gradient and the texture images.
	/// </summary>
	internal class MsoFillFormatHelper
	{
		/// <summary>
		/// Stops of each preset gradient as "place colour" pairs, the place from 0 to 1, in the
		/// order of GradientPresetType.
		/// </summary>
		private static readonly string[] PresetStops = new string[]
		{
			"0 825600;0.21 FFA800;0.43 825600;0.64 FFA800;0.84 825600;1 FFA800",
			"0 CCCCFF;0.25 99CCFF;0.5 9966FF;0.75 99CCFF;1 CCCCFF",
			"0 FFFFFF;0.13 1F1F1F;0.21 FFFFFF;0.63 636363;0.67 CFCFCF;1 FFFFFF",
			"0 CBCBCB;0.2 5F5F5F;0.33 5F5F5F;1 FFFFFF",
			"0 5E9EFF;0.4 85C2FF;0.7 C4D6EB;1 FFEBFA",
			"0 9E2315;0.21 FF8A4A;0.7 FFD9B4;1 FFE7CE",
			"0 000082;0.3 66008F;0.65 BA0066;0.9 FF0000;1 FF8200",
			"0 FFF200;0.45 FF7A00;0.7 FF0300;1 4D0808",
			"0 8488C4;0.53 D4DEFF;0.83 D4DEFF;1 96AB94",
			"0 E6DCAC;0.11 E6D78A;0.33 C7AC4C;0.39 E6D78A;0.73 C7AC4C;1 E6DCAC",
			"0 FBE4AE;0.2 BD922A;0.33 BD922A;0.64 FBE4AE;1 FBE4AE",
			"0 DCEBF5;0.08 83A7C3;0.13 768FB9;0.21 83A7C3;0.52 FFFFFF;0.56 9C6563;0.58 80302D;0.71 C0524E;0.83 EBDAD4;1 55261C",
			"0 000000;0.21 000040;0.5 400040;0.7 8F0040;0.9 F27300;1 FFBF00",
			"0 D6B19C;0.3 D49E6C;0.7 A65528;1 663012",
			"0 DDEBCF;0.5 9CB86E;1 156B13",
			"0 000000;0.5 0A128C;1 181CC7",
			"0 03D4A8;0.25 21D6E0;0.75 0087E6;1 005CBF",
			"0 FFEFD1;0.65 F0EBD5;1 D1C39F",
			"0 3399FF;0.16 00CCCC;0.47 9999FF;0.6 2E6792;0.71 3333CC;0.81 1170FF;1 006699",
			"0 A603AB;0.21 0819FB;0.35 1A8D48;0.52 FFFF00;0.73 EE3F17;0.88 E81766;1 A603AB",
			"0 FF3399;0.25 FF6633;0.5 FFFF00;0.75 01A78F;1 3366FF",
			"0 000082;0.13 0047FF;0.5 000082;0.87 0047FF;1 000082",
			"0 FFFFFF;0.11 E6E6E6;0.23 7D8496;0.36 E6E6E6;0.65 7D8496;1 FFFFFF",
			"0 FBEAC7;0.18 FEE7F2;0.36 FAC77D;0.61 FBA97D;0.82 FBD49C;1 FEE7F2"
		};

		private static ZipPackage textures;

		/// <summary>
		/// The stops of a preset gradient in the layout GradientStopSerializer reads: count at 0
		/// and 2, 8 at 4, then per stop R, G, B, a zero byte, the fraction of place/100 in 1/65536
		/// and its whole part.
		/// </summary>
		internal static byte[] GetPresetStops(GradientPresetType presetType)
		{
			string[] stops = PresetStops[(int)presetType].Split(';');
			byte[] data = new byte[6 + stops.Length * 8];
			Array.Copy(BitConverter.GetBytes((ushort)stops.Length), 0, data, 0, 2);
			Array.Copy(BitConverter.GetBytes((ushort)stops.Length), 0, data, 2, 2);
			data[4] = 8;
			for (int i = 0; i < stops.Length; i++)
			{
				string[] parts = stops[i].Split(' ');
				double place = double.Parse(parts[0], CultureInfo.InvariantCulture);
				int rgb = int.Parse(parts[1], NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				int index = 6 + i * 8;
				data[index] = (byte)(rgb >> 16);
				data[index + 1] = (byte)(rgb >> 8);
				data[index + 2] = (byte)rgb;
				int whole = (int)place;
				Array.Copy(BitConverter.GetBytes((ushort)((place - whole) * 65536.0)), 0, data, index + 4, 2);
				Array.Copy(BitConverter.GetBytes((ushort)whole), 0, data, index + 6, 2);
			}
			return data;
		}

		/// <summary>
		/// The image bytes of a texture, kept as one PNG per texture in an embedded archive.
		/// </summary>
		private static byte[] GetTexture(TextureType textureType)
		{
			if (textures == null)
			{
				textures = ZipPackage.Read(ResourceLoader.GetResourceStream("Textures.zip"));
			}
			MemoryStream bytes = new MemoryStream();
			textures.OpenEntry(textures.GetEntry(textureType.ToString() + ".png")).CopyTo(bytes);
			return bytes.ToArray();
		}

		internal static byte[] GetNewsprintTexture() => GetTexture(TextureType.Newsprint);

		internal static byte[] GetRecycledPaperTexture() => GetTexture(TextureType.RecycledPaper);

		internal static byte[] GetParchmentTexture() => GetTexture(TextureType.Parchment);

		internal static byte[] GetStationeryTexture() => GetTexture(TextureType.Stationery);

		internal static byte[] GetGreenMarbleTexture() => GetTexture(TextureType.GreenMarble);

		internal static byte[] GetWhiteMarbleTexture() => GetTexture(TextureType.WhiteMarble);

		internal static byte[] GetBrownMarbleTexture() => GetTexture(TextureType.BrownMarble);

		internal static byte[] GetGraniteTexture() => GetTexture(TextureType.Granite);

		internal static byte[] GetBlueTissuePaperTexture() => GetTexture(TextureType.BlueTissuePaper);

		internal static byte[] GetPinkTissuePaperTexture() => GetTexture(TextureType.PinkTissuePaper);

		internal static byte[] GetPurpleMeshTexture() => GetTexture(TextureType.PurpleMesh);

		internal static byte[] GetBouquetTexture() => GetTexture(TextureType.Bouquet);

		internal static byte[] GetPapyrusTexture() => GetTexture(TextureType.Papyrus);

		internal static byte[] GetCanvasTexture() => GetTexture(TextureType.Canvas);

		internal static byte[] GetDenimTexture() => GetTexture(TextureType.Denim);

		internal static byte[] GetWovenMatTexture() => GetTexture(TextureType.WovenMat);

		internal static byte[] GetWaterDropletsTexture() => GetTexture(TextureType.WaterDroplets);

		internal static byte[] GetPaperBagTexture() => GetTexture(TextureType.PaperBag);

		internal static byte[] GetFishFossilTexture() => GetTexture(TextureType.FishFossil);

		internal static byte[] GetSandTexture() => GetTexture(TextureType.Sand);

		internal static byte[] GetCorkTexture() => GetTexture(TextureType.Cork);

		internal static byte[] GetWalnutTexture() => GetTexture(TextureType.Walnut);

		internal static byte[] GetOakTexture() => GetTexture(TextureType.Oak);

		internal static byte[] GetMediumWoodTexture() => GetTexture(TextureType.MediumWood);
	}
}
