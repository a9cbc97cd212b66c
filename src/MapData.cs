/*
 * Runs the board of a merge puzzle: tiles dropped into a column fall to the lowest free cell, and
 * connected groups of one type merge into a single tile of the next type. Each change runs
 * allCheck, which finds one group at a time, merges it after a short delay in onUnion, applies
 * gravity and rescans, so chains repeat until no group remains and the combo count is reported.
 * Row 0 is the top: a column is full when its top cell is taken, and the game ends when the whole
 * top row is filled. GameData.pause stays set while a chain is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapData : MonoBehaviour {
    /// <summary>
    /// Indexed list[row][column]; a null cell is empty. TileData.i is the column and ii the row.
    /// </summary>
    public List<List<TileData>> list;
    public uint w = 5;
    public uint h = 5;

    TileData unionTile = null;

    public void Start()
    {
        // Integer division: with w = h = 5 each tile is 128 by 128.
        TileData.TILE_WIDTH = 640 / w;
        TileData.TILE_HEIGHT = 640 / h;
        initMap();
    }

    /// <summary>
    /// Places a new tile in column i and returns it, or null when the column's top cell is already
    /// taken, in which case nothing is rescanned.
    /// </summary>
    public TileData push(int i, uint type)
    {
        // Each drop starts a new chain, so combo counts only merges caused by this tile.
        combo = 0;
        TileData tile = null;
        if (list[0][i] == null)
        {
            // Walks down from the top and stops at the first cell whose lower neighbour is filled.
            // Example: h = 5 with rows 3 and 4 filled, the tile lands in row 2.
            for (int j = 0; j < h - 1; j++)
            {
                if (list[j + 1][i] != null)
                {
                    tile = new TileData();
                    tile.i = i;
                    tile.ii = j;
                    tile.Type = type;
                    list[j][i] = tile;
                    break;
                }
            }
            // No filled cell was found below, so the column is empty and the tile goes to the
            // bottom row.
            if (tile == null) {
                tile = new TileData();
                int j = (int)h - 1;
                tile.i = i;
                tile.ii = j;
                tile.Type = type;
                list[j][i] = tile;
            }
        }
        if (tile != null)
        {
            change();
        }
        
        return tile;
    }


    /// <summary>
    /// Group being built by the flood fill; onUnion reads it 0.3 s after allCheck found it, so it
    /// must still hold that group then.
    /// </summary>
    List<TileData> _selectedMap;

    public void reset()
    {
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null)
                {
                    tile.remove();
                }
            }
        }
        initMap();
    }

    public void gameover()
    {
        uint cnt = 0;
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null && tile.mc)
                {
                    // cnt counts every cell, empty ones too, so the delay follows board position:
                    // row 1, column 2 of a 5-wide board waits 0.7 s.
                    float time = cnt * 0.1f;
                    object[] ar = new object[]{time, tile};
                    StartCoroutine("gameOverFx", ar);
                }
                cnt++;
            }
        }
    }

    IEnumerator gameOverFx(object[] parms)
    {
        float time = (float)parms[0];
        yield return new WaitForSeconds(time);

        TileData data = (TileData)parms[1];
        data.isUnion = true;
        SoundMaster.instance.unionSound(data.Type);
    }

    /// <summary>
    /// Clears up to 12 tiles of the lowest types: they play an effect for about a second, and after
    /// 2 s they are removed and the board settles and rescans.
    /// </summary>
    public void useItem()
    {
        List<TileData> ar = new List<TileData>();
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null)
                {
                    ar.Add(tile);
                }
            }
        }
        // Ascending by type; List.Sort is not stable, so which tiles of an equal type fall inside
        // the first 12 is not fixed.
        ar.Sort(CompareType);

        List<TileData> ar2 = new List<TileData>();
        for (int i = 0; i < 12 && i < ar.Count; i++)
        {
            TileData tile = ar[i];
            ar2.Add(tile);
            Tile tileScript = tile.mc.GetComponent<Tile>();
            UISprite spr = tileScript.fx.GetComponent<UISprite>();
            spr.depth = Tile.depth + 10;
            spr.alpha = 0;
            tileScript.fx.SetActive(true);
            TweenAlpha.Begin(tileScript.fx, 1, 1);
            TweenScale.Begin(tile.mc, 1, new Vector3(0.7f,0.7f,1));
            iTween.RotateTo(tile.mc, iTween.Hash("z", -225, "easeType", "easeOutSine", "time", 1f));
        }

        SoundMaster.instance.useItem1();
        StartCoroutine("onUseItem", ar2);
    }

    IEnumerator onUseItem(List<TileData> ar)
    {
        yield return new WaitForSeconds(2f);
        SoundMaster.instance.useItem2();
        remove(ar);
        tileDown();
        resetMap();
        allCheck();
    }

    public int combo = 0;

    /// <summary>
    /// Orders tiles by ascending type for useItem.
    /// </summary>
    static int CompareType(TileData d1, TileData d2)
    {
        if (d1.Type > d2.Type)
            return 1;
        if (d1.Type < d2.Type)
            return -1;
        return 0;
    }

    /// <summary>
    /// Rebuilds an h-by-w grid of nulls; existing tiles must be removed first, as reset() does.
    /// </summary>
    void initMap()
    {
        list = new List<List<TileData>>();
        for (int i = 0; i < h; i++)
        {
            List<TileData> ar = new List<TileData>();
            for (int j = 0; j < w; j++)
            {
                ar.Add(null);
            }
            list.Add(ar);
        }
        GemGame.instance.initMap();
    }
    void change()
    {
        resetMap();
        allCheck();
        SoundMaster.instance.tock();
    }
    /// <summary>
    /// Clears every tile's selected flag so the next scan can visit all tiles again.
    /// </summary>
    void resetMap()
    {
        _selectedMap = new List<TileData>();
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null)
                {
                    tile.selected = false;
                }
            }
        }
    }
    /// <summary>
    /// Flood fill over the four orthogonal neighbours; i is the column and ii the row here.
    /// </summary>
    void sameCheck(int i, int ii, uint type)
    {
        findSame(i - 1, ii, type);
        findSame(i + 1, ii, type);

        findSame(i, ii - 1, type);
        findSame(i, ii + 1, type);
    }

    /// <summary>
    /// Out-of-range cells, empty cells, other types and already-selected tiles end the recursion,
    /// so each tile joins at most one group per scan.
    /// </summary>
    void findSame(int i, int ii, uint type)
    {
        if (i >= 0 && w > i)
        {
            if (ii >= 0 && h > ii)
            {
                TileData tile = list[ii][i];
                if (tile != null)
                {
                    if (tile.Type == type)
                    {
                        if (!tile.selected)
                        {
                            tile.selected = true;
                            _selectedMap.Add(tile);

                            sameCheck(i, ii, tile.Type);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Tiles whose type is below GameData.type_start are removed and the gaps above them are
    /// closed.
    /// </summary>
    void removeOldTile()
    {
        List<TileData> ar = new List<TileData>();
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null && tile.Type < GameData.type_start)
                {
                    ar.Add(tile);
                }

            }
        }
        remove(ar);
        tileDown();

    }
    /// <summary>
    /// Scans row by row from the top-left corner, and only the first group large enough is merged
    /// per call; onUnion then calls this again, which continues the chain.
    /// </summary>
    void allCheck()
    {
        GameData.pause = true;

        bool notfound = true;
        removeOldTile();

        bool unioning = false;
        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null)
                {
                    if (!tile.selected)
                    {
                        // Each unselected tile starts a new group; tiles already put into an
                        // earlier, too-small group are skipped.
                        _selectedMap = new List<TileData>();
                        _selectedMap.Add(tile);
                        tile.selected = true;
                        sameCheck(j, i, tile.Type);
                        if (_selectedMap.Count >= GameData.getUnionValue())
                        {
                            combo ++;
                            notfound = false;
                            unioning = true;
                            
                            // The coroutine runs later, so the rest of this method still runs in
                            // this frame with unioning set.
                            StartCoroutine("onUnion",combo);
                            break;
                        }
                    }
                }
            }
            if (unioning)
            {
                break;
            }
        }
        // End of a chain: the reaction sound gets the number of merges made, and two or more
        // merges count as a combo, passed on as combo + 1.
        if (!unioning)
        {
            SoundMaster.instance.reaction(combo);
            if (combo >= 2)
            {
                combo++;
                GemGame.instance.onComboFinish(combo);
            }
        }
        // pause is cleared only when no merge is pending and the game is not over; during a chain
        // it stays set until the final scan.
        if (notfound) {
            if (checkGameOver())
            {
                GemGame.instance.SendMessage("onGameOver");
                return;
            }
            GameData.pause = false;
        }
        
    }

    /// <summary>
    /// The 0.3 s delay lets the group be seen before it merges.
    /// </summary>
    IEnumerator onUnion(int _combo)
    {
        yield return new WaitForSeconds(0.3f);

        List<TileData> ar = union(_selectedMap);
        remove(ar);

        tileDown();
        resetMap();
        allCheck();
    }


    /// <summary>
    /// True only when every cell of row 0 is filled.
    /// </summary>
    bool checkGameOver()
    {
        for (int i = 0; i < w; i++)
        {
            if (list[0][i] == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Merges a group into one tile and returns the others for removal. The kept tile is the lowest
    /// in the group, the rightmost on ties: for tiles at (column 1, row 4), (2, 4) and (2, 3) of
    /// type 3, the tile at (2, 4) becomes type 4 and the other two are returned.
    /// </summary>
    List<TileData> union(List<TileData> ar)
    {
        int max_i = 0;
        int max_ii = 0;

        // All tiles in the group share one type, so the first tile's type plus one is the result.
        uint max_type = ar[0].Type + 1;

        for(int i=0 ; i < ar.Count; i++){
            TileData tile = ar[i];
            if (max_ii <= tile.ii)
            {
                max_ii = tile.ii;
            }
        }
        for (int i = 0; i < ar.Count; i++)
        {
            TileData tile = ar[i];
            if (max_ii == tile.ii && max_i <= tile.i)
            {
                max_i = tile.i;
            }
        }

        TileData mergeTile = list[max_ii][max_i];
        for(int i=0 ; i < ar.Count; i++){
            TileData tile = ar[i];
            // Every tile gets the kept tile as merge, including the kept tile itself.
            tile.merge = mergeTile;
        }

       if (mergeTile!=null)
        {
            mergeTile.Type = max_type;
            mergeTile.update();
            mergeTile.isUnion = true;
            unionTile = mergeTile;
            GemGame.instance.updateBG();
            int temp = ar.IndexOf(mergeTile);
            if (temp != -1)
            {
                ar.Remove(mergeTile);
            }
        }

        SoundMaster.instance.unionSound(max_type);
        return ar;
    }


    /// <summary>
    /// Clears each tile's grid cell using its own i and ii, so these must match its place in the
    /// grid.
    /// </summary>
    void remove(List<TileData> ar)
    {
        for (int i = 0; i < ar.Count; i++)
        {
            TileData tile = ar[i];
            tile.die();
            list[tile.ii][tile.i] = null;
        }
    }
    /// <summary>
    /// Visits each column top to bottom, and each time a tile has an empty cell below it, shifts
    /// that column down by one. Example: a column with only row 0 filled calls gravity at rows 1,
    /// 2, 3 and 4 in turn, and the tile ends in row 4 after one pass.
    /// </summary>
    void tileDown()
    {
        for (int i = 0; i < w; i++)      //각 열
        {
            for (int j = 0; j < h - 1; j++)  //각 행
            {
                if (list[j][i] != null && list[j + 1][i] == null)
                {
                    gravity(i, j + 1);
                }
            }
        }
    }
    /// <summary>
    /// Moves every cell above row ii down by one, updating each tile's stored position, then
    /// empties the top cell.
    /// </summary>
    void gravity(int i, int ii)
    {
        for (int j = ii; j > 0; j--)
        {
            TileData tile = list[j - 1][i];
            list[j][i] = tile;
            if (tile != null)
            {
                tile.i = i;
                tile.ii = j;
                tile.update();
            }
        }
        list[0][i] = null;
    }

    /// <summary>
    /// Lists types row by row, separated by commas; empty cells leave nothing between two commas.
    /// </summary>
    public string toString()
    {
        string msg = string.Empty;

        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                TileData tile = list[i][j];
                if (tile != null)
                {
                    msg += list[i][j].Type;
                }
                msg += ",";
            }
        }
        return msg;
    }

    public void toString2()
    {
        if (_selectedMap != null)
        {
            string msg = string.Empty;
            for (int i = 0; i < _selectedMap.Count; i++)
            {
                TileData tile = _selectedMap[i];
                if (tile != null)
                {
                    msg += "[" + tile.i + "," + tile.ii + "]";
                }
                msg += ",";
            }
        }
    }
}
