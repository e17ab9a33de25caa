/*
 * Holds one shape-content value whose ValueBase subtype follows its ContentKind, plus an optional
 * text body and color that are created on first use. The Type getter reports Empty2 while no value
 * exists. The setter swaps in a new value object of the matching subtype. Copy duplicates each
 * part the source has, using the Type setter to create the value before copying data into it.
 */
using System;
using Aspose.Cells.Drawing;
using Aspose.Cells;



namespace ShapeContent
{
    class ContentItem
    {
        internal ValueBase content;
        internal ExtendedValue textBody;

        internal int defaultMetric = 97000;

        public ContentKind Type
        {
            get
            {
                if (content == null)
                {
                    return ContentKind.Empty2;
                }
                return content.Type;
            }
            set
            {
                // Setting the kind the item already has keeps the existing value and its data. Any
                // other listed kind discards the value.
                if (this.content != null && this.Type == value)
                {
                    return;
                }
                switch (value)
                {
                    case ContentKind.Empty2:
                        this.content = new NullValue();
                        return;
                    case ContentKind.Character:
                        this.content = new CharValue();
                        return;
                    case ContentKind.Text2:
                        this.content = new BytesValue();
                        return;
                    case ContentKind.Number2:
                        this.content = new IntegerValue();
                        return;
                    // Kinds not listed leave content as it was, so Type can still report the
                    // previous kind.
                    default:
                        return;
                }
            }
        }
        internal ExtendedValue EnsureText()
        {
            if (this.textBody == null)
            {
                this.textBody = new ExtendedValue();
            }
            return this.textBody;
        }
        internal string GetTextValue()
        {
            if (this.textBody != null)
            {
                return this.textBody.Text;
            }
            return null;
        }

        internal string Text
        {
            get
            {
                if (this.Type == ContentKind.Character)
                {
                    // Only a Character value yields text here. Text held in textBody is read
                    // through GetTextValue instead.
                    return ((CharValue)this.content).charData.ToString();
                }
                return null;
            }
        }

        private InternalColor color;
        internal InternalColor EnsureColor()
        {
            if (color == null)
                color = new InternalColor(true);
            return color;

        }
        internal void SetColor(InternalColor value)
        {
            color = value;
        }

        internal bool IsVisible
        {
            get
            {
                return this.Type == ContentKind.Character;
            }
        }
        internal void Copy(ContentItem other)
        {
            if (other.textBody != null)
            {
                this.textBody = new ExtendedValue();
                this.textBody.Copy(other.textBody);
            }
            if (other.content != null)
            {
                // When the kinds differ, setting Type first replaces this.content with the
                // source's subtype, so the Copy below works on a matching object.
                this.Type = other.Type;
                this.content.Copy(other.content);
            }
            // The color data is copied into this item's own InternalColor, whereas SetColor stores
            // the given reference itself.
            if (other.color != null)
                this.EnsureColor().CopyFrom(other.EnsureColor());
        }
    }

}
