using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// TTEST: the probability of Student's t-test between two samples.
	/// </summary>
	internal class HypothesisTests
	{
		/// <summary>
		/// type 1 pairs the samples (equal counts), 2 assumes equal variances, 3 unequal variances
		/// (Welch); tails 1 or 2.
		/// </summary>
		internal static object TTest(double[] first, double[] second, int tails, int type)
		{
			double t;
			double freedom;
			if (type == 1)
			{
				if (first.Length != second.Length)
				{
					return ErrorType.NA;
				}
				int n = first.Length;
				if (n < 2)
				{
					return ErrorType.Div;
				}
				double[] differences = new double[n];
				for (int i = 0; i < n; i++)
				{
					differences[i] = first[i] - second[i];
				}
				double mean = StatisticsFunctions.Mean(differences);
				double variance = StatisticsFunctions.SquaredDeviations(differences) / (n - 1);
				if (variance == 0.0)
				{
					return ErrorType.Div;
				}
				t = mean / Math.Sqrt(variance / n);
				freedom = n - 1;
			}
			else
			{
				int n1 = first.Length;
				int n2 = second.Length;
				if (n1 < 2 || n2 < 2)
				{
					return ErrorType.Div;
				}
				double mean1 = StatisticsFunctions.Mean(first);
				double mean2 = StatisticsFunctions.Mean(second);
				double variance1 = StatisticsFunctions.SquaredDeviations(first) / (n1 - 1);
				double variance2 = StatisticsFunctions.SquaredDeviations(second) / (n2 - 1);
				if (type == 2)
				{
					freedom = n1 + n2 - 2;
					double pooled = ((n1 - 1) * variance1 + (n2 - 1) * variance2) / freedom;
					double error = Math.Sqrt(pooled * (1.0 / n1 + 1.0 / n2));
					if (error == 0.0)
					{
						return ErrorType.Div;
					}
					t = (mean1 - mean2) / error;
				}
				else
				{
					double a = variance1 / n1;
					double b = variance2 / n2;
					if (a + b == 0.0)
					{
						return ErrorType.Div;
					}
					t = (mean1 - mean2) / Math.Sqrt(a + b);
					freedom = (a + b) * (a + b) / (a * a / (n1 - 1) + b * b / (n2 - 1));
				}
			}
			return tails * AnnuityCalculator.StudentTail(Math.Abs(t), freedom);
		}
	}
}
