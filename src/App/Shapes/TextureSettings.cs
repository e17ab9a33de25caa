using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace App.Shapes
{
	/// <summary>
	/// A picture or texture fill of the render model: the image, and either its tiling (offset,
	/// scale, mirror) or how it is stretched over the shape.
	/// </summary>
	internal class TextureSettings
	{
		internal void SetImage(Image value)
		{
			this.image = value;
		}

		/// <summary>
		/// Whether the image is tiled rather than stretched.
		/// </summary>
		internal void SetTile(bool value)
		{
			this.tile = value;
		}

		/// <summary>
		/// Where a tiled image is aligned in the shape.
		/// </summary>
		internal void SetAlignment(RectAlignment value)
		{
			this.alignment = value;
		}

		/// <summary>
		/// How a stretched picture fills the shape (stretch, stack, stack and scale).
		/// </summary>
		internal void SetPictureFill(PictureFillKind value)
		{
			this.pictureFill = value;
		}

		/// <summary>
		/// The left, right, top and bottom edges of a stretched picture, as fractions of the shape.
		/// </summary>
		internal void SetStretchLeft(double value)
		{
			this.left = value;
		}

		internal void SetStretchRight(double value)
		{
			this.right = value;
		}

		internal void SetStretchTop(double value)
		{
			this.top = value;
		}

		internal void SetStretchBottom(double value)
		{
			this.bottom = value;
		}

		/// <summary>
		/// The scale of a stacked picture.
		/// </summary>
		internal void SetStackScale(double value)
		{
			this.scale = value;
		}

		internal double OffsetX;

		internal double OffsetY;

		internal double ScaleX = 1.0;

		internal double ScaleY = 1.0;

		internal MirrorKind MirrorType;

		/// <summary>
		/// A brush of the image over the path: tiled from the path's corner, or stretched to fill
		/// it. Brightness scales the colours; with no image the fill is white.
		/// </summary>
		internal Brush CreateBrush(GraphicsPath path, float brightness)
		{
			RectangleF bounds = path.GetBounds();
			if (this.image == null || bounds.Width <= 0f || bounds.Height <= 0f)
			{
				return new SolidBrush(Color.White);
			}
			ImageAttributes attributes = new ImageAttributes();
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix00 = brightness;
			matrix.Matrix11 = brightness;
			matrix.Matrix22 = brightness;
			attributes.SetColorMatrix(matrix);
			if (this.tile)
			{
				attributes.SetWrapMode(this.GetWrapMode());
				TextureBrush tiled = new TextureBrush(this.image, new RectangleF(0f, 0f, (float)this.image.Width, (float)this.image.Height), attributes);
				tiled.TranslateTransform(bounds.X + (float)this.OffsetX, bounds.Y + (float)this.OffsetY);
				tiled.ScaleTransform((float)this.ScaleX, (float)this.ScaleY);
				return tiled;
			}
			TextureBrush stretched = new TextureBrush(this.image, new RectangleF(0f, 0f, (float)this.image.Width, (float)this.image.Height), attributes);
			stretched.TranslateTransform(bounds.X, bounds.Y);
			stretched.ScaleTransform(bounds.Width / (float)this.image.Width, bounds.Height / (float)this.image.Height);
			return stretched;
		}

		private WrapMode GetWrapMode()
		{
			switch (this.MirrorType)
			{
			case MirrorKind.Horizontal:
				return WrapMode.TileFlipX;
			case MirrorKind.Vertical:
				return WrapMode.TileFlipY;
			case MirrorKind.Both:
				return WrapMode.TileFlipXY;
			default:
				return WrapMode.Tile;
			}
		}

		private Image image;

		private bool tile;

		private RectAlignment alignment;

		private PictureFillKind pictureFill;

		private double left;

		private double right;

		private double top;

		private double bottom;

		private double scale;
	}
}
