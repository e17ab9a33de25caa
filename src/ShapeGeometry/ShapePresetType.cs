namespace ShapeGeometry
{
	/// <summary>
	/// The preset a legacy drawing path definition draws. Members named by a number carry that
	/// number.
	/// </summary>
	internal enum ShapePresetType
	{
		Custom = 0,
		const_43 = 43,
		const_44 = 44,
		const_46 = 46,
		const_97 = 97,
		const_107 = 107,
		const_108 = 108,
		const_109 = 109,
		const_110 = 110,
		const_111 = 111,
		const_112 = 112,
		const_113 = 113,
		const_114 = 114,
		const_115 = 115,
		const_116 = 116,
		const_117 = 117,
		const_118 = 118,
		const_138 = 138,
		const_140 = 140,
		const_141 = 141,
		const_142 = 142,
		const_144 = 144,
		const_145 = 145,
		Preset107 = 107,
		Preset115 = 115,
		Preset116 = 116,
		Preset117 = 117,
		Preset120 = 120,
		Preset121 = 121,
		Preset122 = 122,
		LeftBracket = 85,
		Moon = 184
	}
}
