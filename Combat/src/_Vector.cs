using System;

/// <summary>
/// A grid position: column (x) and row (y). Distances are Manhattan; bit d-1 of an attack range mask
/// stands for distance d.
/// </summary>
public class _Vector
{
    public int column;
    public int row;

    public _Vector(int column, int row)
    {
        this.column = column;
        this.row = row;
    }

    public static _Vector operator +(_Vector a, _Vector b)
    {
        return new _Vector(a.column + b.column, a.row + b.row);
    }

    public static _Vector operator -(_Vector a, _Vector b)
    {
        return new _Vector(a.column - b.column, a.row - b.row);
    }

    public int Distance(_Vector other)
    {
        return Math.Abs(column - other.column) + Math.Abs(row - other.row);
    }

    // The distance as a range bit: 1 << (d-1), 0 for the same cell.
    public int BDistance(_Vector other)
    {
        int d = Distance(other);
        return d == 0 ? 0 : 1 << (d - 1);
    }

    public bool InScope(_Vector other, int atkR)
    {
        return (BDistance(other) & atkR) != 0;
    }

    // A unit step: the sign of each axis.
    public _Vector ToDirection()
    {
        return new _Vector(Math.Sign(column), Math.Sign(row));
    }
}
