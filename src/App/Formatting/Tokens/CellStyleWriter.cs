/*
 * Passes each style and its index from the light-cells writer base on to the applier held by the
 * style context it was given.
 */
namespace App.Formatting.Tokens
{
	using Aspose.Cells;
	using App.Records;

	internal class CellStyleWriter : LightCellsWriterBase
	{
		private StyleContext styleContext;

		public CellStyleWriter(StyleContext context, LightCellsDataProvider dataProvider)
		: base(context.cellsSource, dataProvider)
		{

			styleContext = context;
		}

		internal override void ApplyStyle(Style style, int styleIndex)
		{
			styleContext.styleApplier.Apply(style, styleIndex);
		}
	}
}
