/*
 * A grid position; two instances are equal when both row and col match.
 */
using System;

public class RowCol : IEquatable<RowCol>
{
	public int row;

	public int col;

	public RowCol(int row, int col)
	{
		this.row = row;
		this.col = col;
	}

	public bool Equals(RowCol other)
	{
		return this.row == other.row && this.col == other.col;
	}
}
