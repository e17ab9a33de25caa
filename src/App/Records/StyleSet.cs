/*
 * Groups the font, number, shading, format, border and protection state objects of one style; none
 * of them is created here.
 */
using Biff8Records;

namespace App.Records {
	internal class StyleSet {
		internal FontState fontState;

		internal NumberState numberState;

		internal BorderFormat shadingState;

		internal FormatInfo formatInfo;

		internal BorderState borderState;

		internal ProtectionState protectionState;
	}
}
