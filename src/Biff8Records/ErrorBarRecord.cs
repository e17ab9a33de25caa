/*
 * Builds the 14-byte body of an error bar record from a chart ErrorBar. The body holds a direction
 * code, a value-type code, flag bytes, the amount and, for custom bars, a value count. Bytes that
 * SetErrorBarData skips keep their constructor value of zero.
 */
using System;
using System.Text;
using Aspose.Cells.Charts;
using systemDrawing = System.Drawing;
using Aspose.Cells.Drawing;
using Aspose.Cells;
using Common;
namespace Biff8Records
{
	internal class ErrorBarRecord:RecordBase
	{
		public ErrorBarRecord()
		{
			this.method_2(4187); // type
			this.method_0(14); //Length
			this.byte_0 = new byte[14];
		}
		internal void SetErrorBarData(Aspose.Cells.Charts.ErrorBar errorBar)
		{

			// Byte 0 takes one of four codes: 3 or 4 when method_42 holds and 1 or 2 otherwise,
			// with the lower code for Plus display.
			if (errorBar.method_42())
				if (errorBar.DisplayType == Aspose.Cells.Charts.ErrorBarDisplayType.Plus)
					byte_0[0] = 3;
				else
					byte_0[0] = 4;
			else
				if (errorBar.DisplayType == Aspose.Cells.Charts.ErrorBarDisplayType.Plus)
					byte_0[0] = 1;
				else
					byte_0[0] = 2;

			Aspose.Cells.Charts.ErrorBarType xType = errorBar.Type;
			// Error bar types not listed here leave byte 1 at zero.
			switch (xType)
			{
				case Aspose.Cells.Charts.ErrorBarType.Custom:
					this.byte_0[1] = 4;
					break;
				case Aspose.Cells.Charts.ErrorBarType.FixedValue:
					this.byte_0[1] = 2;
					break;
				case Aspose.Cells.Charts.ErrorBarType.Percent:
					this.byte_0[1] = 1;
					break;
				case Aspose.Cells.Charts.ErrorBarType.StDev:
					this.byte_0[1] = 3;
					break;
				case Aspose.Cells.Charts.ErrorBarType.StError:
					this.byte_0[1] = 5;
					break;
			}
			if (errorBar.ShowMarkerTTop)
				byte_0[2] = 1;
			byte_0[3] = 1;
			// Bytes 4 to 11 hold the 8 bytes that BitConverter produces for Amount.
			Array.Copy(BitConverter.GetBytes(errorBar.Amount), 0, byte_0, 4, 8);

			if (errorBar.Type == Aspose.Cells.Charts.ErrorBarType.Custom)
			{
				ushort num=0;
				IErrorValueSource errorValues = null;
				if (errorBar.DisplayType == Aspose.Cells.Charts.ErrorBarDisplayType.Plus)
					errorValues = errorBar.method_44();
				else
					errorValues = errorBar.method_46();

				// With no value source the method returns early, so bytes 12 and 13 stay zero.
				if (errorValues == null)
					return;
				num = (ushort)errorValues.imethod_12();
				Array.Copy(BitConverter.GetBytes(num),0, byte_0, 12, 2);
			}
			else
				byte_0[12] = 1;

		}
	}
}
