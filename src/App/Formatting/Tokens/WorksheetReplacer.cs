/*
 * Searches every worksheet for cells holding a given boolean, number or text, overwrites each
 * match and returns how many cells matched. Each overload walks worksheets, then rows, then each
 * row's created cells, checks the cell's value type first and only then compares the value. Only
 * the string-to-string overload reads the shared ReplaceOptions; the other text overloads always
 * match whole text exactly. The array overloads write the first element into the matched cell and
 * spill the rest down or across, copying the matched cell's style. The DataTable overload lays the
 * table out as a block whose top-left corner is the matched cell.
 */
using System;
using System.Text;
using System.Data;
using App.Layout;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	internal class WorksheetReplacer
	{
		WorksheetCollection _worksheets;
		/// <summary>
		/// Read only by Replace(string, string); every other overload ignores the case and
		/// partial-match settings.
		/// </summary>
		ReplaceOptions _options;

		/// <summary>
		/// These defaults give whole-cell, case-sensitive matching, because ReplaceOptions starts
		/// with MatchEntireCellContents set to true.
		/// </summary>
		internal WorksheetReplacer(WorksheetCollection sheets)
		{
			_worksheets = sheets;
			_options = new ReplaceOptions();
			_options.CaseSensitive = true;
		}

		internal WorksheetReplacer(WorksheetCollection sheets, ReplaceOptions options)
		{
			_worksheets = sheets;
			_options = options;
		}
		
		/// <summary>
		/// Only cells whose stored type is boolean and whose value equals toReplace are replaced,
		/// so a numeric 1 or the text "TRUE" is left alone.
		/// </summary>
		internal int Replace(bool toReplace, Object newValue)
		{
			int num_replaced = 0;

			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is boolean value
						if (cell.cellValue.Type == CellValueType2.Boolean 
							&& cell.BoolValue == toReplace)
						{
							cell.PutValue(newValue);
							num_replaced++; 
						}
					}
				}
			}

			return num_replaced;
		}

		/// <summary>
		/// Any numeric cell matches when its IntValue equals toReplace, so the comparison goes
		/// through the cell's integer view rather than the exact stored number.
		/// </summary>
		internal int Replace(int toReplace, Object newValue)
		{
			int num_replaced = 0;

			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is numeric value
						if (cell.cellValue.IsNumeric() && cell.IntValue == toReplace)
						{
							num_replaced++;
							cell.PutValue(newValue);
						}
					}
				}
			}

			return num_replaced;
		}
		
		
		internal int Replace(string toReplace, string newValue)
		{
			// Uppercasing the search text once here means each cell only has to uppercase its own
			// text before comparing.
			if (!_options.CaseSensitive)
				toReplace = toReplace.ToUpper();

			int num_replaced = 0;

			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							String str = cell.GetStringText();

							if (_options.MatchEntireCellContents)
							{
								if (_options.CaseSensitive)
								{
									if (str == toReplace)
									{
										cell.PutValue(newValue);
										num_replaced++;
									}							
								}
								else
								{
									if (str.ToUpper() == toReplace)
									{									
										cell.PutValue(newValue);
										num_replaced++;
									}
								}
							}
							else
							{
								if (_options.CaseSensitive)
								{
									if (str.IndexOf(toReplace) != -1)
									{													
										// String.Replace throws on an empty search string, and
										// IndexOf finds an empty string in any text. An empty
										// toReplace therefore rewrites every string cell unchanged
										// but still counts it.
										cell.PutValue(toReplace.Length == 0 ? str : str.Replace(toReplace, newValue));
										num_replaced++;
									}							
								}
								else
								{
									// Matches are located in the uppercased copy, but the text is
									// cut from str, so unmatched parts keep their case. For
									// example, "Total total" searched for "TOTAL" and replaced
									// with "Sum" gives "Sum Sum".
									string strUp = str.ToUpper();

									if (strUp.IndexOf(toReplace) != -1)
									{
										StringBuilder sb = new StringBuilder(); 

										int pos = 0; 
										int index; 
										// The length check stops an empty search text from looping
										// forever at position 0; in that case the whole text is
										// appended unchanged.
										while (toReplace.Length > 0 && (index = strUp.IndexOf(toReplace, pos)) != -1)
										{ 
											sb.Append(str.Substring(pos, index - pos)); 
											sb.Append(newValue); 
											pos = index + toReplace.Length; 
										} 
										sb.Append(str.Substring(pos));

										// A cell counts once, no matter how many occurrences it
										// held.
										num_replaced++;
										cell.PutValue(sb.ToString());
									}
								}
							}
						}
					}
				}
			}

			return num_replaced;
		}


		/// <summary>
		/// The comparison is whole-cell and case-sensitive whatever _options says; a matching text
		/// cell becomes a number.
		/// </summary>
		internal int Replace(string toReplace, int newValue)
		{
			int num_replaced = 0;
			
			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							if (cell.GetStringText() == toReplace)
							{
								num_replaced++;
								cell.PutValue(newValue);
							}
						}
					}
				}
			}

			return num_replaced;
		}


		internal int Replace(string toReplace, double newValue)
		{
			int num_replaced = 0;
			
			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							if (cell.GetStringText() == toReplace)
							{
								num_replaced++;
								cell.PutValue(newValue);
							}
						}
					}
				}
			}

			return num_replaced;
		}

		/// <summary>
		/// newValue must hold at least one element, because index 0 is written unconditionally. The
		/// returned count is the number of matched cells, not the number of cells written.
		/// </summary>
		public int Replace(string toReplace, double[] newValue, bool vertical)
		{
			int num_replaced = 0;
			
			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;
				Cells cells = _worksheets[i].Cells;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							if (cell.GetStringText() == toReplace)
							{
								num_replaced++;

								cell.PutValue(newValue[0]);
								// Style of the matched cell, copied onto filled cells that have
								// none of their own.
								Style my_style = cell.GetStyle();								

								int from, to;

								if (vertical)
								{
									from = (cell.Row+1);
									to = cell.Column;
									
									// Writes newValue[1..] into the rows below the match. A match
									// at row 4 with three values fills rows 5 and 6 with elements
									// 1 and 2; rows above 16384 are skipped.
									for (int l=from; l < from+newValue.Length-1; l++)
									{
										if (l <= 16384)
										{
											cell = cells[l, to];
											cell.PutValue(newValue[l-from+1]);

											// A filled cell that already has its own style keeps
											// it; only unstyled cells take the matched cell's
											// style.
											if (!cell.HasOwnStyle())
												cell.SetStyle(my_style);
										}
									}
								}
								else
								{								
									from = cell.Row;

									// A match in column 255 or later writes only its own cell. The
									// byte cast holds because Column+1 is at most 255 here.
									if (cell.Column < 255)
									{
										to  = (byte)(cell.Column+1);

										// Columns past 255 are skipped, so a match at column 253
										// with five values fills only columns 254 and 255.
										for (int l=to; l < to+newValue.Length-1; l++) 
										{
											if (l <= 255)
											{
												cell = cells[from, l];
												cell.PutValue(newValue[l-to+1]);

												if (!cell.HasOwnStyle())
													cell.SetStyle(my_style);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return num_replaced;
		}

		/// <summary>
		/// Same layout as the double[] overload, but with integer values.
		/// </summary>
		public int Replace(string toReplace, int[] newValue, bool vertical)
		{
			int num_replaced = 0;
			
			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;
				Cells cells = _worksheets[i].Cells;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							if (cell.GetStringText() == toReplace)
							{
								num_replaced++;

								cell.PutValue(newValue[0]);
								Style my_style = cell.GetStyle();								

								int from, to;

								if (vertical)
								{
									from = (cell.Row+1);
									to = cell.Column;
									
									for (int l=from; l < from+newValue.Length-1; l++)
									{
										if (l <= 16384)
										{
											cell = cells[l, to];
											cell.PutValue(newValue[l-from+1]);

											if (!cell.HasOwnStyle())
												cell.SetStyle(my_style);
										}
									}
								}
								else
								{								
									from = cell.Row;

									if (cell.Column < 255)
									{
										to  = (byte)(cell.Column+1);

										for (int l=to; l < to+newValue.Length-1; l++) 
										{
											if (l <= 255)
											{
												cell = cells[from, l];
												cell.PutValue(newValue[l-to+1]);

												if (!cell.HasOwnStyle())
													cell.SetStyle(my_style);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return num_replaced;
		}

		internal int Replace(string toReplace, string[] newValue, bool vertical)
		{
			int num_replaced = 0;
			
			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;
				Cells cells = _worksheets[i].Cells;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							if (cell.GetStringText() == toReplace)
							{
								num_replaced++;
								// A null element ends the whole search and returns 0. The count is
								// discarded, and any cells already written stay as they are.
								if (newValue[0]==null)
                                    return 0;

								cell.PutValue(newValue[0]);
								Style my_style = cell.GetStyle();								

								int from, to;

								if (vertical)
								{
									from = (cell.Row+1);
									to = cell.Column;
									
									for (int l=from; l < from+newValue.Length-1; l++)
									{
										if (l <= 16384)
										{
											cell = cells[l, to];
											if (newValue[l-from+1]==null)
                                                return 0;

                                            cell.PutValue(newValue[l-from+1]);

											if (!cell.HasOwnStyle())
												cell.SetStyle(my_style);
										}
									}
								}
								else
								{								
									from = cell.Row;

									if (cell.Column < 255)
									{
										to  = (byte)(cell.Column+1);

										for (int l=to; l < to+newValue.Length-1; l++) 
										{
											if (l <= 255)
											{
												cell = cells[from, l];
												if (newValue[l-to+1]==null)
                                                    return 0;
												cell.PutValue(newValue[l-to+1]);

												if (!cell.HasOwnStyle())
													cell.SetStyle(my_style);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return num_replaced;
		}
		
		/// <summary>
		/// Each matching text cell becomes the top-left corner of the table's block. Only row
		/// values are written, not column names.
		/// </summary>
		internal int Replace(string toReplace, DataTable newValue)
		{
			int num_replaced = 0;
			
			for(int i=0;i<_worksheets.Count;i++)
			{
				RowCollection rows = _worksheets[i].Cells.Rows;

				for(int j=0; j<rows.Count; j++)
				{
					Row row = rows.GetRowByIndex(j);
					for(int k=0;k<row.GetEverCreatedCellCount();k++)
					{
						Cell cell = row.GetCellByIndex(k);

						//check if it is string value
						if (cell.cellValue.Type == CellValueType2.String)
						{
							if (cell.GetStringText() == toReplace)
							{
								PutValue(cell, newValue);
								num_replaced++;
							}
						}
					}
				}
			}

			return num_replaced;
		}


		private void PutValue(Cell cell, DataTable newValue)
		{
			int s_row = cell.Row;
			int s_col = cell.Column;

			//maximun size allowed for rows and columns
			int row_num, col_num;
			// With the block starting at s_row 65000 and 1000 table rows, the sum exceeds 65535,
			// so row_num is cut to the 535 rows left.
			if ((s_row + newValue.Rows.Count) <= 65535) 
				row_num = newValue.Rows.Count; 
			else 
				row_num = 65535 - s_row; 
			// Likewise, a block at column 250 with 10 table columns keeps only 5 of them.
			if ((s_col + newValue.Columns.Count) <= 255) 
				col_num = newValue.Columns.Count; 
			else 
				col_num = 255 - s_col;

			// The matched cell is overwritten by the table's first value, unless that value is
			// null, in which case the placeholder text remains.
			Cells cells = cell.cells;
			for (int r=0; r<row_num; r++)
			{
				DataRow row = newValue.Rows[r];
				for (int c=0; c<col_num; c++)
				{
					DataColumn colum = newValue.Columns[c];

					//ignore the null value
					if (row.IsNull(colum)) 
						continue; 

					// Reached only for non-null values; cells that correspond to null values keep
					// whatever they held before.
					cell = cells[s_row + r, s_col + c];							
					object val = row[colum];
					// Integer types that fit are widened to int and others fall back to double, so
					// each value lands as a bool, int, double, DateTime or string.
					switch (System.Type.GetTypeCode(val.GetType())) 
					{ 
						case TypeCode.Empty:
						case TypeCode.DBNull:
							break;

						case TypeCode.Boolean:
							cell.PutValue((bool)val);
							break;
				
						// A char is stored as its numeric code, so 'A' becomes 65.
						case TypeCode.Char: 
							cell.PutValue((int)((char)val));
							break; 

						case TypeCode.SByte: 
							cell.PutValue((int)((sbyte)val)); 
							break; 

						case TypeCode.Byte: 
							cell.PutValue((int)((byte)val)); 
							break; 

						case TypeCode.Int16: 
							cell.PutValue((int)((short)val)); 
							break; 

						case TypeCode.UInt16: 
							cell.PutValue((int)((ushort)val)); 
							break; 

						case TypeCode.Int32: 
							cell.PutValue((int)val); 
							break; 

						// Unsigned values up to 0x1fffffff go in as int; larger ones go in as
						// double.
						case TypeCode.UInt32: 
							if ((uint)val <= 0x1fffffff)
								cell.PutValue((int)((uint)val));
							else
								cell.PutValue((double)((uint)val)); 
							break; 

						case TypeCode.Int64: 
							// Negative longs within the int range also pass this test; those below
							// the int range are stored as double.
							if ((long)val <= 0x1fffffff && (long)val >= int.MinValue)
								cell.PutValue((int)((long)val));
							else
								cell.PutValue((double)((long)val)); 
							break; 

						case TypeCode.UInt64: 
							if ((ulong)val <= 0x1fffffff)
								cell.PutValue((int)((ulong)val));
							else
								cell.PutValue((double)((ulong)val)); 
							break; 

						case TypeCode.Single: 
							cell.PutValue((double)((float)val)); 
							break; 

						case TypeCode.Double: 
							cell.PutValue((double)val); 
							break; 

						// Converting decimal to double rounds away any digits beyond double
						// precision.
						case TypeCode.Decimal: 
							cell.PutValue((double)((decimal)val)); 
							break; 

						// After the value is written, number format 14 is set on the cell's style.
						case TypeCode.DateTime: 
							cell.PutValue((DateTime)val); 
							Style style = cell.GetStyle();
							style.Number = 14;
							cell.SetStyle(style); 
							break; 

						case TypeCode.String: 
							cell.PutValue((string)val); 
							break; 
						
						// Types whose TypeCode is Object, such as TimeSpan or Guid, are written as
						// their ToString text.
						default:
							cell.PutValue(val.ToString());
							break;				
					}
				}
			}
		}
	}
}
