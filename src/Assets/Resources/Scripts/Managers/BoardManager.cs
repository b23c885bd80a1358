/*
 * Builds and runs a grid tactics board. SetupScene reads a terrain grid and two unit grids from
 * text assets, links each cell's vertex to its four neighbours, and creates the tile and unit
 * sprites under one "Board" object. The input-facing methods move a cursor, select a player-1
 * unit, highlight its move or attack area, move it, and resolve combat with a possible
 * counterattack. The enemyTurn coroutine drives one player-2 unit: it finds reachable cells with a
 * cost-limited search, then either attacks the best target or moves at random. unitSelected and
 * startPosition are shared state, set on selection and cleared by freeUnitSelected or endUnitTurn;
 * combat and the damage helpers read unitSelected, so it must be set before they run.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using AssemblyCSharp;
using UnityEngine;

public class BoardManager : MonoBehaviour
{

    /// <summary>
    /// One grid square: its tile, two overlay objects (index 0 used for move areas, 1 for attack
    /// areas) and a graph vertex for path search. As a struct it is copied, and List.Contains or
    /// HashSet compare copies field by field, so two copies of the same Map entry are equal.
    /// </summary>
    public struct Cell
    {
        public Tile tile;
        public GameObject[] highlightLayers;
        public Vertex vertex;

    }
    /// <summary>
    /// Board width and height, both set by readMapFile.
    /// </summary>
    public int Columns;
    public int Rows;

    /// <summary>
    /// Indexed [x column, y row], and row 0 is the last line of the map file, so y grows upward as
    /// in world space.
    /// </summary>
    public Cell[,] Map;

    public GameObject[] floorTiles;
    public GameObject[] unitSprites;

    /// <summary>
    /// Units still alive for each side; deleteUnitFromPlayer removes a unit when it dies.
    /// </summary>
    public List<Unit> player1Units;
    public List<Unit> player2Units;

    public GameObject cursor;
    public GameObject[] highlightedTiles;

    private Transform boardHolder;
    [HideInInspector] private System.Random random = new System.Random();

    public AudioClip select;
    public AudioClip cancel;
    public AudioClip die;
    public AudioClip attack;
    public AudioClip cursorMoveSound;
    [HideInInspector] public Unit unitSelected;
    /// <summary>
    /// Tile the selected unit stood on when it was first selected; returnSelectedUnitToStartingTile
    /// moves the unit back here.
    /// </summary>
    [HideInInspector] private Tile startPosition;
    public TextAsset mapFile;
    public TextAsset enemyUnits;
    public TextAsset allyUnits;



    /// <summary>
    /// Turns a tile's terrain type into an index into floorTiles; an unknown type gives -1, which
    /// terrainSetup would then use as an array index.
    /// </summary>
    private int terrainFactory(Tile t)
    {

        if (t.Terrain.Type == "plain") return 0;
        else if (t.Terrain.Type == "forest") return 1;
        else if (t.Terrain.Type == "water") return 2;
        else if (t.Terrain.Type == "wall") return 3;
        return -1;
    }
    /// <summary>
    /// Turns a map-file digit from 0 to 3 into a new Terrain object; any other digit gives null.
    /// </summary>
    private Terrain tileFactory(int t)
    {
        if (t == 0) return new Plain();
        else if (t == 1) return new Forest();
        else if (t == 2) return new Water();
        else if (t == 3) return new Wall();
        return null;

    }

    /// <summary>
    /// Index into unitSprites: each class has a pair of entries, the even one for owner 1 and the
    /// odd one for owner 2. For example, an Archer owned by player 2 gives 3.
    /// </summary>
    private int unitFactory(Unit u)
    {
        if (u.getClass() == "Cavalier")
        {
            if (u.getOwner() == 1) return 0;
            else if (u.getOwner() == 2) return 1;
            return -1;
        }
        else if (u.getClass() == "Archer")
        {
            if (u.getOwner() == 1) return 2;
            else if (u.getOwner() == 2) return 3;
            return -1;
        }
        else if (u.getClass() == "Lancer")
        {
            if (u.getOwner() == 1) return 4;
            else if (u.getOwner() == 2) return 5;
            return -1;
        }
        return -1;
    }

    /// <summary>
    /// Unit-file codes: 1 is Lancer, 2 is Archer, 3 is Cavalier. Callers skip 0 as an empty cell,
    /// and any other code gives null.
    /// </summary>
    private Unit ClassFactory(int t)
    {

        if (t == 1)
        {
            return new Lancer();
        }
        else if (t == 2)
        {
            return new Archer();
        }
        else if (t == 3)
        {
            return new Cavalier();
        }
        return null;


    }

    public void initialiseCursor()
    {
        cursor.transform.position = new Vector3(1f, 1f, 0);
        // Replaces the field with the scene clone, so every later cursor reference points at the
        // instantiated object, not the prefab.
        cursor = Instantiate(cursor, cursor.transform.position, Quaternion.identity);
        // boardHolder is only created in terrainSetup, so this must run after SetupScene for the
        // cursor to end up under "Board".
        cursor.transform.SetParent(boardHolder);
    }

    /// <summary>
    /// The order matters. readMapFile sets Columns, Rows and Map, which everything after it uses.
    /// initialiseGraph needs the tiles so it can read move costs. unitSetup needs the boardHolder
    /// that terrainSetup creates.
    /// </summary>
    public void SetupScene()
    {
        readMapFile();
        readUnitsFiles();
        initialiseGraph();
        terrainSetup();
        unitSetup();
    }


    public void readMapFile()
    {
        // TrimEnd drops trailing newlines so there is no empty last row. Width is taken from the
        // second line, so every line must have at least that many space-separated digits.
        string[] fileLines = mapFile.text.TrimEnd().Split('\n');
        Columns = fileLines[1].Split(' ').Length;
        Rows = fileLines.Length;
        Map = new Cell[Columns, Rows];


        for (int i = 0; i < Rows; i++)
        {

            // Reads the file bottom-up, so the first text line becomes the top row. For example,
            // with 3 lines, i = 0 reads fileLines[2].
            string[] line = fileLines[Rows - 1 - i].Split(' ');
            for (int j = 0; j < Columns; j++)
            {
                Map[j, i].tile = new Tile(j, i, tileFactory(int.Parse(line[j])));
                // Each cell gets both overlays, created hidden; paintHighlightedTiles and
                // clearHighlightedTiles only toggle them.
                Map[j, i].highlightLayers = new GameObject[2] { null, null };
                Map[j, i].highlightLayers[0] = Instantiate(highlightedTiles[0], new Vector2(j, i), Quaternion.identity);
                Map[j, i].highlightLayers[1] = Instantiate(highlightedTiles[1], new Vector2(j, i), Quaternion.identity);
                Map[j, i].highlightLayers[0].SetActive(false);
                Map[j, i].highlightLayers[1].SetActive(false);
                Map[j, i].vertex = new Vertex(j, i);
            }
        }
        Debug.Log("Map reading OK");
    }
    /// <summary>
    /// Both unit files use the same bottom-up layout as the map file and must have at least Rows
    /// lines of Columns codes, so this must run after readMapFile. Each nonzero code creates a
    /// unit, sets its owner and tile, and adds it to that side's list.
    /// </summary>
    public void readUnitsFiles()
    {
        string[] fileLines = allyUnits.text.TrimEnd().Split('\n');
        player1Units = new List<Unit>();
        for (int i = 0; i < Rows; i++)
        {
            string[] line = fileLines[Rows - 1 - i].Split(' ');
            for (int j = 0; j < Columns; j++)
            {
                if (int.Parse(line[j]) != 0)
                {
                    Map[j, i].tile.setUnit(ClassFactory(int.Parse(line[j])));
                    Map[j, i].tile.getUnit().setOwner(1);
                    Map[j, i].tile.getUnit().setPosition(Map[j, i].tile);
                    player1Units.Add(Map[j, i].tile.getUnit());
                }
            }
        }
        Debug.Log("Units 1 reading OK");
        // The enemy grid is read the same way, with owner 2 and the player2Units list.
        fileLines = enemyUnits.text.TrimEnd().Split('\n');
        player2Units = new List<Unit>();
        for (int i = 0; i < Rows; i++)
        {
            string[] line = fileLines[Rows - 1 - i].Split(' ');
            for (int j = 0; j < Columns; j++)
            {
                if (int.Parse(line[j]) != 0)
                {
                    Map[j, i].tile.setUnit(ClassFactory(int.Parse(line[j])));
                    Map[j, i].tile.getUnit().setOwner(2);
                    Map[j, i].tile.getUnit().setPosition(Map[j, i].tile);
                    player2Units.Add(Map[j, i].tile.getUnit());
                }
            }
        }
        Debug.Log("Units 2 reading OK");
        Debug.Log("player 1 units: " + player1Units.Count);
        Debug.Log("player 2 units: " + player2Units.Count);
    }

    private void terrainSetup()
    {

        // Sprites are placed at world (x, y) equal to the grid indices. The cursor, overlays and
        // unit sprites rely on this same mapping.
        boardHolder = new GameObject("Board").transform;
        for (int i = 0; i < Rows; i++)
        {

            for (int j = 0; j < Columns; j++)
            {
                GameObject toInstantiate = floorTiles[terrainFactory(Map[j, i].tile)];
                GameObject instance = Instantiate(toInstantiate, new Vector2(j, i), Quaternion.identity);
                instance.transform.SetParent(boardHolder);
            }
        }
        Debug.Log("Terrain Setup OK");
    }

    private void unitSetup()
    {

        foreach (Unit u in player1Units)
        {
            GameObject toInstantiate = unitSprites[unitFactory(u)];
            u.setSprite(Instantiate(toInstantiate, new Vector2(u.getPosition().getX(), u.getPosition().getY()), Quaternion.identity));
            u.getSprite().transform.SetParent(boardHolder);
        }

        foreach (Unit u in player2Units)
        {
            GameObject toInstantiate = unitSprites[unitFactory(u)];
            u.setSprite(Instantiate(toInstantiate, new Vector2(u.getPosition().getX(), u.getPosition().getY()), Quaternion.identity));
            u.getSprite().transform.SetParent(boardHolder);
        }
        Debug.Log("Unit Setup OK");

    }

    /// <summary>
    /// Built once at setup. Each edge's cost is read from the neighbour tile at this point.
    /// </summary>
    private void initialiseGraph()
    {
        for (int i = 0; i < Rows; i++)
        {
            for (int j = 0; j < Columns; j++)
            {
                addNeighbours(j, i);
            }
        }
        Debug.Log("Graph initialised OK");

    }

    /// <summary>
    /// Resets every distance to Int32.MaxValue so that isBetterWay treats unvisited vertices as
    /// unreached. The vertices are shared across searches, so this must run before each one.
    /// </summary>
    private void initialisePath()
    {
        for (int i = 0; i < Rows; i++)
        {
            for (int j = 0; j < Columns; j++)
            {
                Map[j, i].vertex.setMinDist(Int32.MaxValue);
            }
        }
    }

    /// <summary>
    /// Relative step; the move is ignored if it would leave the board.
    /// </summary>
    public void moveCursor(int x, int y)
    {
        Vector3 v = new Vector2(x, y);
        if (validPosition(cursor.transform.position + v))
        {
            cursor.transform.position += v;
        }
    }

    /// <summary>
    /// Relative step allowed only onto cells whose move or attack overlay is active.
    /// </summary>
    public void moveCursorInsideArea(int x, int y)
    {
        Vector3 v = new Vector2(x, y);
        if (validPositionInArea(cursor.transform.position + v))
        {
            cursor.transform.position += v;
        }

    }


    public void moveCursor(Vector2 v)
    {
        if (validPosition(v))
        {

            cursor.transform.position = v;
        }
    }

    /// <summary>
    /// Writes only the tile's Unit, and only if the tile is empty; the unit's own position and
    /// sprite are left as they are.
    /// </summary>
    public void setUnit(Unit unit, Vector2 pos)
    {
        if (!validPosition(pos))
        {
            Debug.Log("Invalid position");
            return;
        }

        if (Map[(int)pos.x, (int)pos.y].tile.Unit == null)
        {
            Map[(int)pos.x, (int)pos.y].tile.Unit = unit;
            Debug.Log("Setting the unit " + unit + " in the position " + (int)pos.x + " " + (int)pos.y);
        }
        else Debug.Log("Tile " + (int)pos.x + " " + (int)pos.y + " is occupied");
    }
    /// <summary>
    /// Returns 1 on success, or 0 if dest is off the board or held by a different unit. A
    /// destination holding the unit itself is allowed, which lets a unit stay in place.
    /// </summary>
    public int moveUnit(Unit unit, Vector2 ori, Vector2 dest)
    {
        if (!validPosition(dest))
        {
            Debug.Log("Invalid position");
            return 0;
        }
        if (Map[(int)dest.x, (int)dest.y].tile.Unit != null && Map[(int)dest.x, (int)dest.y].tile.Unit != unit)
        {
            Debug.Log("Tile " + dest.x + " " + dest.y + " is occupied");
            return 0;
        }

        // The origin is cleared before dest is set, so when ori equals dest the unit ends up still
        // on its tile.
        Map[(int)ori.x, (int)ori.y].tile.Unit = null;
        Map[(int)dest.x, (int)dest.y].tile.Unit = unit;
        Map[(int)dest.x, (int)dest.y].tile.Unit.move(Map[(int)dest.x, (int)dest.y].tile);
        Debug.Log("unit " + unit + " in the position " + (int)ori.x + " " + (int)ori.y + " moved to the position " + (int)dest.x + " " + (int)dest.y);
        return 1;


    }

    public int moveSelectedUnit()
    {
        // Needs a non-null unitSelected. The cursor's float position is truncated to grid indices.
        return moveUnit(unitSelected, new Vector2(unitSelected.getPosition().getX(), unitSelected.getPosition().getY()), new Vector2((int)cursor.transform.position.x, (int)cursor.transform.position.y));
    }

    public void returnSelectedUnitToStartingTile()
    {
        SoundManager.instance.PlaySfx(cancel);
        moveUnit(unitSelected, new Vector2(unitSelected.getPosition().getX(), unitSelected.getPosition().getY()), new Vector2(startPosition.getX(), startPosition.getY()));
        moveCursor(new Vector2(startPosition.getX(), startPosition.getY()));
    }

    /// <summary>
    /// Returns 1 and paints the area for action when the cursor is on a player-1 unit that can act,
    /// otherwise 0. Only the first selection records unitSelected and startPosition, so a later
    /// "attack" call keeps the original start tile.
    /// </summary>
    public int selectTile(string action)
    {

        Tile t = Map[(int)cursor.transform.position.x, (int)cursor.transform.position.y].tile;
        if (t.Unit != null)
        {
            if ((t.Unit.getOwner() == 1) && t.Unit.canAct())
            {
                paintHighlightedTiles(t.Unit, action);
                if (unitSelected == null)
                {
                    SoundManager.instance.PlaySfx(select);
                    unitSelected = t.Unit;
                    startPosition = t;
                }
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns 1 after fighting when the cursor is on a unit of another owner, and 1 with no action
    /// when it is on the selected unit itself. An empty or allied cell gives 0.
    /// </summary>
    public int attackOrWait()
    {
        Tile t = Map[(int)cursor.transform.position.x, (int)cursor.transform.position.y].tile;
        if (t.Unit != null && t.Unit.getOwner() != unitSelected.getOwner())
        {
            combat(t.Unit);
            return 1;
        }
        else if (t.Unit != null && t.Unit == unitSelected)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// unitSelected is the attacker. The enemy answers only if it survived and the attacker's tile
    /// lies in its attack range. For example, damage 5 on a defence-1 tile costs the enemy 4 HP.
    /// </summary>
    public void combat(Unit enemy)
    {
        SoundManager.instance.PlaySfx(attack);
        enemy.loseHP(trueDamage(enemy));
        if (enemy.isDead())
        {
            deleteUnitFromPlayer(enemy);
        }
        else if (canCounterattack(enemy))
        {
            SoundManager.instance.PlaySfx(attack);
            unitSelected.loseHP(trueCounterattack(enemy));
            if (unitSelected.isDead())
            {
                deleteUnitFromPlayer(unitSelected);
            }
        }
    }
    public void freeUnitSelected()
    {
        SoundManager.instance.PlaySfx(cancel);
        unitSelected.idle();
        unitSelected = null;
        startPosition = null;
    }
    public void endUnitTurn()
    {
        unitSelected.wait();
        unitSelected = null;
        startPosition = null;
    }

    /// <summary>
    /// Handles one player-2 unit per call. If no player-2 unit can act, unitSelected is null and
    /// the next line throws, so callers must check that a unit is available first.
    /// </summary>
    public IEnumerator enemyTurn()
    {
        unitSelected = nextUnitAvailable(2);
        startPosition = unitSelected.getPosition();

        moveCursor(new Vector2(startPosition.getX(), startPosition.getY()));
        // Pauses so the cursor jump is visible before the move.
        yield return new WaitForSeconds(0.5f);

        List<Cell> possibleMovements = getCellsInRange(unitSelected, "move");
        // Opposing units that can be hit from at least one empty reachable cell.
        HashSet<Cell> enemyCells = enemiesInRange(possibleMovements);

        if (enemyCells.Count != 0)
        {
            Unit bestUnit = evaluateEnemiesAndReturnBest(enemyCells);
            
            Tile bestFinalSpot = searchBestCellToAttack(bestUnit.getPosition(), possibleMovements);
            moveCursor(new Vector2(bestFinalSpot.getX(), bestFinalSpot.getY()));
            yield return new WaitForSeconds(0.5f);
            // The move must come before combat, because combat reads unitSelected's new tile for
            // the counterattack range and terrain defence.
            moveUnit(unitSelected, new Vector2(startPosition.getX(), startPosition.getY()), new Vector2(bestFinalSpot.getX(), bestFinalSpot.getY()));
            combat(bestUnit);
        }
        else
        {
            // Waits for the nested coroutine so that endUnitTurn only runs after the random move.
            yield return StartCoroutine(moveUnitToRandomPosition(possibleMovements));
        }
        endUnitTurn();
        
    }

    /// <summary>
    /// Any player number other than 1 or 2 does nothing.
    /// </summary>
    public void startTurn(int player)
    {
        if (player == 1)
        {
            foreach (Unit u in player1Units)
            {
                u.idle();
            }
        }
        else if (player == 2)
        {
            foreach (Unit u in player2Units)
            {
                u.idle();
            }
        }
    }
    /// <summary>
    /// Returns the first unit in list order that can act, or null if none can.
    /// </summary>
    public Unit nextUnitAvailable(int player)
    {
        if (player == 1)
        {
            return player1Units.Find(x => x.canAct());
        }
        else if (player == 2)
        {
            return player2Units.Find(x => x.canAct());
        }
        else
        {
            Debug.Log("Unknown player");
            return null;
        }
    }
    public void clearHighlightedTiles()
    {
        // Each Cell is a copy, but highlightLayers is a shared array reference, so SetActive
        // reaches the real overlays.
        foreach (Cell c in Map)
        {
            c.highlightLayers[1].SetActive(false);
            c.highlightLayers[0].SetActive(false);
        }
    }

    public void endPlayerTurn()
    {
        foreach (Unit u in player1Units)
        {
            u.wait();
        }
    }

    /// <summary>
    /// The list is never empty, because the movement search always includes the start cell (which
    /// holds the unit itself, so it counts as occupied). There are up to three re-picks to find an
    /// empty cell.
    /// </summary>
    private IEnumerator moveUnitToRandomPosition(List<Cell> list)
    {
        int random = this.random.Next(list.Count);
        int count = 3;
        while (list[random].tile.getUnit() != null && count > 0)
        {
            random = this.random.Next(list.Count);
            count--;
        }

        yield return new WaitForSeconds(0.5f);

        // count reaches 0 once all three re-picks are spent, whatever the last pick held, and the
        // unit then stays where it is.
        if (count == 0)
        {
            moveCursor(new Vector2(startPosition.getX(), startPosition.getY()));
            moveUnit(unitSelected, new Vector2(startPosition.getX(), startPosition.getY()), new Vector2(startPosition.getX(), startPosition.getY()));
        }
        else
        {
            moveCursor(new Vector2(list[random].tile.getX(), list[random].tile.getY()));
            moveUnit(unitSelected, new Vector2(startPosition.getX(), startPosition.getY()), new Vector2(list[random].tile.getX(), list[random].tile.getY()));
        }

    }

    /// <summary>
    /// Any target that would die is returned at once, in HashSet order. Otherwise the highest
    /// trueDamage wins, with ties going to the lower counterattack: A (damage 3, counter 2) loses
    /// to B (damage 3, counter 1). If no target takes positive damage, the result is null.
    /// </summary>
    private Unit evaluateEnemiesAndReturnBest(HashSet<Cell> set)
    {
        Unit bestUnit = null;
        int maximum_damage = 0;
        int counterattack_reference = 10;
        foreach (Cell c in set)
        {
            if (enemyDies(c.tile.getUnit()))
            {
                return c.tile.getUnit();
            }
            else
            {
                if (maximum_damage < trueDamage(c.tile.getUnit()))
                {
                    bestUnit = c.tile.getUnit();
                    maximum_damage = trueDamage(c.tile.getUnit());
                    counterattack_reference = trueCounterattack(c.tile.getUnit());
                }
                else if (maximum_damage == trueDamage(c.tile.getUnit()) && counterattack_reference > trueCounterattack(c.tile.getUnit()))
                {
                    bestUnit = c.tile.getUnit();
                    counterattack_reference = trueCounterattack(c.tile.getUnit());
                }
            }
        }
        return bestUnit;
    }


    /// <summary>
    /// Candidates are empty reachable cells inside the attacker's range of the target; bestPosition
    /// chooses among them.
    /// </summary>
    private Tile searchBestCellToAttack(Tile objective, List<Cell> zone)
    {
        List<Cell> candidateCell = new List<Cell>();
        List<Cell> attackCells = getCellsInAttackRange(unitSelected.getRange(), objective);

        foreach (Cell c in zone)
        {
            if (attackCells.Contains(c) && c.tile.getUnit() == null)
            {
                candidateCell.Add(c);
            }
        }
        return bestPosition(candidateCell);
    }

    /// <summary>
    /// Returns the first cell with defence exactly 1 at once. Otherwise it keeps the highest
    /// defence above -2, with earlier cells winning ties; an empty list gives null.
    /// </summary>
    private Tile bestPosition(List<Cell> list)
    {
        Tile bestTile = null;
        int maximum_defense = -2;
        foreach(Cell c in list)
        {
            if(c.tile.getTerrainDef() == 1)
            {
                return c.tile;
            }
            else
            {
                if(c.tile.getTerrainDef() > maximum_defense)
                {
                    bestTile=c.tile;
                    maximum_defense = c.tile.getTerrainDef();
                }
            }
        }
        return bestTile;
    }

        private bool enemyDies(Unit u)
    {
        // Same formula as trueDamage, compared with current HP. For example, 5 damage minus
        // defence 1 against 4 HP is lethal.
        return (unitSelected.damageDealtTo(u.getClass()) - u.getPosition().getTerrainDef()) >= u.getCurrentHP();
    }

    /// <summary>
    /// Attacker's class damage minus the defender's tile defence. The result can be zero or
    /// negative and is passed to loseHP as is.
    /// </summary>
    private int trueDamage(Unit u)
    {
        return unitSelected.damageDealtTo(u.getClass()) - u.getPosition().getTerrainDef();
    }

    /// <summary>
    /// The same formula with the roles swapped: the defender hits unitSelected on its current tile.
    /// </summary>
    private int trueCounterattack(Unit u)
    {
        return u.damageDealtTo(unitSelected.getClass()) - unitSelected.getPosition().getTerrainDef();
    }

    /// <summary>
    /// Only empty reachable cells are used as firing spots. The set removes duplicates of a target
    /// that is reachable from several spots.
    /// </summary>
    private HashSet<Cell> enemiesInRange(List<Cell> movement)
    {
        List<Cell> enemies;
        HashSet<Cell> result = new HashSet<Cell>();

        foreach (Cell c in movement)
        {
            if (c.tile.getUnit() == null)
            {
                enemies = getCellsInAttackRange(unitSelected.getRange(), c.tile);
                foreach (Cell cell in enemies)
                {
                    if (cell.tile.getUnit() != null && cell.tile.getUnit().getOwner() != 2)
                    {
                        result.Add(cell);

                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// There are four orthogonal edges, each only when in bounds. An edge's cost is the destination
    /// tile's getMoveRed, so the cost is paid for entering a cell.
    /// </summary>
    private void addNeighbours(int x, int y)
    {

        if (validPosition(new Vector2(x - 1, y)))
        {
            Map[x, y].vertex.addRelation(new Relation(Map[x - 1, y].vertex , (Map[x-1,y].tile.getMoveRed())));
        }
        if (validPosition(new Vector2(x + 1, y)))
        {
            Map[x, y].vertex.addRelation(new Relation(Map[x + 1, y].vertex, (Map[x + 1, y].tile.getMoveRed())));
        }
        if (validPosition(new Vector2(x, y + 1)))
        {
            Map[x, y].vertex.addRelation(new Relation(Map[x, y+1].vertex, (Map[x, y + 1].tile.getMoveRed())));
        }
        if (validPosition(new Vector2(x, y - 1)))
        {
            Map[x, y].vertex.addRelation(new Relation(Map[x, y - 1].vertex, (Map[x, y - 1].tile.getMoveRed())));
        }
    }

    /// <summary>
    /// Also changes the unit's state: move() for "move" and idle() for "attack". An unknown action
    /// paints nothing, though getCellsInRange has already run.
    /// </summary>
    private void paintHighlightedTiles(Unit u, string s)
    {

        List<Cell> toPaint = getCellsInRange(u, s);
        int layer;
        if (s == "move")
        {
            layer = 0;
            u.move();
        }
        else if (s == "attack")
        {
            layer = 1;
            u.idle();
        }
        else
        {
            Debug.Log("Not a valid type");
            return;
        }
        foreach (Cell c in toPaint)
        {
            Map[c.tile.getX(), c.tile.getY()].highlightLayers[layer].SetActive(true);
        }
    }

    private bool validPosition(Vector2 v)
    {
        return v.x >= 0 && v.x < Columns && v.y >= 0 && v.y < Rows;
    }
    private bool validPositionInArea(Vector2 v)
    {
        // && short-circuits, so Map is only indexed after the bounds checks pass.
        return v.x >= 0 && v.x < Columns && v.y >= 0 && v.y < Rows && (Map[(int)v.x, (int)v.y].highlightLayers[1].activeSelf || Map[(int)v.x, (int)v.y].highlightLayers[0].activeSelf);
    }


    /// <summary>
    /// An unknown action returns an empty list.
    /// </summary>
    private List<Cell> getCellsInRange(Unit u, string action)
    {
        int range = 0;
        List<Cell> result = new List<Cell>();
        if (action == "attack")
        {
            range = u.getRange();
            result = getCellsInAttackRange(range, u.getPosition());
        }
        else if (action == "move")
        {
            range = u.getMovement();
            result = getCellsInMovementRange(range, u.getPosition());
        }
        else
        {
            Debug.Log("Not a valid action");
        }
        return result;
    }
        /// <summary>
        /// Returns the Manhattan-distance diamond of radius range, clipped to the board and
        /// including the centre, without looking at terrain. Row pos.y-range+i spans i cells on
        /// each side, and the mirrored row above is skipped when i == range, so the centre row is
        /// added once. For range 1 at (2,2) the cells are (2,1), (2,3), (2,2), (3,2) and (1,2).
        /// </summary>
        private List<Cell> getCellsInAttackRange(int range, Tile pos)
    {

        List<Cell> result = new List<Cell>();

        for (int i = 0; i <= range; i++)
        {


            if ((pos.getY() - range + i) >= 0)
            {
                result.Add(Map[pos.getX(), pos.getY() - range + i]);
                for (int j = 1; j <= i; j++)
                {
                    if (pos.getX() + j < Columns) result.Add(Map[pos.getX() + j, pos.getY() - range + i]);
                    if (pos.getX() - j >= 0) result.Add(Map[pos.getX() - j, pos.getY() - range + i]);
                }
            }

            if ((pos.getY() + range - i) < Rows && i < range)
            {
                result.Add(Map[pos.getX(), pos.getY() + range - i]);
                for (int j = 1; j <= i; j++)
                {
                    if (pos.getX() + j < Columns) result.Add(Map[pos.getX() + j, pos.getY() + range - i]);
                    if (pos.getX() - j >= 0) result.Add(Map[pos.getX() - j, pos.getY() + range - i]);
                }

            }
        }
        return result;
    }
    /// <summary>
    /// A queue-based shortest-path search from pos. A vertex is queued again each time a cheaper
    /// path to it is found, and its cell is appended each time, so the result can hold duplicates.
    /// Occupied cells are included, and callers filter them out.
    /// </summary>
    private List<Cell> getCellsInMovementRange(int range, Tile pos)
    {
        List<Cell> result = new List<Cell>();
        LinkedList<Vertex> queue = new LinkedList<Vertex>();
        initialisePath();
        Map[pos.getX(), pos.getY()].vertex.setMinDist(0);
        queue.AddFirst(Map[pos.getX(), pos.getY()].vertex);
        result.Add(Map[pos.getX(), pos.getY()]);

        while (queue.First != null)
        {
            Vertex u = queue.First.Value;
            queue.RemoveFirst();
            foreach (Relation v in u.getNearBy())
            {
                if (isBetterWay(u, v, range))
                {
                    v.getVertex().setMinDist(u.getMinDist() + v.getCost());
                    // Records the predecessor on the shared vertex. It stays valid until the next
                    // search resets the distances.
                    v.getVertex().setPrevious(u);
                    queue.AddLast(v.getVertex());
                    result.Add(Map[v.getVertex().getX(), v.getVertex().getY()]);
                }

            }
        }
        return result;
    }

    /// <summary>
    /// Accepts only if the total cost fits the limit and beats the best found so far. For example,
    /// start distance 1 plus cost 2 with limit 3 gives 3, which is accepted against MaxValue.
    /// </summary>
    private bool isBetterWay(Vertex start, Relation nextTo, int limit)
    {

        int max_dist = nextTo.getVertex().getMinDist();
        int dist = start.getMinDist() + nextTo.getCost();
        return dist <= limit && dist < max_dist;
    }

    /// <summary>
    /// Clears the unit's tile, removes it from its side's list and destroys its sprite.
    /// </summary>
    private void deleteUnitFromPlayer(Unit u)
    {
        if (u.getOwner() == 1)
        {
            SoundManager.instance.PlaySfx(die);
            Map[u.getPosition().getX(), u.getPosition().getY()].tile.Unit = null;
            player1Units.Remove(u);
            Destroy(u.getSprite());
            u = null;
        }
        else if (u.getOwner() == 2)
        {
            SoundManager.instance.PlaySfx(die);
            Map[u.getPosition().getX(), u.getPosition().getY()].tile.Unit = null;
            player2Units.Remove(u);
            Destroy(u.getSprite());
            u = null;
        }
        else
        {
            Debug.Log("Unknown player");
        }

    }

    /// <summary>
    /// Checks whether the attacker's current cell lies inside the defender's attack diamond.
    /// </summary>
    private bool canCounterattack(Unit enemy)
    {
        List<Cell> defenseRange = getCellsInRange(enemy, "attack");
        return defenseRange.Contains(Map[unitSelected.getPosition().getX(), unitSelected.getPosition().getY()]);
    }
}
