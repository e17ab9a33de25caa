using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using Aspose.Cells;
using Office.Vba;
using ns63;
using Xunit;

namespace Cells.Tests
{
	public class VbaPivotTests
	{
		[Fact]
		public void XlsWithVbaModuleHoldsTheProjectStorage()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			string code = "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n";
			workbook.AddVbaModule("Module1", code);
			CompoundStorage root = Save(workbook);
			CompoundStorage project = root.method_1("_VBA_PROJECT_CUR");
			Assert.NotNull(project);
			CompoundStorage vba = project.method_1("VBA");
			Assert.NotNull(vba.method_0("_VBA_PROJECT"));
			string projectText = Encoding.ASCII.GetString(project.method_0("PROJECT").ToArray());
			Assert.Contains("Module=Module1\r\n", projectText);
			Assert.Contains("Name=\"VBAProject\"\r\n", projectText);
			Assert.Contains("[Workspace]\r\nModule1=0, 0, 0, 0, C\r\n", projectText);
			byte[] source = Decompress(vba.method_0("Module1").ToArray());
			Assert.Equal("Attribute VB_Name = \"Module1\"\r\n" + code, Encoding.GetEncoding(1252).GetString(source));
			byte[] dir = Decompress(vba.method_0("dir").ToArray());
			// PROJECTSYSKIND first: id 1, size 4, Win32.
			Assert.Equal(new byte[] { 1, 0, 4, 0, 0, 0, 1, 0, 0, 0 }, Sub(dir, 0, 10));
			// PROJECTMODULES gives one module, then the module's NAME record.
			int modules = IndexOf(dir, new byte[] { 15, 0, 2, 0, 0, 0, 1, 0 });
			Assert.True(modules > 0);
			Assert.Equal(new byte[] { 0x19, 0, 7, 0, 0, 0 }, Sub(dir, modules + 16, 6));
			// The list ends with the terminator record.
			Assert.Equal(new byte[] { 0x10, 0, 0, 0, 0, 0 }, Sub(dir, dir.Length - 6, 6));
			Assert.True(IndexOf(root.method_0("Workbook").ToArray(), new byte[] { 211, 0, 0, 0 }) > 0);
		}

