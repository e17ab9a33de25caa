namespace App.Shapes
{
    // Defines the <see cref="LineFormat" />
    internal class LineFormat
    {
        // Defines the shape that owns this line format
        private ShapeElement shape;

        // Defines whether the line is visible
        private bool visible;

        // Defines the line style
        private LineStyle style;

        // Defines the line pattern
        private LinePattern pattern;

        // Defines the line weight
        private float weight;

        // Defines the begin arrowhead style
        private ArrowheadStyle beginArrowheadStyle;

        // Defines the begin arrowhead length
        private ArrowheadLength beginArrowheadLength;

        // Defines the begin arrowhead width
        private ArrowheadLengthKind beginArrowheadWidth;

        // Defines the end arrowhead style
        private ArrowheadStyle endArrowheadStyle;

        // Defines the end arrowhead length
        private ArrowheadLength endArrowheadLength;

        // Defines the end arrowhead width
        private ArrowheadLengthKind endArrowheadWidth;

        // Defines the dash style
        private DashStyleKind dashStyle = DashStyleKind.Solid;

        // Defines the fore color
        private System.Drawing.Color foreColor = System.Drawing.Color.Black;

        // Defines the back color
        private System.Drawing.Color backColor = System.Drawing.Color.White;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineFormat"/> class.
        /// </summary>
        /// <param name="owner">The owner<see cref="ShapeElement"/></param>
        internal LineFormat(ShapeElement owner)
        {
            // The owning shape is kept as given; nothing here checks it for null, and no member
            // shown reads it back.
            shape = owner;
        }

        /// <summary>
        /// Whether no line is drawn.
        /// </summary>
        internal bool IsHidden()
        {
            return !IsVisible();
        }

        /// <summary>
        /// Gets whether the line is visible
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public bool IsVisible()
        {
            // The outline counts as shown whenever the fore colour passes ColorHelper.IsOpaque and
            // the pattern is Solid, even after SetVisible(false). Only when that check fails does
            // the stored flag decide. With a black fore colour (the default) and a Solid pattern,
            // the result is true whatever SetVisible was given.
            if (App.Helpers.ColorHelper.IsOpaque(foreColor) && Pattern == LinePattern.Solid)
            {
                return true;
            }

            // The stored flag decides visibility only when the colour-and-pattern check above
            // fails, so SetVisible(true) can turn on a line that check rejects, but
            // SetVisible(false) cannot hide one it accepts.
            return visible;
        }

        /// <summary>
        /// Sets whether the line is visible
        /// </summary>
        /// <param name="value">The value<see cref="bool"/></param>
        public void SetVisible(bool value)
        {
            // This only stores the flag; IsVisible can still return true regardless of it when the
            // fore colour and pattern pass the check there.
            visible = value;
        }

        /// <summary>
        /// Gets or sets the Style
        /// </summary>
        public LineStyle Style { get => style; set => style = value; }

        /// <summary>
        /// Gets or sets the ForeColor
        /// </summary>
        public System.Drawing.Color ForeColor { get => foreColor; set => foreColor = value; }

        /// <summary>
        /// Gets or sets the DashStyle
        /// </summary>
        public DashStyleKind DashStyle { get => dashStyle; set => dashStyle = value; }

        /// <summary>
        /// Gets the Pattern
        /// </summary>
        public LinePattern Pattern { get => pattern; }

        /// <summary>
        /// Gets or sets the Weight
        /// </summary>
        public float Weight { get => weight; set => weight = value; }

        /// <summary>
        /// Gets the begin arrowhead style
        /// </summary>
        /// <returns>The <see cref="ArrowheadStyle"/></returns>
        public ArrowheadStyle GetBeginArrowheadStyle()
        {
            // Nothing is set in the constructor, so until a setter runs this returns the default
            // value of ArrowheadStyle.
            return beginArrowheadStyle;
        }

        /// <summary>
        /// Sets the begin arrowhead style
        /// </summary>
        /// <param name="value">The value<see cref="ArrowheadStyle"/></param>
        public void SetBeginArrowheadStyle(ArrowheadStyle value)
        {
            beginArrowheadStyle = value;
        }

        /// <summary>
        /// Gets the begin arrowhead length
        /// </summary>
        /// <returns>The <see cref="ArrowheadLength"/></returns>
        public ArrowheadLength GetBeginArrowheadLength()
        {
            // Until set, this returns the default value of ArrowheadLength.
            return beginArrowheadLength;
        }

        /// <summary>
        /// Sets the begin arrowhead length
        /// </summary>
        /// <param name="value">The value<see cref="ArrowheadLength"/></param>
        public void SetBeginArrowheadLength(ArrowheadLength value)
        {
            beginArrowheadLength = value;
        }

        /// <summary>
        /// Gets the begin arrowhead width
        /// </summary>
        /// <returns>The <see cref="ArrowheadLengthKind"/></returns>
        public ArrowheadLengthKind GetBeginArrowheadWidth()
        {
            // Width is held as an ArrowheadLengthKind rather than a separate width type, and until
            // set it returns that type's default value.
            return beginArrowheadWidth;
        }

        /// <summary>
        /// Sets the begin arrowhead width
        /// </summary>
        /// <param name="value">The value<see cref="ArrowheadLengthKind"/></param>
        public void SetBeginArrowheadWidth(ArrowheadLengthKind value)
        {
            // Stored without checking against the begin arrowhead style; a width is kept even when
            // no arrowhead style is set.
            beginArrowheadWidth = value;
        }

        /// <summary>
        /// Gets the end arrowhead style
        /// </summary>
        /// <returns>The <see cref="ArrowheadStyle"/></returns>
        public ArrowheadStyle GetEndArrowheadStyle()
        {
            // Begin and end arrowheads are stored apart, so changing one end never changes the
            // other.
            return endArrowheadStyle;
        }

        /// <summary>
        /// Sets the end arrowhead style
        /// </summary>
        /// <param name="value">The value<see cref="ArrowheadStyle"/></param>
        public void SetEndArrowheadStyle(ArrowheadStyle value)
        {
            endArrowheadStyle = value;
        }

        /// <summary>
        /// Gets the end arrowhead length
        /// </summary>
        /// <returns>The <see cref="ArrowheadLength"/></returns>
        public ArrowheadLength GetEndArrowheadLength()
        {
            return endArrowheadLength;
        }

        /// <summary>
        /// Sets the end arrowhead length
        /// </summary>
        /// <param name="value">The value<see cref="ArrowheadLength"/></param>
        public void SetEndArrowheadLength(ArrowheadLength value)
        {
            endArrowheadLength = value;
        }

        /// <summary>
        /// Gets the end arrowhead width
        /// </summary>
        /// <returns>The <see cref="ArrowheadLengthKind"/></returns>
        public ArrowheadLengthKind GetEndArrowheadWidth()
        {
            // Until set, this returns the default value of ArrowheadLengthKind.
            return endArrowheadWidth;
        }

        /// <summary>
        /// Sets the end arrowhead width
        /// </summary>
        /// <param name="value">The value<see cref="ArrowheadLengthKind"/></param>
        public void SetEndArrowheadWidth(ArrowheadLengthKind value)
        {
            // Stored without checking against the end arrowhead style, matching how the begin
            // width is handled.
            endArrowheadWidth = value;
        }
    }
}
