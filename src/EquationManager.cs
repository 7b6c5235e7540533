/*
 * Keeps a pool of addition equations, some of whose cells are shared with another equation, and
 * fills their cells with digits for the puzzle. pool exists only after ClearPool, which also
 * resets the ID counter. Equations then enter through GenerateEquation, or through Register, which
 * parses the slash-separated text that EqualData.Serialize writes. GenerateNumberWithStraight or
 * GenerateNumberWithMessup fills the digits and ends by calling StartMessup on the StageSet of the
 * EV_Stage object. CountTips and GenerateTips then hand out the hidden cell keys one at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class EquationManager : MonoBehaviour
{
    /// <summary>
    /// Next ID handed out by GenerateEquation; ClearPool resets it to 0, and Register also advances
    /// it by one.
    /// </summary>
    private int equalID;

    /// <summary>
    /// Tip keys tried first, in list order, when the player's level is 2.
    /// </summary>
    public List<string> level2Pool = new List<string>();
    /// <summary>
    /// Created only in ClearPool, so ClearPool must run before any other member touches the pool.
    /// </summary>
    private List<EqualData> pool;

    public List<string> tipsPool = new List<string>();

    /// <summary>
    /// Tip keys for cells not yet revealed, each ParentID text followed by Index text; GenerateTips
    /// removes every key it returns.
    /// </summary>
    public List<string> hidePool = new List<string>();

    /// <summary>
    /// elementsNum counts cells holding their own value (not -1); elementsID counts those already
    /// filled in the current generation, so their difference is the number of cells still open.
    /// </summary>
    public int elementsNum;
    private int elementsID;

    /// <summary>
    /// Working lists for GenerateNumberWithStraight: LinkBowl holds run digits still to place,
    /// ValidBowl the digits a scattered cell may take, ScatterBowl the scattered digits placed so
    /// far (kept sorted), BackupBowl placed run digits that rejoin ValidBowl after the run, BigBowl
    /// every digit placed, and InvalidBowl the run's neighbours.
    /// </summary>
    private List<int> BigBowl = new List<int>();
    private List<int> ScatterBowl = new List<int>();
    private List<int> BackupBowl = new List<int>();
    private List<int> LinkBowl = new List<int>();

    private List<int> ValidBowl = new List<int>();
    private List<int> InvalidBowl = new List<int>();
    /// <summary>
    /// Length of the consecutive run, copied from Main.Straight.
    /// </summary>
    private int range;

    /// <summary>
    /// Resets the fill counter as well; cells marked -1 are read from their node equation and are
    /// not counted.
    /// </summary>
    private void CountElementsNumber ()
    {
        elementsNum = 0;
        elementsID = 0;
        for ( int i = 0; i < pool.Count; i++ ) {
            EqualData data = pool[i];
            for ( int j = 0; j < data.Length; j++ ) {
                if ( data.ElementsData[j].ElementsValue != -1 ) {
                    elementsNum++;    
                }
            }
        }
    }
    
    /// <summary>
    /// Only two-cell equations can receive a messup pair.
    /// </summary>
    public List<EqualData> GetLengthTwoEqual ()
    {
        List<EqualData> result = new List<EqualData> ();
        foreach ( EqualData data in pool ) {
            if ( data.Length == 2 ) {
                result.Add ( data );
            }
        }
        return result;
    }

    /// <summary>
    /// Rebuilds hidePool with one key per own cell; cells marked -1 are skipped since they belong
    /// to the node equation.
    /// </summary>
    public void CountTips ()
    {
        tipsPool.Clear ();
        hidePool.Clear ();
        foreach ( EqualData data in pool ) {
            for ( int i = 0; i < data.Length; i++ ) {
                if ( data.ElementsData[i].ElementsValue != -1 ) {
                    // Example: ParentID 3 and Index 1 give the key "31".
                    hidePool.Add ( data.ElementsData [i].ParentID.ToString () 
                        + data.ElementsData [i].Index.ToString () );
                }
            }
        }
    }

    /// <summary>
    /// Returns at most one key and removes it from hidePool, so repeated calls reveal each cell
    /// once; the list is empty once none remain.
    /// </summary>
    public List<string> GenerateTips ()
    {
        List<string> result = new List<string> ();
        if ( hidePool.Count == 0 )
            return result;
        
        // On level 2, the first level2Pool entry that is still hidden wins over the random pick.
        if ( GameData.instance ().pd.level == 2 ) {
            foreach ( string item in level2Pool ) {
                if ( hidePool.Contains ( item ) ) {
                    hidePool.Remove ( item );
                    result.Add ( item );
                    return result;
                }
            }
        }
        // The loop body runs once and picks one random remaining key.
        for ( int i = 0; i < 1; i++ ) {
            if ( hidePool.Count > 0 ) {
                int randomIndex = UnityEngine.Random.Range ( 0, hidePool.Count );
                string key = hidePool [randomIndex];
                hidePool.Remove ( key );
                result.Add ( key );
            }
        }
        return result;
    }

    public int GetPoolCount ()
    {
        return pool.Count;
    }

    /// <summary>
    /// Creates the pool on first use, then empties it and resets the ID counter and the hidden
    /// keys.
    /// </summary>
    public void ClearPool ()
    {
        if ( pool == null )
            pool = new List<EqualData> ();
        pool.Clear ();
        equalID = 0;
        hidePool.Clear ();
    }

    /// <summary>
    /// Removes only the first equation with that ID; an absent ID leaves the pool unchanged.
    /// </summary>
    public void DeleteDataWithID ( int id )
    {
        for ( int i = 0; i < pool.Count; i++ ) {
            if ( pool [i].ID == id ) {
                pool.Remove ( pool [i] );
                break;
            }
        }
    }

    /// <summary>
    /// Parses one serialized equation and, if it names a node, links it to the equation with that
    /// ID already in the pool; GetDataByID gives null when there is none yet, so node equations
    /// have to be registered first.
    /// </summary>
    public EqualData Register ( string strdata )
    {
        EqualData ed = new EqualData ();
        int isNode = -1;
        ed.Initialize ( strdata, out isNode );
        if ( isNode != -1 ) {
            ed.Node = GetDataByID ( isNode );
        }
        pool.Add ( ed );
        equalID++;
        return ed;
    }

    /// <summary>
    /// Linear search; returns null when no equation has the ID.
    /// </summary>
    public EqualData GetDataByID ( int id )
    {
        for ( int i = 0; i < pool.Count; i++ ) {
            if ( id == pool [i].ID ) {
                return pool [i];
            }
        }
        return null;
    }
    

    /// <summary>
    /// Builds messupNum two-cell equations with preset sums plus decoy digit pairs, places them on
    /// free two-cell equations, then fills the rest. Returns false before StartMessup is reached
    /// when no decoy digit is left or no free two-cell equation remains, leaving the pool partly
    /// filled.
    /// </summary>
    public bool GenerateNumberWithMessup ( int messupNum, int messupLevel )
    {
        CountElementsNumber ();

        // Renumbers IDs to pool positions and sets every own cell to 0, so the checks below see an
        // empty board; -1 cells keep their link.
        for ( int i = 0; i < pool.Count; i++ ) {
            EqualData data = pool[i];
            data.Value = 0;
            data.ID = i;
            for ( int j = 0; j < data.Length; j++ ) {
                data.ElementsData[j].ParentID = i;
                data.ElementsData[j].Index = j;
                if ( data.ElementsData[j].ElementsValue != -1 ) {
                    data.ElementsData[j].ElementsValue = 0;
                }
            }
        }

        // This local list hides the BigBowl field, so the decoy digits exist only for this call.
        List<int> BigBowl = new List<int> ();
        List<EqualMessupData> MessupPool = new List<EqualMessupData> ();
        List<int> IDPool = new List<int> ();
        List<int> ValuePool = new List<int> ();
        for ( int i = 0; i < messupNum; i++ ) {
            EqualMessupData emd = new EqualMessupData ();
            emd.length = 2;
            

            // Random.Range with ints excludes the upper bound, giving sums 7–11 when messupLevel
            // is above 1 and 5–13 otherwise.
            if ( messupLevel > 1)
                emd.value = UnityEngine.Random.Range ( 7, 12 );
            else
                emd.value = UnityEngine.Random.Range ( 5, 14 );
            
            // Both addends must be digits 1–9: for sum 10, a is 1–8 and its partner 9–2; for sum
            // 13, a is 4–8 and its partner 9–5.
            int a = UnityEngine.Random.Range ( Math.Max ( 1, emd.value - 9 ), Math.Min ( 9, emd.value - 1 ) );
            emd.elementsArr = new int[emd.length];
            emd.elementsArr [0] = a;
            emd.elementsArr [1] = emd.value - a;

            MessupPool.Add ( emd );
            ValuePool.Add ( emd.value );
            // Each level adds one decoy pair, b and sum minus b, that reaches the same total; the
            // decoys are placed later in other equations.
            for ( int k = 0; k < messupLevel; k++ ) {
                int b = UnityEngine.Random.Range ( Math.Max ( 1, emd.value - 9 ), Math.Min ( 9, emd.value - 1 ) );
                // Rerolls until b differs from both real addends and from every decoy already
                // drawn; when no such digit is left in the small range, the generator gives up.
                bool left = false;
                for ( int c = Math.Max ( 1, emd.value - 9 ); c < Math.Min ( 9, emd.value - 1 ); c++ )
                    left |= c != emd.elementsArr [0] && c != emd.elementsArr [1] && !BigBowl.Contains ( c );
                if ( !left )
                    return false;
                while ( b == emd.elementsArr [0] || b == emd.elementsArr [1] || BigBowl.Contains ( b ) ) {
                    b = UnityEngine.Random.Range ( Math.Max ( 1, emd.value - 9 ), Math.Min ( 9, emd.value - 1 ) );
                }

                BigBowl.Add ( b );
                BigBowl.Add ( emd.value - b );
            }
        }

        // Candidates are tried at random without repeats; count == 2 means neither cell has been
        // set yet, for example through a node shared with an earlier pick.
        List<EqualData> pass = GetLengthTwoEqual ();
        for ( int i = 0; i < messupNum; i++ ) {
            EqualMessupData emsd = MessupPool [i];
            if ( pass.Count == 0 ) {
                return false;
            }
            bool IsSat = true;
            while ( IsSat ) {
                EqualData data = pass [UnityEngine.Random.Range ( 0, pass.Count )];
                int count = 0;
                for ( int j = 0; j < data.Length; j++ ) {
                    int value = data.GetValueByElementIndex ( j );
                    if ( value == 0 ) {
                        count++;
                    }
                }
                pass.Remove ( data );
                if ( count == 2 ) {
                    IDPool.Add ( data.ID );
                    data.Value = emsd.value;
                    data.Length = emsd.length;
                    // Counts these cells as filled for the decoy chance computed below.
                    elementsID += data.Length;
                    for ( int j = 0; j < emsd.length; j++ ) {
                        // A -1 cell lives in the node equation, so the digit is written there
                        // through a copy of that cell.
                        if ( data.ElementsData [j].ElementsValue == -1 ) {
                            EqualElementsData eed = data.GetElementsDataByIndex( j );
                            eed.ElementsValue = emsd.elementsArr [j];
                            data.SetElementsDataByIndex ( j, eed );
                        } else {
                            data.ElementsData [j].ElementsValue = emsd.elementsArr [j];
                        }
                    }
                    IsSat = false;
                } else if ( pass.Count == 0 ) {
                    return false;
                }
            }
        }

        // Fills the remaining equations cell by cell. A cell takes a decoy with chance decoys left
        // divided by open cells: 4 decoys and 18 open cells give about 0.22.
        for ( int i = 0; i < pool.Count; i++ ) {
            EqualData data = pool[i];
            if ( IDPool.Contains ( data.ID ) )
                continue;
            data.Value = 0;
            for ( int j = 0; j < data.Length; j++ ) {
                if ( data.ElementsData [j].ElementsValue == 0 ) {
                    float chance = (float)BigBowl.Count / ( elementsNum - elementsID );
                    if ( UnityEngine.Random.value < chance ) {
                        int index =  UnityEngine.Random.Range ( 0, BigBowl.Count );
                        data.ElementsData [j].ElementsValue = BigBowl [index];
                        BigBowl.RemoveAt ( index ); 
                    } else {
                        // Otherwise a digit 1–9 is rerolled until the running sum plus that digit
                        // matches no messup sum.
                        int index = UnityEngine.Random.Range ( 1, 10 );
                        int value = data.Value + index;
                        while ( ValuePool.Contains ( value ) ) {
                            index = UnityEngine.Random.Range ( 1, 10 );
                            value = data.Value + index;
                        }
                        data.ElementsData [j].ElementsValue = index;
                    }
                    elementsID++;
                }
                // Adds every cell, own or linked, so Value ends as the equation's sum.
                data.Value += data.GetValueByElementIndex ( j );
            }
        }
        MessUpNumber ();
        return true;
    }

    /// <summary>
    /// Hands off to StageSet on the object named EV_Stage; both generators end here.
    /// </summary>
    private void MessUpNumber ()
    {
        GameObject.Find ( "EV_Stage" ).GetComponent<StageSet> ().StartMessup ();
    }

    /// <summary>
    /// Generates the number with straight.
    /// </summary>
    public void GenerateNumberWithStraight ()
    {
        // This path keeps the IDs as they are and draws every own cell fresh from the bowls.
        CountElementsNumber ();

        BigBowl.Clear ();
        ScatterBowl.Clear ();
        LinkBowl.Clear ();
        InvalidBowl.Clear ();
        ValidBowl.Clear ();
        BackupBowl.Clear ();

        // Digits 0–9 start out available to scattered cells.
        for ( int i = 0; i < 10; i++ ) {
            ValidBowl.Add ( i );
        }

        range = Main.Straight;
        
        bool isExe = true;
        int a = 0;
        int b = 0;
        // Picks a start of 1–9 and a direction so that the run a, a+b, …, a+(range-1)b stays
        // within 1–9: range 3 going up from 4 gives 4, 5, 6, because 4+3=7 passes the check.
        while ( isExe ) {
            a = UnityEngine.Random.Range ( 1, 10 );

            if ( UnityEngine.Random.value > 0.5f )
                b = 1;
            else
                b = -1;
            
            if ( a + range * b < 10 && a + range * b > 0 ) {
                isExe = false;
            }
        }

        for ( int i = 0; i < range; i++ ) {
            int index = a + i * b;
            ValidBowl.Remove ( index );
            LinkBowl.Add ( index );
        }

        // The digits just before and after the run (3 and 7 in that example) leave ValidBowl, so
        // scattered cells cannot lengthen the run; removing a digit that is not present, such as
        // 10, does nothing.
        int last = a + -1 * b;

        if ( last > 0 ) {
            ValidBowl.Remove ( last );
            InvalidBowl.Add ( last );
        }

        int next = a + ( range * b );

        if ( next < 10 ) {
            ValidBowl.Remove ( next );
            InvalidBowl.Add ( next );
        }

        // Equations are filled in pool order, and a linked cell reads whatever its node holds at
        // that moment.
        for ( int i = 0; i < pool.Count; i++ ) {
            EqualData data = pool [i];
            RandomElementsDataValue ( data );
        }

        MessUpNumber ();
    }

    /// <summary>
    /// Fills each own cell, then adds own and linked values into Value and stamps ParentID and
    /// Index again.
    /// </summary>
    private void RandomElementsDataValue ( EqualData data )
    {
        data.Value = 0;

        for ( int i = 0, max = data.Length; i < max; i++ ) {
            int value = 0;
            if ( data.ElementsData[i].ElementsValue != -1 ) {
                value = RandomStraightAndScatter ();

                elementsID++;

                data.ElementsData [i].ElementsValue = value;

                BigBowl.Add ( value );
                // Once a digit has been placed Main.MaxSameNumber times, it is no longer offered
                // to scattered cells; run digits come from LinkBowl regardless.
                int uses = 0;
                foreach ( int index in BigBowl ) {
                    if ( value == index )
                        uses++;
                }
                if ( uses >= Main.MaxSameNumber ) {
                    ValidBowl.Remove ( value );
                }
            } else {
                value = data.GetValueByElementIndex ( i ); 
            }

            data.ElementsData [i].ParentID = data.ID;
            data.ElementsData [i].Index = i;
            data.Value += value;

        }
    }

    /// <summary>
    /// Chooses between a run digit and a scattered one. The run chance is run digits left divided
    /// by open cells: 3 left with 10 open gives 0.3. Once open cells are no more than the run
    /// digits left, Random.value never exceeds the chance, so every pick comes from the run.
    /// </summary>
    private int RandomStraightAndScatter ()
    {
        int max = LinkBowl.Count;

        float chance = (float)max / ( elementsNum - elementsID );

        if ( ValidBowl.Count > 0 && UnityEngine.Random.value > chance ) {
            int index = UnityEngine.Random.Range ( 0, ValidBowl.Count );
            int result = ValidBowl [index];
            
            ScatterBowl.Add ( result );
            ScatterBowl.Sort ();
            
            // The digit 0 may be scattered only once.
            if ( result == 0 )
                ValidBowl.Remove ( 0 );
            
            // Scans each window of range-1 sorted scattered digits; if each neighbour in it
            // differs by 1, the digits on either side leave ValidBowl so scattering cannot build a
            // second run as long as the real one. With range 4, the window [2, 3, 4] removes 1 and
            // 5.
            int diMax = range - 1;
            for ( int i = ( diMax - 1 ); i < ScatterBowl.Count; i++ ) {
                int steps = 0;
                for ( int j = 0; j < diMax - 1; j++ ) {
                    if ( ( ScatterBowl [i - j] - ScatterBowl [i - j - 1] ) == 1 ) {
                        steps++;
                    }
                }

                if ( steps + 1 == diMax ) {
                    int max1 = ScatterBowl [i];
                    int min1 = ScatterBowl [( i - ( diMax - 1 ) )];
                    if ( max1 + 1 < 10 )
                        ValidBowl.Remove ( max1 + 1 );
                    if ( min1 - 1 > 0 )
                        ValidBowl.Remove ( min1 - 1 );
                }
            }
            return result;
        } else {
            if ( LinkBowl.Count > 0 ) {
                int index = UnityEngine.Random.Range ( 0, LinkBowl.Count );
                int result = LinkBowl [index];
                // Placed run digits wait in BackupBowl and rejoin ValidBowl once the whole run is
                // placed.
                if ( result != 0 )
                    BackupBowl.Add ( result );
                LinkBowl.RemoveAt ( index );

                if ( LinkBowl.Count == 0 ) {
                    ValidBowl.AddRange ( BackupBowl );
                }
                return result;
            } else {
                // With both bowls empty, the cell gets 0.
                print ( "# RandomStraightAndScatter WARNING #" );
                return 0;
            }
        }
    }

    /// <summary>
    /// Appends a blank equation: every cell 0 and unlinked, every operator 1, and the ID taken from
    /// the counter.
    /// </summary>
    public EqualData GenerateEquation ( int length )
    {
        EqualData data = new EqualData ();
        data.LinkNum = new int[length];
        data.ID = equalID;
        data.Value = 0;
        data.Length = length;
        data.OperatorArr = new int[length - 1];
        for ( int i = 0; i < data.OperatorArr.Length; i++ ) {
            data.OperatorArr [i] = 1;
        }
        data.ElementsData = new EqualElementsData[length];
        for ( int i = 0; i < data.ElementsData.Length; i++ ) {
            data.ElementsData [i] = new EqualElementsData ();
            data.ElementsData [i].ElementsValue = 0;
            data.ElementsData [i].ParentID = equalID;
            data.ElementsData [i].Index = i;
        }
        pool.Add ( data );
        equalID++;
        return data;
    }
}

/// <summary>
/// One cell: an ElementsValue of -1 marks a cell owned by the node equation; ParentID and Index
/// name the cell and form its tip key.
/// </summary>
public class EqualElementsData
{
    public int ElementsValue;
    public int ParentID;
    public int Index;
}

/// <summary>
/// An equation whose cells should sum to Value. A -1 cell stands for cell NodeDataIndex of Node, so
/// reads and writes of it go to that equation; every -1 cell in one equation maps to the same node
/// cell.
/// </summary>
public class EqualData
{
    public int ID;
    public int Value;
    public int Length;
    public EqualElementsData[] ElementsData;
    public int[] OperatorArr;
    public EqualData Node;
    public int NodeDataIndex;
    public int NodeID;

    public int[] LinkNum;
    public float colorAngle;

    /// <summary>
    /// Parses "ID,Value,Length/cells/operators/node", where cells are value,parent,index triples,
    /// operators has Length-1 entries, and node is the node ID or null, followed by NodeDataIndex,
    /// NodeID and one LinkNum per cell. Example: 3,10,2/4,3,0,6,3,1/1/null,0,0,0,0 is 4+6 with sum
    /// 10. Missing parts or non-numbers throw.
    /// </summary>
    public void Initialize ( string data, out int isNode )
    {
        string[] parts = data.Split ( '/' );
        string[] header = parts [0].Split ( ',' );
        ID = int.Parse ( header [0] );
        Value = int.Parse ( header [1] );
        Length = int.Parse ( header [2] );

        string[] elements = parts [1].Split ( ',' );
        ElementsData = new EqualElementsData[Length];
        int index = 0;
        int elementsIndex = 0;
        while ( index < Length ) {
            EqualElementsData eed = new EqualElementsData ();
            eed.ElementsValue = int.Parse ( elements [elementsIndex] );
            eed.ParentID = int.Parse ( elements [elementsIndex + 1] );
            eed.Index = int.Parse ( elements [elementsIndex + 2] );
            ElementsData [index] = eed;
            
            index++;
            elementsIndex += 3;
        }
        string[] operators = parts [2].Split ( ',' );

        OperatorArr = new int[Length - 1];
        for ( int i = 0; i < Length - 1; i++ ) {
            OperatorArr [i] = int.Parse ( operators [i] );
        }

        string[] nodeValues = parts [3].Split ( ',' );
        if ( nodeValues [0] != "null" ) {
            // The node ID is returned through isNode so the manager can link the object once it
            // finds it.
            isNode = int.Parse ( nodeValues [0] );
        } else {
            isNode = -1;
        }

        NodeDataIndex = int.Parse ( nodeValues [1] );
        NodeID = int.Parse ( nodeValues [2] );

        LinkNum = new int[Length];
        for ( int j = 0; j < Length; j++ ) {
            LinkNum [j] = int.Parse ( nodeValues [j + 3] );
        }
    }

    /// <summary>
    /// Writes the layout Initialize reads; the node's own ID is written rather than NodeID.
    /// </summary>
    public string Serialize ()
    {
        string result = string.Empty;
        result += ( ID.ToString () + "," + Value.ToString () + "," + Length.ToString () + "/");
        for ( int i = 0; i < Length; i++ ) {
            result += ( ElementsData [i].ElementsValue.ToString () + "," + ElementsData [i].ParentID.ToString () 
                + "," + ElementsData [i].Index.ToString () + ",");
        }
        // TrimEnd drops the comma after the last triple before the slash is added.
        result = result.TrimEnd ( ',' ) + "/";
        for ( int i = 0; i < OperatorArr.Length; i++ ) {
            result += ( OperatorArr [i].ToString () + ",");
        }
        result = result.TrimEnd (',')+ "/";
        if ( Node != null ) {
            result += ( Node.ID.ToString() + ",");
        } else {
            result += "null,";
        }
        result += ( NodeDataIndex + "," + NodeID + ",");  

        for ( int i = 0; i < Length; i++ ) {
            result += ( LinkNum [i].ToString () + "," );
        }
        // Drops the final comma.
        result = result.Substring ( 0, result.Length - 1 );
        return result;
    }

    /// <summary>
    /// Follows links recursively until it reaches a cell that holds its own value.
    /// </summary>
    public int GetValueByElementIndex ( int i )
    {
        if ( ElementsData [i].ElementsValue == -1 ) {
            return Node.GetValueByElementIndex ( NodeDataIndex );
        } else {
            return ElementsData [i].ElementsValue;
        }
    }

    /// <summary>
    /// By default it also increments the owning cell's counter before returning it.
    /// </summary>
    public int GetLinkNumByIndex ( int i, bool isAdd = true )
    {
        if ( ElementsData [i].ElementsValue == -1 ) {
            return Node.GetLinkNumByIndex ( NodeDataIndex, isAdd );
        } else {
            if ( isAdd ) {
                LinkNum [i]++;
            }
            return LinkNum [i];
        }
    }

    /// <summary>
    /// Replaces the owning cell object, following the link for -1 cells.
    /// </summary>
    public void SetElementsDataByIndex ( int i, EqualElementsData data )
    {
        if ( ElementsData [i].ElementsValue == -1 ) {
            Node.SetElementsDataByIndex ( NodeDataIndex, data );
        } else {
            ElementsData [i] = null;
            ElementsData[i] = data;
        } 
    }

    /// <summary>
    /// Returns a copy, so changes take effect only through SetElementsDataByIndex.
    /// </summary>
    public EqualElementsData GetElementsDataByIndex ( int i )
    {
        if ( ElementsData [i].ElementsValue == -1 ) {
            return Node.GetElementsDataByIndex ( NodeDataIndex );
        } else {
            EqualElementsData result = new EqualElementsData () {
                ElementsValue = ElementsData[i].ElementsValue,
                ParentID = ElementsData[i].ParentID,
                Index = ElementsData[i].Index,
            };
            return result;
        }
    }

    public bool isEqual ()
    {
        if ( Summation () == Value ) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Sums the resolved cell values, which isEqual compares with Value; the operators are not
    /// read.
    /// </summary>
    public int Summation ()
    {
        int value = 0;
        for ( int i = 0; i < Length; i++ ) {
            value += GetValueByElementIndex ( i );
        }
        return value;
    }
}

/// <summary>
/// A preset two-cell equation: the target sum and its two addends in elementsArr.
/// </summary>
public class EqualMessupData
{
    public int value;
    public int length;
    public int[] elementsArr;
    public int[] messupArr;
}
