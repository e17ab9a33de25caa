/*
 * Holds conditional-format data as up to four optional parts and moves it to and from a flat byte
 * layout. The parts are priority/area pairs, rules with area lists, formula byte arrays and a text
 * string. Three constructors each fill one part from Aspose.Cells objects: an area list becomes
 * one rule, and formula data is rearranged into the layout Read expects. PresenceFlags, ByteSize,
 * Write and Read share one layout: a 4-byte field whose first byte holds presence bits, then each
 * present part in the order ranges, rules, formulas, text. Callers size the buffer with ByteSize
 * before Write, and Read returns the offset just past what it consumed.
 */
namespace App.Conditional
{
  using Aspose.Cells;
  using PivotTableWriting;
  using System;
  using System.Collections;

  internal class ConditionalFormatData
  {
    /// <summary>
    /// Each entry is written as 20 bytes: a 4-byte priority, then a 16-byte area.
    /// </summary>
    internal RuleRange[] Ranges;
    /// <summary>
    /// Every rule must have non-null Areas before ByteSize or Write runs, because both read
    /// Areas.Length.
    /// </summary>
    internal RuleAreas[] Rules;
    /// <summary>
    /// Arrays built by the FormatCondition and value constructors are laid out as
    /// [len1][len2][body1][body2], while arrays filled by Read are [len1][body1][len2][body2];
    /// Write copies whichever layout is held, unchanged.
    /// </summary>
    internal Byte[][] Formulas;
    /// <summary>
    /// Read and ByteSize both count this as two bytes per character plus two more.
    /// </summary>
    internal String Text;

    internal ConditionalFormatData()
    {
    }

    /// <summary>
    /// Wraps every area of the collection, in AreaList order, into a single rule with priority 2;
    /// Ranges, Formulas and Text stay null.
    /// </summary>
    internal ConditionalFormatData(FormatConditionCollection collection)
    {
      this.Rules = new RuleAreas[1];
      RuleAreas rule = new RuleAreas();
      this.Rules[0] = rule;
      rule.Priority = 2;
      rule.Areas = new CellArea[collection.AreaList.Count];
      for (int index = 0; (index < collection.AreaList.Count); index++)
      {
        rule.Areas[index] = ((CellArea)collection.AreaList[index]);
      }
    }

    internal ConditionalFormatData(FormatCondition condition)
    {
      // Counts the non-null formulas first so the array has no empty slots; with neither present,
      // Formulas stays null and its presence bit stays clear.
      Int32 count = 0;
      if (condition.GetFormula1Data() != null)
      {
        count++;
      }
      if (condition.GetFormula2Data() != null)
      {
        count++;
      }
      if (count != 0)
      {
        this.Formulas = new Byte[count][];
        count = 0;
        if (condition.GetFormula1Data() != null)
        {
          this.Formulas[count++] = condition.GetFormula1Data();
        }
        if (condition.GetFormula2Data() != null)
        {
          this.Formulas[count++] = condition.GetFormula2Data();
        }
        // Moves the second length field forward next to the first, so [len1][body1][len2][body2]
        // becomes [len1][len2][body1][body2] with the same total size. For example, len1 = 3 and
        // len2 = 2 put len2 at byte 4, body1 at bytes 8–10 and body2 at bytes 11–12. The source
        // must hold both length fields, since the second one is read at len1 + 4.
        for (int index = 0; (index < this.Formulas.Length); index++)
        {
          Byte[] source = this.Formulas[index];
          Byte[] reordered = new byte[source.Length];
          int firstLength = BitConverter.ToInt32(source, 0);
          int secondLength = BitConverter.ToInt32(source, (firstLength + 4));
          Array.Copy(source, 0, reordered, 0, 4);
          Array.Copy(source, (firstLength + 4), reordered, 4, 4);
          Array.Copy(source, 4, reordered, 8, firstLength);
          Array.Copy(source, (firstLength + 8), reordered, (firstLength + 8), secondLength);
          this.Formulas[index] = reordered;
        }
      }
    }

    internal ConditionalFormatData(ConditionalFormattingValue value)
    {
      // Applies the same rearrangement as the FormatCondition constructor to a single formula; a
      // non-formula value, or one without formula data, leaves Formulas null.
      if (value.IsFormula && (value.GetFormulaData() != null))
      {
        this.Formulas = new Byte[1][];
        Byte[] source = value.GetFormulaData();
        Byte[] reordered = new byte[source.Length];
        int firstLength = BitConverter.ToInt32(source, 0);
        int secondLength = BitConverter.ToInt32(source, (firstLength + 4));
        Array.Copy(source, 0, reordered, 0, 4);
        Array.Copy(source, (firstLength + 4), reordered, 4, 4);
        Array.Copy(source, 4, reordered, 8, firstLength);
        Array.Copy(source, (firstLength + 8), reordered, (firstLength + 8), secondLength);
        this.Formulas[0] = reordered;
      }
    }

