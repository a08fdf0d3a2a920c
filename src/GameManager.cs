using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Holds the whole game state. Tiles are read and written through Grid.cells[x, y], where y = -1 is
/// the up direction.
/// </summary>
[Serializable]
public class GameManager
{
    private int _size; // Size of the grid
    private int _startTiles;
    private Grid _grid;
    private int _score;
    private bool _over;
    private bool _won;
    private int _maxValue;
    private int _nextValue;
    private int _moves;
    private bool _moved;
    private Vector2 _newTilePosition;

    /**
     * Constructor
     * @param size: the grid size
     */
    public GameManager(int size)
    {
        _size = size;
        setup();
    }

    public void restart()
    {
        setup();
    }

    /***
     * Resets the game state and adds the starting tiles.
     */
    public void setup()
    {
        _grid = new Grid(_size, null);
        _score = 0;
        _maxValue = 0;
        _moves = 0;
        _over = false;
        _moved = true;
        _won = false;
        // This value is drawn again in addStartTiles once the 1 and 2 are placed, so that sub()
        // counts them.
        _nextValue = getRandomValue();
        // Rounding a float in [2, 4] gives 2, 3 or 4. A 3 is about twice as likely as a 2 or a 4,
        // because it covers [2.5, 3.5].
        _startTiles = (int) Mathf.Round(Random.Range(2f, 4f));
        _newTilePosition = new Vector2(-1, -1);
        addStartTiles();
    }

    /***
     * Add all tiles that start the game.
     */
    public void addStartTiles()
    {
        // It is 2, 3 or 4.
        if (_startTiles == 2)
        {
            // Every game starts with exactly one 1 and one 2, placed in random empty cells.
            addFirstTiles(1);
            addFirstTiles(2);
            _nextValue = getRandomValue();
        }
        else
        {
            // Otherwise there are the tiles 1 and 2, and the rest are random ones
            addFirstTiles(1);
            addFirstTiles(2);
            _nextValue = getRandomValue();
            for (int i = 0; i < (_startTiles - 2); i++)
            {
                addNextTile();
            }

            // addNextTile recorded the last extra tile as new, so this clears that mark; no start
            // tile is shown as new.
            _newTilePosition = new Vector2(-1, -1);
        }
    }

