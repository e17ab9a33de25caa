/*
 * Represents one node of a parsed formula tree. Each node holds a token byte array, a label, a
 * description, an integer tag and a node type, plus links to a parent and a list of children.
 * AddChild appends a node and sets its parent back-link. AddChildArray instead appends a jagged
 * array of nodes as one entry and sets no parent, so the children list can mix element types. The
 * token tests read only the first token byte, and GetResultClass walks the children to derive a
 * class code from them.
 */
using System;
using System.Collections;
using Aspose.Cells;

namespace App.Formatting.Tokens
{
	internal class FormulaNode
	{
		internal FormulaNode()
		{
		}

		internal FormulaNode(Aspose.Cells.WorksheetCollection worksheetCollection)
		{
			this.worksheets = worksheetCollection;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsParenToken()
		{
			// Only the first byte is tested, so a non-null but empty token array throws
			// IndexOutOfRangeException here.
			return this.tokens != null && this.tokens[0] == 22;
		}

		internal void AddChild(FormulaNode child)
		{
			if (this.children == null)
			{
				this.children = new ArrayList();
			}
			this.children.Add(child);
			// Index and GetParent depend on this back-link being set.
			child.parent = this;
		}

		internal void AddChildArray(FormulaNode[][] childArray)
		{
			if (this.children == null)
			{
				this.children = new ArrayList();
			}
			// The whole jagged array becomes a single entry. Code that reads children must allow
			// for non-FormulaNode entries, as GetResultClass does with its "as" cast.
			this.children.Add(childArray);
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string GetLabel()
		{
			return this.label;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetLabel(string value)
		{
			this.label = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal FormulaNode GetParent()
		{
			return this.parent;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetParent(FormulaNode value)
		{
			this.parent = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal ArrayList GetChildren()
		{
			return this.children;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetChildren(ArrayList value)
		{
			this.children = value;
		}

		internal int Index
		{
			get
			{
				// Index is a linear search of the parent's children by reference, returning -1
				// when this node is not among them. On a root node the parent is null, so this
				// throws NullReferenceException.
				for (int i = 0; i < this.parent.GetChildren().Count; i++)
				{
					if (this.parent.GetChildren()[i] == this)
					{
						return i;
					}
				}
				return -1;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal byte[] GetTokens()
		{
			return this.tokens;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetTokens(byte[] value)
		{
			this.tokens = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal bool IsReferenceToken()
		{
			if (this.tokens != null && (this.tokens[0] == 15 || this.tokens[0] == 16 || this.tokens[0] == 17))
			{
				return true;
			}
			return false;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal int GetResultClass()
		{
			// The first FormulaNode child that has tokens usually decides the result. A child in
			// the 15–17 group recurses and returns its result unless that result is 6, in which
			// case the scan goes on. For example, children [array entry, node with first byte 42]
			// skip the array entry and return 7.
			for (int i = 0; i < this.children.Count; i++)
			{
				FormulaNode child = this.children[i] as FormulaNode;
				if (child != null && child.tokens != null)
				{
					switch (child.tokens[0])
					{
						case 15:
						case 16:
						case 17:
							{
								int result = child.GetResultClass();
								if (result != 6)
								{
									return result;
								}
								break;
							}
						case 28:
						case 42:
						case 43:
						case 60:
						case 61:
						case 74:
						case 75:
						case 92:
						case 93:
						case 106:
						case 107:
						case 124:
						case 125:
							return 7;
						case 33:
						case 34:
						case 35:
						case 57:
						case 58:
						case 59:
						case 65:
						case 66:
						case 67:
						case 89:
						case 90:
						case 91:
						case 97:
						case 98:
						case 99:
						case 121:
						case 122:
						case 123:
							return 9;
						default:
							// Any first byte outside the listed groups stops the scan at once with
							// 6.
							return 6;
					}
				}
			}
			return 6;
		}

		internal FormulaNodeType Type
		{
			get
			{
				return this.nodeType;
			}
			set
			{
				this.nodeType = value;
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal int GetTag()
		{
			return this.Tag;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal void SetTag(int value)
		{
			this.Tag = value;
		}

		private Aspose.Cells.WorksheetCollection worksheets;

		private string label;

		internal string Description;

		private FormulaNode parent;

		private ArrayList children;

		private byte[] tokens;

		internal int Tag;

		/// <summary>
		/// Nodes start with const_1 until Type is assigned.
		/// </summary>
		private FormulaNodeType nodeType = FormulaNodeType.const_1;
	}
}
