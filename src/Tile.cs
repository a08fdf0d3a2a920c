/*
 * Holds one tile's integer cell coordinates, its value, the position saved at the start of a move
 * and the tiles it was merged from.
 */
using System;
using UnityEngine;

[Serializable]
public class Tile
{
    private int _x;
    private int _y;
    private int _value;
    private Vector2 _previousPosition;
    private Tile[] _mergedFrom;
    
    public Tile(Vector2 position, int value)
    {
        _x = (int) position.x;
        _y = (int) position.y;
        _value = value;
        // (-1, -1) means no position has been saved yet.
        _previousPosition = new Vector2(-1, -1);
        _mergedFrom = null; // Tracks tiles that merged together.
    }

    public void savePosition()
    {
        _previousPosition = new Vector2(_x, _y);
    }

    /// <summary>
    /// Float coordinates are truncated by the int cast, so 2.7 becomes 2.
    /// </summary>
    public void updatePosition(Vector2 position)
    {
        _x = (int) position.x;
        _y = (int) position.y;
    }

    public Vector2 position()
    {
        return new Vector2(_x, _y);
    }

    public int x
    {
        get { return _x; }
        set { _x = value; }
    }

    public int y
    {
        get { return _y; }
        set { _y = value; }
    }

    public int value
    {
        get { return _value; }
        set { _value = value; }
    }

    public Vector2 previousPosition
    {
        get { return _previousPosition; }
        set { _previousPosition = value; }
    }

    public Tile[] mergedFrom
    {
        get { return _mergedFrom; }
        set { _mergedFrom = value; }
    }

    /// <summary>
    /// Copies recursively, so each merge source is itself cloned along with its own merge sources.
    /// </summary>
    public Tile clone()
    {
        Tile tile = new Tile(new Vector2(_x, _y), _value);
        tile.previousPosition = new Vector2(previousPosition.x, previousPosition.y);
        if (mergedFrom != null)
        {
            Tile[] mergedFromClone = new Tile[mergedFrom.Length];
            for (int i = 0; i < mergedFrom.Length; i++)
            {
                mergedFromClone[i] = mergedFrom[i].clone();
            }

            tile.mergedFrom = mergedFromClone;
        }

        return tile;
    }
}
