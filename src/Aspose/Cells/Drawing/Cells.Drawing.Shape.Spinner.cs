using System;

namespace Aspose.Cells.Drawing
{
    /// <summary>
    /// Represents a spinner.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class Spinner : Shape
    {
        internal ushort ScrollValue;
        internal ushort MinValue;
        internal ushort MaxValue;
        internal ushort IncrementalStep;
        internal ushort PageStep;
        private bool shadow;

        private bool isHorizontal;

        internal Spinner(ShapeCollection shapes)
            : base(shapes, MsoDrawingType.Spinner, shapes)
        {
            // The defaults give a 0..30000 range, the same bounds ValidateScrollValue enforces.
            ScrollValue = 0;
            MinValue = 0;
            MaxValue = 30000;
            IncrementalStep = 1;
            PageStep = 10;
            shadow = true;
        }

        /// <summary>
        /// Gets and sets the current value
        /// </summary>
        public int CurrentValue
        {
            get
            {
                return ScrollValue;
            }
            set
            {
                // Input outside 0..30000 throws before anything changes. Input inside it is
                // clamped to Min..Max, so with Min 10 and Max 20, setting 25 stores 20.
                ValidateScrollValue(value);
                if (value < MinValue)
                {
                    ScrollValue = MinValue;
                }
                else if (value > MaxValue)
                {
                    ScrollValue = MaxValue;
                }
                else
                {
                    ScrollValue = (ushort)value;
                }

                // The cell from GetLinkedCell is updated only when it is not null.
                Cell cell = GetLinkedCell();
                if (cell != null)
                {
                    if (value >= 0)
                    {
                        cell.PutValue((int)ScrollValue);
                    }
                    else
                    {
                        cell.PutValue((string)null);
                    }
                }
            }
        }

        /// <summary>
        /// There is no range check or clamping here. The caller must keep the value within
        /// Min..Max, because the ushort cast wraps input above 65535.
        /// </summary>
        internal void SetScrollValue(int value)
        {
            ScrollValue = (ushort)value;
        }

        /// <summary>
        /// Gets and sets the lower end of the scroll range,
        ///</summary>
        public int Min
        {
            get
            {
                return MinValue;
            }
            set
            {
                ValidateScrollValue(value);
                // A new minimum above the current value raises the value to match, so the value
                // stays inside the range.
                if (value > MaxValue)
                {
                    throw new ArgumentException("The scroll value maximum cannot be less than the scroll value minmum");
                }
                MinValue = (ushort)value;
                if (ScrollValue < value)
                {
                    ScrollValue = (ushort)value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the upper end of the scroll range,
        /// </summary>
        public int Max
        {
            get
            {
                return MaxValue;
            }
            set
            {
                ValidateScrollValue(value);
                // A new maximum below the current value lowers the value to match.
                if (value < MinValue)
                {
                    throw new ArgumentException("The scroll value maximum cannot be less than the scroll value minmum");
                }
                MaxValue = (ushort)value;
                if (ScrollValue > value)
                {
                    ScrollValue = (ushort)value;
                }
            }
        }

        /// <summary>
        /// Gets and sets the extent to which the scroll value in a spin button changes each time the scroll arrow is clicked
        /// </summary>
        public int IncrementalChange
        {
            get
            {
                return IncrementalStep;
            }
            set
            {
                // Zero is accepted as a step.
                ValidateScrollValue(value);
                IncrementalStep = (ushort)value;
            }
        }

        /// <summary>
        /// Gets and sets the page change step of the scroll value.
        /// </summary>
        internal int PageChange
        {
            get
            {
                return PageStep;
            }
            set
            {
                ValidateScrollValue(value);
                PageStep = (ushort)value;
            }
        }

        /// <summary>
        /// The 0..30000 bound means every later cast to ushort keeps the value intact.
        /// </summary>
        private void ValidateScrollValue(int value)
        {
            if (value < 0 || value > 30000)
            {
                throw new ArgumentException("Scroll value must be between 0 and 30000.");
            }
        }

        /// <summary>
        /// Gets and sets whether shadow is visible.
        /// </summary>
        public bool Shadow
        {
            get
            {
                return shadow;
            }
            set
            {
                shadow = value;
            }
        }

        /// <summary>
        /// Gets and sets whether drop-down is horizontal.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                return isHorizontal;
            }
            set
            {
                isHorizontal = value;
            }
        }

        internal void Copy(Spinner source, CopyOptions options)
        {
            // The fields are assigned directly, so the range checks and the cell update in
            // CurrentValue are skipped.
            isHorizontal = source.isHorizontal;
            MinValue = source.MinValue;
            MaxValue = source.MaxValue;
            PageStep = source.PageStep;
            IncrementalStep = source.IncrementalStep;
            ScrollValue = source.ScrollValue;
            shadow = source.shadow;
            base.Copy(source, options);
        }
    }
}