    // This function counts the tiles equal 1 minus the tiles equal 2.
    // When there are more tiles equal 1 than tiles equal 2, the next small tile will be a 2,
    // otherwise it will be a 1.
    public int sub()
    {
        // Example: three 1s and one 2 give 2, so the next small tile is a 2.
        int sub = 0;
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = _grid.cells[x, y];
                if (tile != null)
                {
                    if (_grid.cells[x, y].value == 1)
                    {
                        sub++;
                    }
                    else if (_grid.cells[x, y].value == 2)
                    {
                        sub--;
                    }
                }
            }
        }

        return sub;
    }

    // This function will generate the tile value randomly. We need to make sure that the value must be 1, 2 or 3.
    // The probability of 3 is 0.8; otherwise the value is 1 or 2, depending on sub().
    public int getRandomValue()
    {
        float mRandom = Random.value;
        // Random.value lies in [0, 1], so a small tile comes about one time in five.
        if (mRandom < 0.2f)
        {
            return (sub() > 0) ? 2 : 1;
        }

        return 3;
    }

    /***
     * This function will generate the value for the First tile of the game which show value equal 1, 2 or 3.
     * @value: the value of the tile.
     */
    public void addFirstTiles(int value)
    {
        if (_grid.cellsAvailable())
        {
            Tile tile = new Tile(_grid.randomAvailableCell(), value);
            _grid.insertTile(tile);
        }
    }

    /***
     * This function is used to add a tile after finishing each movement.
     */
    public void addNextTile()
    {
        if (_grid.cellsAvailable())
        {
            // The previewed value is used, and a fresh preview is drawn only after it. On a full
            // grid neither the position nor the preview changes.
            int value = _nextValue;
            _newTilePosition = _grid.randomAvailableCell();
            Tile tile = new Tile(_newTilePosition, value);

            _grid.insertTile(tile);
            _nextValue = getRandomValue();
        }
    }

    /***
     * This function clears the merge information and saves the position of each tile
     * at the start of each movement.
     */
    public void prepareTiles()
    {
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = _grid.cells[x, y];
                if (tile != null)
                {
                    // This must run before the traversal, because move() refuses to merge into a
                    // tile whose mergedFrom is set. That keeps each tile to one merge per move.
                    tile.mergedFrom = null;
                    tile.savePosition();
                }
            }
        }
    }

    /***
     * This function removes the tile from its old cell,
     * the new tile inserted position will be the @cell position.
     */
    public void moveTile(Tile tile, Vector2 cell)
    {
        // The old cell is cleared before the new one is set. If the destination is the same cell,
        // the tile ends up back in place instead of being erased.
        _grid.cells[tile.x, tile.y] = null;
        _grid.cells[(int) cell.x, (int) cell.y] = tile;
        tile.updatePosition(cell);
    }

    /***
     * This function is one of the core function of the game.
     * The user will Move the Tiles Up/Down/Left/Right.
     * We have to check whether the tile can be moved or not.
     * If the tiles can be moved, the function is prepared to add new tile
     * If the tiles can not move, we set a point off the Grid as (-1,-1)
     */
    public void move(int direction)
    {
        Vector2 vector = getVector(direction);
        ArrayList[] traversals = buildTraversals(vector);
        // Set to true only when some tile ends in a different cell than it started.
        _moved = false;
        prepareTiles();

        // Start traversing which tile that is Available and which tile is occupied.
        // The X-axis is traversed in the outer loop and the Y-axis in the inner loop,
        // each in the order given by the direction.
        for (int xx = 0; xx < traversals[0].Count; xx++)
        {
            int x = (int) traversals[0][xx];
            for (int yy = 0; yy < traversals[1].Count; yy++)
            {
                int y = (int) traversals[1][yy];

                // realize the x-axis and y-axis that tiles are available, then finding the current tile and the forward one
                // to see whether the movement can be appended or not.
                Vector2 cell = new Vector2(x, y);
                Tile tile = _grid.cellContent(cell);
                if (tile != null)
                {
                    bool merged = false;

                    // Find the final cell the block can achieve and get its value
                    Vector2[] farthest = findFarthestPosition(cell, vector);
                    Tile nextTile = _grid.cellContent(farthest[1]);
                    // nextTile may be out of bounds, which gives null. A tile created by a merge
                    // this move has mergedFrom set and cannot merge again.
                    if (nextTile != null && nextTile.mergedFrom == null)
                    {
                        // Check whether the tiles can be merged or not
                        // If the first block has the value >= 3
                        // - if the final cell is the same value, the result will be added.
                        // - if the final cell is not the same value, the result will not be merged.
                        // If 2 tiles are 1 and 2, the result - 3
                        // If 2 tiles are 2 and 1, the result - 3
                        if ((tile.value >= 3 && nextTile.value == tile.value) ||
                            nextTile.value + tile.value == 3)
                        {
                            // Merge 2 tiles
                            Tile mergedTile = new Tile(farthest[1], tile.value + nextTile.value);
                            mergedTile.mergedFrom = new Tile[2] {tile, nextTile};

                            // This overwrites nextTile's cell with the merged tile. The moving
                            // tile's old cell is cleared next, while its x and y still point
                            // there.
                            _grid.insertTile(mergedTile);
                            _grid.removeTile(tile);

                            // Convert the position of the tile
                            tile.updatePosition(farthest[1]);
                            // The score grows by the new tile's value, e.g. 12 for 6 + 6.
                            _score += mergedTile.value; // Score will be increased
                            merged = true;
                        }
                    }

                    // Do not merge
                    if (!merged)
                    {
                        moveTile(tile, farthest[0]);
                    }

                    // If the final position differs from the previous one, the tile has moved.
                    if (!positionsEqual(cell, tile))
                    {
                        // A merge also counts, since the tile now sits at farthest[1].
                        _moved = true;
                    }
                }
            }
        }

        if (_moved)
        {
            // Only a move that changed the board adds a tile and counts toward moves.
            addNextTile(); // ADD a NEW TILE
            _moves++;
        }
        else
        {
            // (-1, -1) means no new tile appeared on this move.
            _newTilePosition = new Vector2(-1, -1);
        }

        // If no moves are available, the game is OVER.
        if (!movesAvailable())
        {
            // Game over is checked after every move, including moves that changed nothing.
            _over = true;
            _newTilePosition = new Vector2(-1, -1);
        }

        // maxValue only grows; setup() is the only place that resets it.
        updateMaxValue();
    }

    /** @param
     * 0:UP
     * 1:RIGHT
     * 2:DOWN
     * 3:LEFT
     */
    public Vector2 getVector(int direction)
    {
        // Up is y - 1, so row 0 is the top. Any other direction returns the zero vector.
        switch (direction)
        {
            case 0:
                return new Vector2(0, -1);
            case 1:
                return new Vector2(1, 0);
            case 2:
                return new Vector2(0, 1);
            case 3:
                return new Vector2(-1, 0);
        }

        return default(Vector2);
    }

    /* We have to traverse the tile in 2 cases, if we move RIGHT/DOWN, we have to traverse the BOTTOM -> TOP first
     * if we move UP/LEFT, we have to traverse the TOP -> BOTTOM first
     */
    public ArrayList[] buildTraversals(Vector2 vector)
    {
        ArrayList[] traversals = new ArrayList[2];
        traversals[0] = new ArrayList();
        traversals[1] = new ArrayList();

        for (int x = 0; x < _size; x++)
        {
            traversals[0].Add(x);
            traversals[1].Add(x);
        }

        // Tiles nearest the destination edge are processed first, so they settle before the tiles
        // behind them. Example: moving right on a size of 4 visits x in the order 3, 2, 1, 0.
        if (vector.x == 1)
        {
            traversals[0].Reverse();
        }

        if (vector.y == 1)
        {
            traversals[1].Reverse();
        }

        return traversals;
    }

    /* Finding the last block can achieved after moving.
     * @param:
     * - cell:  represent the current tile
     * - vector - represent the direction of the movement
     * while the next block is inside the grid and available, we keep stepping in the direction.
     * This function return an array that contains the farthest available cell and the cell after it.
     */
    public Vector2[] findFarthestPosition(Vector2 cell, Vector2 vector)
    {
        // Returns the last empty cell (or the start cell) and the first blocking cell, which may
        // be off the grid. Example: from (0,1) moving right, with (3,1) occupied, the result is
        // [(2,1), (3,1)].
        Vector2 previous;

        // Progress the next available block.
        do
        {
            previous = cell;
            cell = new Vector2(previous.x + vector.x, previous.y + vector.y);

        } while (_grid.withinBounds(cell) && _grid.cellAvailable(cell));

        // Return an array contain the current cell and the final forward after moving.
        Vector2[] array = new Vector2[2];
        array[0] = previous;
        array[1] = cell;

        return array;
    }

    /* This function check whether any move is still possible.
     * A move is possible if there is an available block or there are two neighbouring tiles that can be merged.
     */
    public bool movesAvailable()
    {
        return _grid.cellsAvailable() || tileMatchesAvailable();
    }

    /* This function check whether there are two neighbouring tiles that can be merged:
     * 1-2, 2-1
     * OR two same tiles with the value >= 3
     */
    public bool tileMatchesAvailable()
    {
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = _grid.cellContent(new Vector2(x, y));
                if (tile != null)
                {
                    for (int direction = 0; direction < 4; direction++)
                    {
                        Vector2 vector = getVector(direction);
                        Vector2 cell = new Vector2(x + vector.x, y + vector.y);
                        // Neighbours off the grid give null and are skipped.
                        Tile other = _grid.cellContent(cell);
                        if (other != null)
                        {
                            if (other.value + tile.value == 3
                                || (other.value == tile.value && tile.value >= 3))
                            {
                                return true; // These two tiles can be merged.
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    /*
     * This function simply check whether the position of the tile is the same as the cell or not.
     */
    public bool positionsEqual(Vector2 cell, Tile tile)
    {
        return cell.x == tile.x && cell.y == tile.y;
    }

    public int size
    {
        get { return _size; }
        set { _size = value; }
    }

    public int startTiles
    {
        get { return _startTiles; }
        set { _startTiles = value; }
    }

    public Grid grid
    {
        get { return _grid; }
        set { _grid = value; }
    }

    public int score
    {
        get { return _score; }
        set { _score = value; }
    }

    public bool over
    {
        get { return _over; }
        set { _over = value; }
    }

    public bool won
    {
        get { return _won; }
        set { _won = value; }
    }

    public int maxValue
    {
        get { return _maxValue; }
        set { _maxValue = value; }
    }

    public int nextValue
    {
        get { return _nextValue; }
        set { _nextValue = value; }
    }

    public int moves
    {
        get { return _moves; }
        set { _moves = value; }
    }

    public Vector2 newTilePosition
    {
        get { return _newTilePosition; }
        set { _newTilePosition = value; }
    }

    public bool moved
    {
        get { return _moved; }
        set { _moved = value; }
    }

    public void updateMaxValue()
    {
        for (int x = 0; x < _size; x++)
        {
            for (int y = 0; y < _size; y++)
            {
                Tile tile = _grid.cells[x, y];
                if (tile != null)
                {
                    if (tile.value > _maxValue)
                    {
                        _maxValue = tile.value;
                    }
                }
            }
        }
    }

    public GameManager clone()
    {
        // The constructor runs setup(), which draws from UnityEngine.Random and builds a grid that
        // the initializer then replaces.
        return new GameManager(_size)
        {
            grid = grid.clone(),
            score = score,
            maxValue = maxValue,
            moves = moves,
            over = over,
            moved = moved,
            won = won,
            nextValue = nextValue,
            startTiles = startTiles,
            newTilePosition = new Vector2(newTilePosition.x, newTilePosition.y)
        };
    }
}
