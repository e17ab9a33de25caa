using System.Collections;
using System.Runtime.InteropServices;

namespace Aspose.Cells.Drawing
{
	/// <summary>
	/// The drawing objects of a worksheet, in the order they were added.
	/// </summary>
	[ComVisible(true)]
	public class ShapeCollection : CollectionBase
	{
		internal ShapeCollection(Worksheet worksheet)
		{
			this.worksheet = worksheet;
		}

		public Shape this[int index]
		{
			get
			{
				return (Shape)this.InnerList[index];
			}
		}

		/// <summary>
		/// Adds a spinner whose upper left corner is the given offsets (in pixels) from the
		/// upper left of the given cell.
		/// </summary>
		public Spinner AddSpinner(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			Spinner spinner = new Spinner(this);
			this.Place(spinner, upperLeftRow, top, upperLeftColumn, left, height, width);
			return spinner;
		}

		public Button AddButton(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			Button button = new Button(this);
			this.Place(button, upperLeftRow, top, upperLeftColumn, left, height, width);
			return button;
		}

		public TextBox AddTextBox(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			TextBox textBox = new TextBox(this);
			this.Place(textBox, upperLeftRow, top, upperLeftColumn, left, height, width);
			return textBox;
		}

		public Label AddLabel(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			Label label = new Label(this);
			this.Place(label, upperLeftRow, top, upperLeftColumn, left, height, width);
			return label;
		}

		public CheckBox AddCheckBox(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			CheckBox checkBox = new CheckBox(this);
			this.Place(checkBox, upperLeftRow, top, upperLeftColumn, left, height, width);
			return checkBox;
		}

		public ComboBox AddComboBox(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			ComboBox comboBox = new ComboBox(this);
			this.Place(comboBox, upperLeftRow, top, upperLeftColumn, left, height, width);
			return comboBox;
		}

		public ListBox AddListBox(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			ListBox listBox = new ListBox(this);
			this.Place(listBox, upperLeftRow, top, upperLeftColumn, left, height, width);
			return listBox;
		}

		public RadioButton AddRadioButton(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			RadioButton radioButton = new RadioButton(this);
			this.Place(radioButton, upperLeftRow, top, upperLeftColumn, left, height, width);
			return radioButton;
		}

		public ScrollBar AddScrollBar(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			ScrollBar scrollBar = new ScrollBar(this);
			this.Place(scrollBar, upperLeftRow, top, upperLeftColumn, left, height, width);
			return scrollBar;
		}

		public GroupBox AddGroupBox(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			GroupBox groupBox = new GroupBox(this);
			this.Place(groupBox, upperLeftRow, top, upperLeftColumn, left, height, width);
			return groupBox;
		}

		/// <summary>
		/// Adds a picture of the image the stream holds, read from its current position.
		/// </summary>
		public Picture AddPicture(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width, System.IO.Stream stream)
		{
			System.IO.MemoryStream memory = new System.IO.MemoryStream();
			stream.CopyTo(memory);
			Picture picture = new Picture(this);
			picture.Data = memory.ToArray();
			this.Place(picture, upperLeftRow, top, upperLeftColumn, left, height, width);
			return picture;
		}

		/// <summary>
		/// Adds a preset shape: a RectangleShape, Oval or LineShape for those kinds, an arc drawn
		/// by the legacy family, else a CellsDrawing of the type.
		/// </summary>
		public Shape AddAutoShape(AutoShapeType type, int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			Shape shape;
			switch (type)
			{
			case AutoShapeType.Rectangle:
				shape = new RectangleShape(this);
				break;
			case AutoShapeType.Oval:
				shape = new Oval(this);
				break;
			case AutoShapeType.Line:
				shape = new LineShape(this);
				break;
			case AutoShapeType.Arc:
				shape = new Shape(this, MsoDrawingType.Arc, AutoShapeType.Arc, this);
				break;
			default:
				shape = new CellsDrawing(this, type);
				break;
			}
			this.Place(shape, upperLeftRow, top, upperLeftColumn, left, height, width);
			return shape;
		}

		/// <summary>
		/// Adds a copy of a spinner, button, text box, label, rectangle or oval, placed like a new
		/// one of its size. Other kinds give null.
		/// </summary>
		public Shape AddCopy(Shape source, int upperLeftRow, int top, int upperLeftColumn, int left)
		{
			CopyOptions options = new CopyOptions();
			Shape copy;
			if (source is Spinner)
			{
				Spinner spinner = new Spinner(this);
				spinner.Copy((Spinner)source, options);
				copy = spinner;
			}
			else if (source is Button)
			{
				Button button = new Button(this);
				button.Copy((Button)source, options);
				copy = button;
			}
			else if (source is TextBox)
			{
				TextBox textBox = new TextBox(this);
				textBox.Copy((TextBox)source, options);
				copy = textBox;
			}
			else if (source is Label)
			{
				Label label = new Label(this);
				label.Copy((Label)source, options);
				copy = label;
			}
			else if (source is RectangleShape)
			{
				RectangleShape rectangle = new RectangleShape(this);
				rectangle.Copy((RectangleShape)source, options);
				copy = rectangle;
			}
			else if (source is Oval)
			{
				Oval oval = new Oval(this);
				oval.Copy((Oval)source, options);
				copy = oval;
			}
			else
			{
				return null;
			}
			this.Place(copy, upperLeftRow, top, upperLeftColumn, left, source.Height, source.Width);
			return copy;
		}

		internal void Add(Shape shape)
		{
			this.InnerList.Add(shape);
		}

		internal Worksheet Worksheet
		{
			get
			{
				return this.worksheet;
			}
		}

		private void Place(Shape shape, int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width)
		{
			shape.SetCellAnchor(upperLeftRow, top, upperLeftColumn, left);
			shape.Width = width;
			shape.Height = height;
			this.Add(shape);
		}

		/// <summary>
		/// The OLE objects among the shapes.
		/// </summary>
		public OleObjectCollection OleObjects
		{
			get
			{
				if (this.oleObjects == null)
				{
					this.oleObjects = new OleObjectCollection(this);
				}
				return this.oleObjects;
			}
		}

		/// <summary>
		/// Adds an OLE object showing imageData (a picture; null for none), numbered after the
		/// workbook's other OLE objects.
		/// </summary>
		internal OleObject AddOleObject(int upperLeftRow, int top, int upperLeftColumn, int left, int height, int width, byte[] imageData)
		{
			OleObject oleObject = new OleObject(this);
			WorksheetCollection worksheets = this.GetWorksheets();
			worksheets.SetOleObjectCount(worksheets.GetOleObjectCount() + 1);
			oleObject.SetOleIndex(worksheets.GetOleObjectCount());
			if (imageData != null)
			{
				oleObject.SetImageIndex(worksheets.GetPictureStore().GetImages().Add(new OleImageEntry(imageData)));
			}
			this.Place(oleObject, upperLeftRow, top, upperLeftColumn, left, height, width);
			this.OleObjects.Add(oleObject);
			return oleObject;
		}

		/// <summary>
		/// Takes a shape out of the collection.
		/// </summary>
		internal void RemoveShape(Shape shape)
		{
			this.InnerList.Remove(shape);
		}

		internal WorksheetCollection GetWorksheets()
		{
			return this.worksheet.GetWorksheets();
		}

		private OleObjectCollection oleObjects;

		private Worksheet worksheet;
	}
}
