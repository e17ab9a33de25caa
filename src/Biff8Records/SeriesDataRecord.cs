/*
 * Builds the 12-byte body of a series data record. Its 2-byte slots at offsets 4, 6 and 10 hold
 * value counts. Bytes 0, 2 and 8 start at 1 and may become 3, for example when the matching source
 * has kind const_6. Each setter writes only some of these slots, so any slot it skips keeps its
 * constructor value.
 */
using System;
using System.Text;
using Aspose.Cells.Charts;
using systemDrawing = System.Drawing;
using Aspose.Cells.Drawing;
using Aspose.Cells;
using Common;
using System.Collections;
namespace Biff8Records
{
	internal class SeriesDataRecord : RecordBase
	{
		internal SeriesDataRecord(FileFormatType fileFormatType)
		{
			this.method_2(4099); //type
			this.method_0(12);//Length
			byte_0 = new byte[12];
			byte_0[0] = 1;
			byte_0[2] = 1;
			byte_0[8] = 1;

		}

		internal void SetTrendlineType(Aspose.Cells.Charts.Trendline trendline)
		{
			Aspose.Cells.Charts.TrendlineType xType = trendline.Type;
			switch (xType)
			{
				// Only Linear writes anything: it puts 2 into offsets 4 and 6. Other trendline
				// types keep the constructor values.
				case Aspose.Cells.Charts.TrendlineType.Linear:
					this.byte_0[4] = 2;
					this.byte_0[6] = 2;
					break;
			}
		}

		internal void SetErrorBarReferences(Aspose.Cells.Charts.ErrorBar errorBar)
		{
			if (errorBar.Type != Aspose.Cells.Charts.ErrorBarType.Custom)
				return;
			ushort num = 0;
			IErrorValueSource errorValues = null;
			if (errorBar.DisplayType == Aspose.Cells.Charts.ErrorBarDisplayType.Plus)
				errorValues = errorBar.method_44();
			else
				errorValues = errorBar.method_46();
			if (errorValues == null)
				return;
			num = (ushort)errorValues.imethod_12();
			if (errorValues.imethod_14() == ReferenceKind.const_6)
				this.byte_0[2] = 3;
			Array.Copy(BitConverter.GetBytes(num), 0, this.byte_0, 6, 2);
			Array.Copy(BitConverter.GetBytes(num), 0, this.byte_0, 4, 2);

		}

		internal void SetSeriesReferences(Aspose.Cells.Charts.Series series,Aspose.Cells.Charts.ChartType chartType)
		{
			ushort num = 0;
			ushort num2 = 0;
			if (series.method_19() != null)
			{
				num2 = (ushort)series.method_19().imethod_12();
				if (series.method_19().imethod_14() == ReferenceKind.const_6)
					this.byte_0[2] = 3;
				Array.Copy(BitConverter.GetBytes(num2), 0, this.byte_0, 6, 2);
			}
			num = 0;
			if (series.method_21() != null)
			{
				num = (ushort)series.method_21().imethod_12();
				// The second count is clamped to the first when both are plain sources,
				// method_19's imethod_0 holds and smethod_11 rejects the chart type. For example,
				// counts 8 and 5 write 5 at offset 4.
				if (num > num2 && !ChartCollection.smethod_11(chartType) && series.method_21().imethod_14() != ReferenceKind.const_6 && series.method_21().imethod_14() != ReferenceKind.const_1 && series.method_19() != null && series.method_19().imethod_0())
					num = num2;
				if (series.method_21().imethod_14() == ReferenceKind.const_6)
					this.byte_0[0] = 3;
				else if (series.method_21().imethod_14() != ReferenceKind.const_1 && series.method_21().imethod_1() != null)
				{
					ArrayList arrayList = series.method_21().imethod_1();
					// Any string among the values also sets byte 0 to 3.
					for (int i = 0; i < arrayList.Count; i++)
						if (arrayList[i] is string)
						{
							this.byte_0[0] = 3;
							break;
						}
				}
			}
			// A missing or zero second count falls back to num2, so offset 4 stays nonzero
			// whenever method_19 gives a nonzero count.
			if (num == 0)
				num = num2;
			Array.Copy(BitConverter.GetBytes(num), 0, this.byte_0, 4, 2);
			// Offset 10 and byte 8 are filled only for chart types that smethod_16 accepts, with
			// the same fallback to num2.
			if (ChartCollection.smethod_16(chartType))
			{
				num = 0;
				if (series.method_23() != null)
				{
					num = (ushort)series.method_23().imethod_12();
					if (series.method_23().imethod_14() == ReferenceKind.const_6)
						this.byte_0[8] = 3;
				}
				if (num == 0)
					num = num2;
				Array.Copy(BitConverter.GetBytes(num), 0, this.byte_0, 10, 2);
			}
		}
	}
}
