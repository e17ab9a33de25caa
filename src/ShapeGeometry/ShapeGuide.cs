using System;

namespace ShapeGeometry
{
	/// <summary>
	/// One formula record of a legacy drawing shape. The low 13 bits of the flags name the
	/// operation; 0x2000, 0x4000 and 0x8000 mark the first, second and third parameter as a
	/// reference (an adjust value 327-336, the result of guide n as 0x400 + n, or a geometry edge
	/// 320-323) instead of a plain number. Angles are in degrees times 65536.
	/// </summary>
	internal class ShapeGuide
	{
		private int flags;

		private int[] parameters;

		internal ShapeGuide(int flags, int param1, int param2, int param3)
		{
			this.flags = flags;
			this.parameters = new int[] { param1, param2, param3 };
		}

		/// <summary>
		/// Computes the formula, resolving marked parameters through the path definition.
		/// </summary>
		internal double Evaluate(ShapePathDefinition definition)
		{
			double a = this.GetParameter(definition, 0);
			double b = this.GetParameter(definition, 1);
			double c = this.GetParameter(definition, 2);
			switch (this.flags & 0x1FFF)
			{
			case 0x00:
				return a + b - c;
			case 0x01:
				// A zero divisor gives 0 rather than an infinite coordinate.
				return c == 0.0 ? 0.0 : a * b / c;
			case 0x02:
				return (a + b) / 2.0;
			case 0x03:
				return Math.Abs(a);
			case 0x04:
				return Math.Min(a, b);
			case 0x05:
				return Math.Max(a, b);
			case 0x06:
				return a > 0.0 ? b : c;
			case 0x07:
				return Math.Sqrt(a * a + b * b + c * c);
			case 0x08:
				return ToFixedAngle(Math.Atan2(b, a));
			case 0x09:
				return a * Math.Sin(FromFixedAngle(b));
			case 0x0A:
				return a * Math.Cos(FromFixedAngle(b));
			case 0x0B:
				return a * Math.Cos(Math.Atan2(c, b));
			case 0x0C:
				return a * Math.Sin(Math.Atan2(c, b));
			case 0x0D:
				return a < 0.0 ? 0.0 : Math.Sqrt(a);
			case 0x0E:
				return a + (b - c) * 65536.0;
			case 0x0F:
			{
				// c * sqrt(1 - (a/b)^2): the height at offset a of an ellipse with half-width b and
				// half-height c.
				if (b == 0.0)
				{
					return 0.0;
				}
				double ratio = a / b;
				double rest = 1.0 - ratio * ratio;
				return rest <= 0.0 ? 0.0 : c * Math.Sqrt(rest);
			}
			case 0x10:
				return a * Math.Tan(FromFixedAngle(b));
			case 0x81:
			{
				// The x of point (a, b) turned by angle c about the centre of the 21600 grid.
				double angle = FromFixedAngle(c);
				return Math.Cos(angle) * (a - 10800.0) + Math.Sin(angle) * (b - 10800.0) + 10800.0;
			}
			case 0x82:
			{
				// The y of the same turned point.
				double angle = FromFixedAngle(c);
				return -Math.Sin(angle) * (a - 10800.0) + Math.Cos(angle) * (b - 10800.0) + 10800.0;
			}
			default:
				return 0.0;
			}
		}

		private double GetParameter(ShapePathDefinition definition, int index)
		{
			int value = this.parameters[index];
			if ((this.flags & (0x2000 << index)) == 0)
			{
				return value;
			}
			return definition.ResolveReference(value);
		}

		private static double FromFixedAngle(double value)
		{
			return value / 65536.0 * Math.PI / 180.0;
		}

		private static double ToFixedAngle(double radians)
		{
			return radians * 180.0 / Math.PI * 65536.0;
		}
	}
}
