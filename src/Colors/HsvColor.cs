/*
 * Holds a hue, saturation and brightness triple. The constructor and every setter clamp each
 * component into range, so stored values stay valid.
 */
namespace Colors;


internal class HsvColor
{
	private double hue;

	private double saturation;

	private double brightness;

	internal HsvColor()
	{
		this.hue = 0.0;
		this.saturation = 0.0;
		this.brightness = 0.0;
	}

	/// <summary>
	/// The value argument becomes the brightness component.
	/// </summary>
	internal HsvColor(double hue, double saturation, double value)
	{
		// Hue is limited to 0–360, e.g. 400 becomes 360 and -5 becomes 0. Saturation and
		// brightness are limited to 0–1.
		this.hue = ((hue > 360.0) ? 360.0 : ((hue < 0.0) ? 0.0 : hue));
		this.saturation = ((saturation > 1.0) ? 1.0 : ((saturation < 0.0) ? 0.0 : saturation));
		this.brightness = ((value > 1.0) ? 1.0 : ((value < 0.0) ? 0.0 : value));
	}

	internal double Hue
	{
		get
		{
			return this.hue;
		}
		set
		{
			this.hue = ((value > 360.0) ? 360.0 : ((value < 0.0) ? 0.0 : value));
		}
	}

	internal double Saturation
	{
		get
		{
			return this.saturation;
		}
		set
		{
			this.saturation = ((value > 1.0) ? 1.0 : ((value < 0.0) ? 0.0 : value));
		}
	}

	internal double Value
	{
		get
		{
			return this.brightness;
		}
		set
		{
			this.brightness = ((value > 1.0) ? 1.0 : ((value < 0.0) ? 0.0 : value));
		}
	}

	public override int GetHashCode()
	{
		// XOR of the three component hashes, so the hash depends on all of them.
		return this.Hue.GetHashCode() ^ this.Saturation.GetHashCode() ^ this.Value.GetHashCode();
	}

	/// <summary>
	/// Shared instance with all three components at zero.
	/// </summary>
	internal static readonly HsvColor Default = new HsvColor();
}
