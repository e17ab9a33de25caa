/*
 * Builds a fallback font description with fixed Arial metrics. Its horizontal metrics, device
 * metrics and glyph map come from data files inside an embedded zip resource. GetInstance creates
 * the object on first request, taking a lock around construction. The constructor sets the fixed
 * values, opens the archive into a shared static unless it is already open, and then runs the
 * loaders. Each loader reads big-endian records from one archive entry and closes that entry's
 * stream when done.
 */
using System;
using System.Configuration.Assemblies;
using System.Threading;
using App.Helpers;
using App.Records;
using App.Nodes;
using Markup;
using Hashing;

namespace FontData
{
	internal class SimFontLoader : FallbackFontInfo
	{
		/// <summary>
		/// Shared by all instances; the first constructor run opens it and later runs reuse it.
		/// </summary>
		internal static ZipPackage Archive = null;

		private static readonly object SyncRoot = new object();

		private static FallbackFontInfo instance = null;

		private SimFontLoader()
		{
			// The numeric values below are font units relative to the UnitsPerEm of 2048.
			FamilyName = "Arial";
			FullName = "Arial";
			DisplayName = "Arial";
			PostScriptName = "ArialMT";
			StyleName = "";
			UnitsPerEm = 2048;
			Ascent = 1854;
			Descent = 434;
			LineSpacing = 2355;
			StrikeoutSize = 102;
			StrikeoutPosition = 530;
			SubscriptSize = 1331;
			SubscriptOffset = 977;
			SuperscriptSize = 1331;
			SuperscriptOffset = 283;
			BoundsLeft = -1361;
			BoundsBottom = -6655;
			BoundsRight = 4096;
			BoundsTop = 2060;
			CapHeight = 1467;
			ItalicAngle = 0f;
			MaxAdvanceWidth = 4096;
			DefaultAdvanceWidth = 2075;
			if (Archive == null)
			{
				Archive = ZipPackage.Read(ResourceLoader.GetResourceStream("Aspose.Cells.SimFont.zip"));
			}
			LoadHorizontalMetrics();
			LoadDeviceMetrics();
			// Must run before LoadGlyphHashtable, which adds its entries to this table.
			SetEncodingTable(new EncodingTable());
			LoadGlyphHashtable();
			SetTableData(new FontTableData());
		}

		internal void LoadGlyphHashtable()
		{
			IconArchiveEntry entry = Archive.GetEntry("TTGlyphHashtable.dat");
			BigEndianReader reader = new BigEndianReader(Archive.OpenEntry(entry));
			// Each record is four big-endian 32-bit integers (16 bytes), so the count comes from
			// the stream length and a trailing partial record is ignored.
			int count = (int)(reader.GetStream().Length / 16);
			for (int i = 0; i < count; i++)
			{
				int character = reader.ReadBigEndianInt32();
				int kind = reader.ReadBigEndianInt32();
				int offset = reader.ReadBigEndianInt32();
				int length = reader.ReadBigEndianInt32();
				GlyphEntry glyph = new GlyphEntry((char)character, kind, offset, length);
				// Kind 0 entries are also registered as defaults, so they go into the table twice.
				if (glyph.Kind() == 0)
				{
					GetEncodingTable().AddDefault(glyph);
				}
				GetEncodingTable().Add(glyph);
			}
			reader.GetStream().Close();
		}

		internal void LoadDeviceMetrics()
		{
			IconArchiveEntry entry = Archive.GetEntry("HorizontalDeviceMetrics.dat");
			BigEndianReader reader = new BigEndianReader(Archive.OpenEntry(entry));
			// Read before the header, this gives how many width bytes follow in every record.
			int widthCount = reader.ReadBigEndianInt32();
			deviceMetrics = new DeviceMetrics();
			deviceMetrics.Version = reader.ReadBigEndianUInt16();
			deviceMetrics.RecordCount = reader.ReadBigEndianInt16();
			deviceMetrics.RecordSize = reader.ReadBigEndianInt32();
			deviceMetrics.Records = new DeviceMetricEntry[(int)deviceMetrics.RecordCount];
			// Each record is a pixel-size byte, a max-width byte, and then widthCount width bytes.
			for (int i = 0; i < deviceMetrics.RecordCount; i++)
			{
				deviceMetrics.Records[i] = default(DeviceMetricEntry);
				deviceMetrics.Records[i].PixelSize = reader.ReadByte();
				deviceMetrics.Records[i].MaxWidth = reader.ReadByte();
				deviceMetrics.Records[i].Widths = reader.ReadByteArray(widthCount);
			}
			reader.GetStream().Close();
		}

		internal void LoadHorizontalMetrics()
		{
			IconArchiveEntry entry = Archive.GetEntry("HorizontalMetrics.dat");
			BigEndianReader reader = new BigEndianReader(Archive.OpenEntry(entry));
			horizontalMetrics = new HorizontalMetricsTable();
			int metricCount = reader.ReadBigEndianInt32();
			int glyphCount = reader.ReadBigEndianInt32();
			// Same layout as the reading constructor of HorizontalMetricsTable: metricCount pairs,
			// then glyphCount minus metricCount bearings.
			HorizontalMetric[] metrics = new HorizontalMetric[metricCount];
			for (int i = 0; i < metrics.Length; i++)
			{
				metrics[i].AdvanceWidth = reader.ReadBigEndianUInt16();
				metrics[i].LeftSideBearing = reader.ReadBigEndianInt16();
			}
			int extraCount = glyphCount - metricCount;
			short[] bearings = new short[extraCount];
			for (int j = 0; j < bearings.Length; j++)
			{
				bearings[j] = reader.ReadBigEndianInt16();
			}
			horizontalMetrics.Metrics = metrics;
			horizontalMetrics.LeftSideBearings = bearings;
			reader.GetStream().Close();
		}

		internal static FallbackFontInfo GetInstance()
		{
			// Later calls skip the lock and return the stored instance.
			if (instance == null)
			{
				object obj = SyncRoot;
				Monitor.Enter(obj);
				try
				{
					instance = new SimFontLoader();
				}
				finally
				{
					Monitor.Exit(obj);
				}
			}
			return instance;
		}
	}
}