		[Fact]
		public void LibreOfficeReadsTheVbaModule()
		{
			string folder = Path.Combine(Path.GetTempPath(), "vba-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Workbook workbook = new Workbook();
				workbook.AddVbaModule("Module1", "Sub Hello()\r\n    MsgBox \"Hello\"\r\nEnd Sub\r\n");
				string path = Path.Combine(folder, "vba.xls");
				workbook.Save(path, SaveFormat.Excel97To2003);
				ProcessStartInfo start = new ProcessStartInfo("libreoffice", "-env:UserInstallation=file://" + folder + "/profile --headless --convert-to ods --outdir " + folder + " " + path);
				start.UseShellExecute = false;
				start.RedirectStandardOutput = true;
				start.RedirectStandardError = true;
				using (Process process = Process.Start(start))
				{
					process.StandardOutput.ReadToEnd();
					process.StandardError.ReadToEnd();
					Assert.True(process.WaitForExit(180000));
				}
				using (ZipArchive archive = ZipFile.OpenRead(Path.Combine(folder, "vba.ods")))
				{
					ZipArchiveEntry entry = archive.GetEntry("Basic/VBAProject/Module1.xml");
					Assert.NotNull(entry);
					using (StreamReader reader = new StreamReader(entry.Open()))
					{
						Assert.Contains("Sub Hello()\n    MsgBox &quot;Hello&quot;\nEnd Sub", reader.ReadToEnd().Replace("\r\n", "\n"));
					}
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void XlsWithoutVbaHoldsNoProject()
		{
			Workbook workbook = new Workbook();
			workbook.Worksheets[0].Cells["A1"].PutValue(1);
			CompoundStorage root = Save(workbook);
			Assert.Null(root.method_1("_VBA_PROJECT_CUR"));
			Assert.Equal(-1, IndexOf(root.method_0("Workbook").ToArray(), new byte[] { 211, 0, 0, 0 }));
		}

		[Fact]
		public void CompressionWithoutRepeatsKeepsLiterals()
		{
			byte[] data = Encoding.ASCII.GetBytes("abcdefghijklmnopqrstuv.");
			byte[] compressed = Compress(data, 0);
			// Signature, then a compressed chunk of 28 bytes (size field 25), three flag bytes of 0.
			Assert.Equal(new byte[] { 1, 0x19, 0xb0, 0, 0x61, 0x62 }, Sub(compressed, 0, 6));
			Assert.Equal(1 + 2 + 3 + data.Length, compressed.Length);
			Assert.Equal(data, Decompress(compressed));
		}

		[Fact]
		public void CompressionCopiesRepeats()
		{
			byte[] data = Encoding.ASCII.GetBytes("#aaabcdefaaaaghijaaaaaklaaamnopqaaaaaaaaaaaarstuvwxyzaaa");
			byte[] compressed = Compress(data, 0);
			Assert.True(compressed.Length < data.Length);
			// The first 8 bytes stand as literals; the second flag byte marks "aaaa" after "f" and
			// "aaaaa" after "ghij" as copies.
			Assert.Equal(0x82, compressed[12]);
			Assert.Equal(data, Decompress(compressed));
		}

		[Fact]
		public void CompressionStartsAtThePositionGiven()
		{
			byte[] data = Encoding.ASCII.GetBytes("skip:abc");
			Assert.Equal(Encoding.ASCII.GetBytes("abc"), Decompress(Compress(data, 5)));
		}

		[Fact]
		public void CompressionSplitsChunksAndStoresIncompressibleOnesRaw()
		{
			byte[] data = new byte[4096 + 100];
			Random random = new Random(1);
			random.NextBytes(data);
			for (int i = 4096; i < data.Length; i++)
			{
				data[i] = (byte)'x';
			}
			byte[] compressed = Compress(data, 0);
			// The first chunk is raw: header 0x3FFF and 4096 bytes as they are.
			Assert.Equal(new byte[] { 0xff, 0x3f }, Sub(compressed, 1, 2));
			Assert.Equal(Sub(data, 0, 4096), Sub(compressed, 3, 4096));
			// The second is compressed: 'x', then one copy token for the other 99.
			Assert.Equal(0xb0, compressed[4100] & 0xf0);
			Assert.Equal(data, Decompress(compressed));
		}

		private static CompoundStorage Save(Workbook workbook)
		{
			MemoryStream output = new MemoryStream();
			workbook.Save(output, SaveFormat.Excel97To2003);
			output.Position = 0L;
			return new CompoundFileReader(output).method_9();
		}

		private static byte[] Compress(byte[] data, int start)
		{
			return ((MemoryStream)VbaCompressor.smethod_1(new MemoryStream(data), start)).ToArray();
		}

		/// <summary>
		/// Reads the compressed container back: each chunk's header gives its size and whether it
		/// is compressed; copy tokens split offset and length by the bytes already in the chunk.
		/// </summary>
		private static byte[] Decompress(byte[] data)
		{
			Assert.Equal(1, data[0]);
			MemoryStream output = new MemoryStream();
			int position = 1;
			while (position < data.Length)
			{
				int header = BitConverter.ToUInt16(data, position);
				Assert.Equal(3, (header >> 12) & 7);
				int end = position + (header & 0xfff) + 3;
				position += 2;
				long chunkStart = output.Length;
				if ((header & 0x8000) == 0)
				{
					output.Write(data, position, 4096);
					position += 4096;
					continue;
				}
				while (position < end)
				{
					int flags = data[position++];
					for (int i = 0; i < 8 && position < end; i++)
					{
						if ((flags & (1 << i)) == 0)
						{
							output.WriteByte(data[position++]);
							continue;
						}
						int token = BitConverter.ToUInt16(data, position);
						position += 2;
						int difference = (int)(output.Length - chunkStart);
						int bitCount = 4;
						while ((1 << bitCount) < difference)
						{
							bitCount++;
						}
						int length = (token & (0xffff >> bitCount)) + 3;
						int offset = (token >> (16 - bitCount)) + 1;
						for (int j = 0; j < length; j++)
						{
							output.WriteByte(output.GetBuffer()[output.Length - offset]);
						}
					}
				}
			}
			return output.ToArray();
		}

		private static byte[] Sub(byte[] data, int start, int length)
		{
			byte[] part = new byte[length];
			Array.Copy(data, start, part, 0, length);
			return part;
		}

		private static int IndexOf(byte[] data, byte[] pattern)
		{
			for (int i = 0; i + pattern.Length <= data.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
				{
					j++;
				}
				if (j == pattern.Length)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
