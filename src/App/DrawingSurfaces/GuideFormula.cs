namespace App.DrawingSurfaces
{
	/// <summary>
	/// One shape guide: a name, an operator and up to three operands in the encoding
	/// GeometryPresetShape.GetValue reads.
	/// </summary>
	internal class GuideFormula
	{
		internal GuideFormula(string name, FormulaType formula, long firstOperand, long secondOperand, long thirdOperand, bool isConstant)
		{
			this.Name = name;
			this.Formula = formula;
			this.FirstOperand = firstOperand;
			this.SecondOperand = secondOperand;
			this.ThirdOperand = thirdOperand;
			this.IsConstant = isConstant;
		}

		internal string Name;

		internal FormulaType Formula;

		internal long FirstOperand;

		internal long SecondOperand;

		internal long ThirdOperand;

		internal bool IsConstant;
	}
}
