namespace App.Shapes
{
	/// <summary>
	/// How a picture fills a shape.
	/// </summary>
	internal enum PictureFillKind
	{
		Stretch = 0,
		const_0 = Stretch,
		Stack = 1,
		const_1 = Stack,
		StackAndScale = 2,
		const_2 = StackAndScale
	}
}