    /// <summary>
    /// Returns null when there are no rules. Rules whose Areas is null are skipped; Read gives a
    /// rule with no areas an empty Areas.
    /// </summary>
    internal ArrayList GetAllCellAreas()
    {
      if ((this.Rules == null))
      {
        return null;
      }
      // Only Rules contribute here; the areas held in Ranges are not collected.
      ArrayList arrayList = new ArrayList();
      for (int ruleIndex = 0; (ruleIndex < this.Rules.Length); ruleIndex++)
      {
        RuleAreas rule = this.Rules[ruleIndex];
        if ((rule.Areas != null))
        {
          for (int areaIndex = 0; (areaIndex < rule.Areas.Length); areaIndex++)
          {
            arrayList.Add(rule.Areas[areaIndex]);
          }
        }
      }
      return arrayList;
    }

    /// <summary>
    /// Bit 1 marks Ranges, 2 Rules, 4 Formulas and 8 Text, and Read tests the same bits; for
    /// example, Rules plus Text gives 10.
    /// </summary>
    internal Byte PresenceFlags
    {
      get
      {
        Byte flags = 0;
        if ((this.Ranges != null))
        {
          flags |= 1;
        }
        if ((this.Rules != null))
        {
          flags |= 2;
        }
        if ((this.Formulas != null))
        {
          flags |= 4;
        }
        if ((this.Text != null))
        {
          flags |= 8;
        }
        return flags;
      }
    }

    internal Int32 Read(Byte[] data, Int32 offset)
    {
      // Only the first byte carries the presence bits; the other three bytes of the field are
      // skipped.
      Byte flags = data[offset];
      offset += 4;
      if ((flags & 1) != 0)
      {
        // Each range takes 20 bytes: a priority plus a 16-byte area read through RecordHelpers.
        Int32 nCount = ReadCount(data, offset, 20);
        offset += 4;
        this.Ranges = new RuleRange[nCount];
        // nCount counts down to zero while i fills the array from index 0.
        for (int i = 0; (nCount > 0); ++i)
        {
          RuleRange range = new RuleRange();
          range.Priority = BitConverter.ToInt32(data, offset);
          offset += 4;
          range.Area = RecordHelpers.ReadCellArea(data, offset);
          offset += 16;
          this.Ranges[i] = range;
          nCount--;
        }
      }
      if ((flags & 2) != 0)
      {
        // 8 bytes is the smallest a rule can take: a priority and an area count with no areas.
        Int32 nCount = ReadCount(data, offset, 8);
        this.Rules = new RuleAreas[nCount];
        offset += 4;
        for (Int32 ruleIndex = 0; (ruleIndex < nCount); ruleIndex++)
        {
          RuleAreas rule = new RuleAreas();
          this.Rules[ruleIndex] = rule;
          rule.Priority = BitConverter.ToInt32(data, offset);
          offset += 4;
          // Each area is four Int32 values, in the order start row, end row, start column, end
          // column.
          Int32 areaCount = ReadCount(data, offset, 16);
          offset += 4;
          rule.Areas = new CellArea[areaCount];
          if ((areaCount > 0))
          {
            for (Int32 areaIndex = 0; (areaIndex < areaCount); areaIndex++)
            {
              CellArea area = new CellArea();
              area.StartRow = BitConverter.ToInt32(data, offset);
              area.EndRow = BitConverter.ToInt32(data, (offset + 4));
              area.StartColumn = BitConverter.ToInt32(data, (offset + 8));
              area.EndColumn = BitConverter.ToInt32(data, (offset + 12));
              rule.Areas[areaIndex] = area;
              offset += 16;
            }
          }
        }
      }
      if ((flags & 4) != 0)
      {
        // 12 bytes is a formula's minimum: the 4-byte field that Write marks with 2, plus the two
        // length fields.
        Int32 length = ReadCount(data, offset, 12);
        this.Formulas = new Byte[length][];
        offset += 4;
        for (Int32 formulaIndex = 0; (formulaIndex < length); formulaIndex++)
        {
          // Skips the 4-byte field whose first byte Write sets to 2; its value is not checked.
          offset += 4;
          Int32 firstLength = BitConverter.ToInt32(data, offset);
          Int32 secondLength = BitConverter.ToInt32(data, (offset + 4));
          offset += 8;
          // Both lengths are checked against the bytes left, so a bad length throws instead of
          // copying past the buffer.
          if ((firstLength < 0) || (secondLength < 0) || (firstLength > (data.Length - offset)) || (secondLength > (data.Length - offset - firstLength)))
          {
            throw new ArgumentOutOfRangeException("data");
          }
          // Rebuilds the [len1][body1][len2][body2] layout. When secondLength is 0, the trailing 4
          // bytes stay zero, which already reads as a zero length, so nothing more is copied.
          Byte[] array = new Byte[(firstLength + secondLength + 8)];
          this.Formulas[formulaIndex] = array;
          Array.Copy(BitConverter.GetBytes(firstLength), 0, array, 0, 4);
          Array.Copy(data, offset, array, 4, firstLength);
          offset += firstLength;
          Int32 position = 4 + firstLength;
          if ((secondLength != 0))
          {
            Array.Copy(BitConverter.GetBytes(secondLength), 0, array, position, 4);
            position += 4;
            Array.Copy(data, offset, array, position, secondLength);
            offset += secondLength;
            position += secondLength;
          }
        }
      }
      // The offset advance assumes ReadLongString consumed two bytes per character plus two more,
      // matching ByteSize.
      if ((flags & 8) != 0)
      {
        this.Text = RecordHelpers.ReadLongString(data, offset);
        offset += ((this.Text.Length * 2) + 2);
      }
      return offset;
    }

