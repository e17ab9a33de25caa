using System;
using System.IO;

namespace Example
{
	/// <summary>
	/// The library's start: runs each job that has joined on input it makes, prints what came back
	/// and writes output files to the folder given on the command line.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string outputFolder = args.Length > 0 ? args[0] : "out";
			Directory.CreateDirectory(outputFolder);
			Console.WriteLine("Output folder: " + Path.GetFullPath(outputFolder));
			CoreJob.Run(outputFolder);
			RecordsJob.Run(outputFolder);
			LightCellsJob.Run(outputFolder);
			FormulaJob.Run(outputFolder);
			PropertiesJob.Run(outputFolder);
			NumberFormatJob.Run(outputFolder);
			FileFormatJob.Run(outputFolder);
			ShapeJob.Run(outputFolder);
			ChartJob.Run(outputFolder);
			XlsxJob.Run(outputFolder);
			ConditionalFormattingJob.Run(outputFolder);
			ReplaceJob.Run(outputFolder);
			PageJob.Run(outputFolder);
			VbaJob.Run(outputFolder);
			CommentJob.Run(outputFolder);
			EvaluatorJob.Run(outputFolder);
			OleSparklineJob.Run(outputFolder);
			XlsbJob.Run(outputFolder);
			SaveStyleJob.Run(outputFolder);
			return 0;
		}
	}
}
