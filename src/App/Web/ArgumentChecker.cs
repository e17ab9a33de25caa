/*
 * Answers where a parsed formula node or a cell sits relative to its surroundings, through static
 * methods that share no state. IsReferenceInConditional walks from a FormulaNode up through its
 * parents and judges, from the node's leading tokens and from the enclosing function's label and
 * argument position, whether the reference is used in a conditional or criteria role.
 * IntersectCellWithRange maps a cell onto a rectangular range and projects it onto a single row or
 * column when it lies outside. IsWithinSumProduct reports whether a node is INDEX's first argument
 * or has a SUMPRODUCT ancestor.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Web
{
    internal class ArgumentChecker
    {
        public ArgumentChecker()
        {
        }
        /// <summary>
        /// Returns true for a node that is null or has no parent. Otherwise it works in two stages.
        /// While inCondition is false, the node's own tokens or its position under IF or VLOOKUP
        /// may switch it on or settle the answer. Once inCondition is set, the parent's function
        /// label and the node's argument index decide the result, recursing upward through nested
        /// IF arguments.
        /// </summary>
        internal static bool IsReferenceInConditional(FormulaNode node, bool inCondition)
        {
            bool flag = false;
            if (node != null && node.GetParent() != null)
            {
                if (!inCondition)
                {
                    bool checkParent = false;
                    // The listed codes switch inCondition on directly; code 0x18 does so only when
                    // the second token is 7 or 0x19. Any other code falls through to the parent
                    // check.
                    switch (node.GetTokens()[0])
                    {
                        case 0x18:
                            if ((node.GetTokens()[1] == 7) || (node.GetTokens()[1] == 0x19))
                            {
                                inCondition = true;
                            }
                            break;

                        case 0x45:
                        case 0x4d:
                        case 0x59:
                        case 0x5b:
                            inCondition = true;
                            break;

                        default:
                            checkParent = true;
                            break;
                    }
                    if (checkParent)
                    {
                        switch (node.GetParent().Type)
                        {
                            case FormulaNodeType.Item3:
                            case FormulaNodeType.Item4:
                            case FormulaNodeType.Item5:
                                {
                                    string label = node.GetParent().GetLabel();
                                    if (label == "IF")
                                    {
                                        // Only a reference outside IF's first argument climbs up
                                        // to ask whether the IF itself sits in a conditional
                                        // position. A reference in the first argument leaves
                                        // inCondition false and so returns false.
                                        if (node.GetParent().GetChildren()[0] != node)
                                        {
                                            return IsReferenceInConditional(node.GetParent(), true);
                                        }
                                    }
                                    else if ((label == "VLOOKUP") && (node.GetParent().GetChildren()[2] == node))
                                    {
                                        // A reference in VLOOKUP's third argument (index 2) counts
                                        // even though no condition was set.
                                        return true;
                                    }
                                    break;
                                }
                        }
                    }
                }
                // Without a conditional signal from the stage above, the answer is false.
                if (!inCondition)
                {
                    return flag;
                }
                switch (node.GetParent().Type)
                {
                    case FormulaNodeType.Item3:
                    case FormulaNodeType.Item4:
                    case FormulaNodeType.Item5:
                        {
                            string functionName = node.GetParent().GetLabel();
                            switch (functionName)
                            {
                                // Any reference passed straight to these test functions counts.
                                case "ISBLANK":
                                case "ISERROR":
                                case "ISERR":
                                    flag = true;
                                    break;

                                case "IF":
                                    if (node.GetParent().GetChildren()[0] == node)
                                    {
                                        // In IF's first argument the result is true only when the
                                        // IF node's first token is 0x22; in a later argument the
                                        // question moves up to the IF node itself.
                                        if (node.GetParent().GetTokens()[0] == 0x22)
                                        {
                                            flag = true;
                                        }
                                    }
                                    else
                                    {
                                        flag = IsReferenceInConditional(node.GetParent(), inCondition);
                                    }
                                    break;

                                case "RANK":
                                case "VLOOKUP":
                                    // Counts the first argument, and also the fourth when at least
                                    // four are present; the count check keeps the index from
                                    // running past a three-argument call.
                                    if ((node.GetParent().GetChildren()[0] == node) || ((node.GetParent().GetChildren().Count >= 4) && (node.GetParent().GetChildren()[3] == node)))
                                    {
                                        flag = true;
                                    }
                                    break;

                                case "SUMIF":
                                case "COUNTIF":
                                case "AVERAGEIF":
                                case "_xlfn.SUMIF":
                                case "_xlfn.COUNTIF":
                                case "_xlfn.AVERAGEIF":
                                    // Only the second argument (index 1) counts, which in Excel's
                                    // argument order is the criteria.
                                    if (node.GetParent().GetChildren()[1] == node)
                                    {
                                        return true;
                                    }
                                    break;

                                case "COUNTIFS":
                                case "_xlfn.COUNTIFS":
                                    {
                                        // Odd indexes hold the criteria of each range and criteria
                                        // pair; for example, in COUNTIFS(A:A,x,B:B,y) positions 1
                                        // and 3 count.
                                        for (int j = 0; j < node.GetParent().GetChildren().Count; j++)
                                        {
                                            if ((node.GetParent().GetChildren()[j] == node) && ((j % 2) == 1))
                                            {
                                                return true;
                                            }
                                        }
                                        break;
                                    }
                                case "SUMIFS":
                                case "_xlfn.SUMIFS":
                                case "AVERAGEIFS":
                                case "_xlfn.AVERAGEIFS":
                                    {
                                        // The sum or average range takes index 0, so the pairs
                                        // shift by one and criteria sit at even indexes from 2;
                                        // for example, positions 2 and 4 in SUMIFS(S,A,x,B,y).
                                        for (int k = 2; k < node.GetParent().GetChildren().Count; k++)
                                        {
                                            if ((node.GetParent().GetChildren()[k] == node) && ((k % 2) == 0))
                                            {
                                                return true;
                                            }
                                        }
                                        break;
                                    }
                                // Any argument of these text functions counts, whatever its index.
                                case "LEN":
                                case "FIND":
                                case "MID":
                                case "RIGHT":
                                case "SEARCH":
                                case "LEFT":
                                    return true;
                            }
                            break;
                        }
                    // A parent of either of these node types counts regardless of argument
                    // position.
                    case FormulaNodeType.Item2:
                    case FormulaNodeType.Item6:
                        flag = true;
                        break;
                }
                return flag;
            }
            flag = true;
            return flag;
        }
        /// <summary>
        /// Returns the cell's own row and column when they lie inside the inclusive range, and a
        /// null cell is treated as row 0, column 0. Otherwise the cell is projected onto a one-row
        /// or one-column range, and null is returned when no projection applies.
        /// </summary>
        internal static int[] IntersectCellWithRange(Cell cell, int startRow, int startColumn, int endRow, int endColumn)
        {
            int[] position = new int[2];
            if (cell != null)
            {
                position[0] = cell.Row;
                position[1] = cell.Column;
            }
            if (((position[0] >= startRow) && (position[0] <= endRow)) && ((position[1] >= startColumn) && (position[1] <= endColumn)))
            {
                return position;
            }
            // For a single-row range the cell's column must fall inside the range, and the row is
            // replaced; for example, cell (5,2) against rows 1..1 and columns 0..4 gives (1,2). A
            // one-cell range always yields that cell.
            if (startRow == endRow)
            {
                if (startColumn == endColumn)
                {
                    position[0] = startRow;
                    position[1] = startColumn;
                    return position;
                }
                if ((position[1] < startColumn) || (position[1] > endColumn))
                {
                    return null;
                }
                position[0] = startRow;
                return position;
            }
            // A single-column range likewise keeps the cell's row when it lies within the rows and
            // replaces the column. A range more than one cell wide and tall yields null.
            if (((startColumn == endColumn) && (position[0] >= startRow)) && (position[0] <= endRow))
            {
                position[1] = startColumn;
                return position;
            }
            return null;
        }
        /// <summary>
        /// Returns true when the node is INDEX's first argument, or when any ancestor of type Item3
        /// has the label SUMPRODUCT. The walk stops at the root and then returns false.
        /// </summary>
        internal static bool IsWithinSumProduct(FormulaNode node)
        {
            if ((node.GetParent() != null) && (node.GetParent().GetLabel() == "INDEX"))
            {
                if (node.GetParent().GetChildren()[0] == node)
                {
                    return true;
                }
            }
            // Each pass replaces node with its parent, so the starting node's own label is never
            // tested in this loop.
            while (node.GetParent() != null)
            {
                node = node.GetParent();
                if (node.Type == FormulaNodeType.Item3)
                {
                    string label;
                    if (((label = node.GetLabel()) != null) && (label == "SUMPRODUCT"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
