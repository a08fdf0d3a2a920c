/*
 * Stores the board as a size-by-size Tile array indexed [x, y], where null marks an empty cell.
 * The constructor either builds an all-null board or copies a previous state into new Tiles that
 * keep only position and value. Queries go through cellContent, which returns null outside the
 * board, so cellAvailable reports out-of-bounds cells as available and callers must test
 * withinBounds first. clone, unlike fromState, also copies each tile's previous position and merge
 * sources.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Grid
{
    private int _size;
    private Tile[,] _cells;

    public Grid(int size, Tile[,] previousState)
    {
        _size = size;
        _cells = previousState != null ? fromState(previousState) : empty();
    }

    public Tile[,] empty()
    {
        Tile[,] cells = new Tile[_size, _size];
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                cells[x, y] = null;
            }
        }
        return cells;
    }


    /// <summary>
    /// state must be at least _size by _size, or indexing it throws.
    /// </summary>
    public Tile[,] fromState(Tile[,] state)
    {
        Tile[,] cells = new Tile[_size, _size];
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = state[x, y];
                cells[x, y] = tile != null ? new Tile(tile.position(), tile.value) : null;
            }
        }

        return cells;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so with 3 free cells the index is 0,
    /// 1 or 2; a full board gives the off-board marker (-1, -1).
    /// </summary>
    public Vector2 randomAvailableCell()
    {
        ArrayList cells = availableCells();
        if (cells.Count > 0)
        {
            return (Vector2) cells[Random.Range(0, cells.Count)];
        }

        return new Vector2(-1, -1);
    }

    public ArrayList availableCells()
    {
        ArrayList cells = new ArrayList();
        // Free cells are collected column by column, x outer and y inner.
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = _cells[x, y];
                if (tile == null)
                {
                    cells.Add(new Vector2(x, y));
                }
            }
        }

        return cells;
    }

    // Indicates whether any cells are available.    
    public bool cellsAvailable()
    {
        return availableCells().Count > 0 ? true : false;
    }

    public bool cellAvailable(Vector2 cell)
    {
        return !cellOccupied(cell);
    }

    public bool cellOccupied(Vector2 cell)
    {
        return cellContent(cell) == null ? false : true;
    }
    
    public Tile cellContent(Vector2 cell)
    {
        if (withinBounds(cell))
        {
            return _cells[(int) cell.x, (int) cell.y];
        }

        return null;
    }

    public bool withinBounds(Vector2 position)
    {
        return position.x >= 0 && position.x < _size
                               && position.y >= 0 && position.y < _size;
    }

    /// <summary>
    /// Writes the tile at its own coordinates and overwrites whatever was there.
    /// </summary>
    public void insertTile(Tile tile)
    {
        _cells[tile.x, tile.y] = tile;
    }

    /// <summary>
    /// Clears the cell at the tile's current coordinates, so it must run before the tile's position
    /// is changed.
    /// </summary>
    public void removeTile(Tile tile)
    {
        _cells[tile.x, tile.y] = null;
    }

    public int size
    {
        get { return _size; }
        set { _size = value; }
    }

    public Tile[,] cells
    {
        get { return _cells; }
        set { _cells = value; }
    }

    /// <summary>
    /// The empty board built by the constructor is immediately replaced by deep copies made with
    /// Tile.clone.
    /// </summary>
    public Grid clone()
    {
        Grid grid = new Grid(size, null);
        Tile[,] gridCells = new Tile[_size, _size];
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = _cells[x, y];
                gridCells[x, y] = tile != null ? tile.clone() : null;
            }
        }

        grid.cells = gridCells;
        return grid;
    }
}