    private static Int32 ReadCount(Byte[] data, Int32 offset, Int32 itemSize)
    {
      // Rejects negative counts and counts whose minimum item size could not fit after the 4-byte
      // count. For example, with 100-byte data, offset 20 and itemSize 20, at most (100 − 20 − 4)
      // / 20 = 3 items pass.
      Int32 count = BitConverter.ToInt32(data, offset);
      if ((count < 0) || (count > ((data.Length - offset - 4) / itemSize)))
      {
        throw new ArgumentOutOfRangeException("data");
      }
      return count;
    }

    internal Int32 ByteSize
    {
      get
      {
        // Starts at 4 for the presence field, then adds each present part as Write lays it out.
        // For example, one rule with two areas and nothing else gives 4 + 4 + (8 + 2 × 16) = 48.
        Int32 size = 4;
        if (this.Ranges != null)
        {
          size = (size + (4 + (this.Ranges.Length * 20)));
        }
        if (this.Rules != null)
        {
          size += 4;
          for (Int32 ruleIndex = 0; (ruleIndex < this.Rules.Length); ruleIndex++)
          {
            size = (size + (8 + (this.Rules[ruleIndex].Areas.Length * 16)));
          }
        }
        if (this.Formulas != null)
        {
          size += 4;
          for (Int32 formulaIndex = 0; (formulaIndex < this.Formulas.Length); formulaIndex++)
          {
            // The extra 4 covers the marker field that Write puts before each formula array.
            size += (this.Formulas[formulaIndex].Length + 4);
          }
        }
        if ((this.Text != null))
        {
          size = (size + ((this.Text.Length * 2) + 2));
        }
        return size;
      }
    }

    internal Int32 Write(Byte[] data, Int32 offset)
    {
      // Only the first byte of the 4-byte presence field is written; the other three keep whatever
      // data already held.
      data[offset] = this.PresenceFlags;
      offset += 4;
      if (this.Ranges != null)
      {
        Array.Copy(BitConverter.GetBytes(this.Ranges.Length), 0, data, offset, 4);
        offset += 4;
        for (Int32 rangeIndex = 0; (rangeIndex < this.Ranges.Length); rangeIndex++)
        {
          RuleRange range = this.Ranges[rangeIndex];
          Array.Copy(BitConverter.GetBytes(range.Priority), 0, data, offset, 4);
          offset += 4;
          RecordHelpers.WriteCellArea(range.Area, data, offset);
          offset += 16;
        }
      }
      if (this.Rules != null)
      {
        Array.Copy(BitConverter.GetBytes(this.Rules.Length), 0, data, offset, 4);
        offset += 4;
        for (Int32 ruleIndex = 0; (ruleIndex < this.Rules.Length); ruleIndex++)
        {
          RuleAreas rule = this.Rules[ruleIndex];
          Array.Copy(BitConverter.GetBytes(rule.Priority), 0, data, offset, 4);
          offset += 4;
          Array.Copy(BitConverter.GetBytes(rule.Areas.Length), 0, data, offset, 4);
          offset += 4;
          for (int areaIndex = 0; (areaIndex < rule.Areas.Length); areaIndex++)
          {
            RecordHelpers.WriteCellArea(rule.Areas[areaIndex], data, offset);
            offset += 16;
          }
        }
      }
      if (this.Formulas != null)
      {
        Array.Copy(BitConverter.GetBytes(this.Formulas.Length), 0, data, offset, 4);
        offset += 4;
        for (Int32 formulaIndex = 0; (formulaIndex < this.Formulas.Length); formulaIndex++)
        {
          // Marker field: Read skips these 4 bytes without checking them.
          data[offset] = 2;
          offset += 4;
          Byte[] array = this.Formulas[formulaIndex];
          // The formula array is copied whole, in whatever layout it currently has.
          Array.Copy(array, 0, data, offset, array.Length);
          offset += array.Length;
        }
      }
      if ((this.Text != null))
      {
        // WriteString returns the new offset itself, unlike the other parts, which advance by
        // fixed sizes.
        offset = RecordHelpers.WriteString(data, offset, this.Text);
      }
      return offset;
    }
  }

  /// <summary>
  /// A single priority and area, as stored in Ranges; written as 20 bytes.
  /// </summary>
  internal class RuleRange
  {
    internal Int32 Priority;
    internal CellArea Area;
    public RuleRange()
    {
    }
  }

  /// <summary>
  /// A priority with any number of areas, as stored in Rules; written as 8 + 16 × area count bytes.
  /// </summary>
  internal class RuleAreas
  {
    internal Int32 Priority;
    internal CellArea[] Areas;

    public RuleAreas()
    {
    }
  }
}
