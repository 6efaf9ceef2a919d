/*
 * Builds, in Awake, the fixed obstacle patterns that TrackManager plays. There are seven sections,
 * each a list of five rows, and each row is a Spawner holding one ObjectToSpawn per lane for five
 * lanes. TrackManager copies sections in its Start, so this list must be filled in Awake first.
 * TrackManager spawns one row per tick, uses the row's array index as the lane number, and later
 * picks sections by random index.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{

    /// <summary>
    /// The outer index selects a section and the inner index selects a row within it.
    /// </summary>
    public List<List<Spawner>> sections = new List<List<Spawner>>();

    public void Awake()
    {

        //initialize testing positions
        List<Spawner> sectionA = new List<Spawner>();
        {
            // Each block fills a local list and then assigns it, so the list created just above is
            // replaced.
            List<Spawner> section = new List<Spawner>();
            // Lane 0 is the lane moveVikingLeft stops at. This row puts TREE1 in lane 0 and TREE2
            // in lane 4, leaving lanes 1 to 3 open.
            section.Add(new Spawner(Spawner.ObjectToSpawn.TREE1 , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.TREE2 ));
            section.Add(new Spawner(Spawner.ObjectToSpawn.TREE1 , Spawner.ObjectToSpawn.STONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.TREE1 ));
            section.Add(new Spawner(Spawner.ObjectToSpawn.TREE1 , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.TREE1 ));
            section.Add(new Spawner(Spawner.ObjectToSpawn.TREE1 , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.STONE , Spawner.ObjectToSpawn.TREE1 ));
            section.Add(new Spawner(Spawner.ObjectToSpawn.TREE1 , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.NONE , Spawner.ObjectToSpawn.TREE1 ));
            sectionA = section;
        }

		
		// This section is dense. In the row below, lane 1 is the only open lane.
		List<Spawner> sectionB = new List<Spawner>();
		{
			List<Spawner> section = new List<Spawner>();
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.TREE2 ));
			// Only lane 2 is open, so the player must move one lane right from the previous row's
			// gap.
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.TREE1 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.TREE1 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1 ));
			// TrackManager tweens NPCs over 4 s instead of 2 s, so this NPC4 in lane 0 travels
			// more slowly than the trees in the same row.
			section.Add (new Spawner(Spawner.ObjectToSpawn.NPC4, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.TREE1 ));
			sectionB = section;
		}

		
		// The open lanes in this section shift from row to row, for example lanes 0 to 3 open in
		// the first row.
		List<Spawner> sectionC = new List<Spawner>();
		{
			List<Spawner> section = new List<Spawner>();
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE2 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.TREE2 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE ,Spawner.ObjectToSpawn.TREE3 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE ));
			sectionC = section;
		}

		
		// The trees in this section move toward the middle and back out, with only one lane
		// blocked in the middle row.
		List<Spawner> sectionD = new List<Spawner>();
		{
			List<Spawner> section = new List<Spawner>();
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE ,Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1 ));
			sectionD = section;
		}

		
		// This section is mostly single stones. The first two rows block only lane 0.
		List<Spawner> sectionE = new List<Spawner>();
		{
			List<Spawner> section = new List<Spawner>();
			section.Add (new Spawner(Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE2 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			sectionE = section;
		}

		
		// Stones fill lane 2 for three rows in a row, and an NPC3 appears in lane 3.
		List<Spawner> sectionF = new List<Spawner>();
		{
			List<Spawner> section = new List<Spawner>();
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NPC3, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE ));
			sectionF = section;
		}
		
		
		// The first two rows repeat sectionA's first two rows. The fourth row places an NPC2 in
		// the middle lane.
		List<Spawner> sectionG = new List<Spawner>();
		{
			List<Spawner> section = new List<Spawner>();
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE2 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE3, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE1, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NPC2, Spawner.ObjectToSpawn.STONE, Spawner.ObjectToSpawn.TREE1 ));
			section.Add (new Spawner(Spawner.ObjectToSpawn.TREE2, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.NONE, Spawner.ObjectToSpawn.TREE1 ));
			sectionG = section;
		}


        // mSectionPointer in TrackManager starts at 0, so sectionA plays first. After that,
        // sections are picked at random by index.
        sections.Add(sectionA);
        sections.Add(sectionG);


        sections.Add(sectionB);
        sections.Add(sectionC);
        sections.Add(sectionD);
        sections.Add(sectionE);
        sections.Add(sectionF);
    }

}

/// <summary>
/// One row of the track, holding exactly one entry per lane.
/// </summary>
public class Spawner
{

    /// <summary>
    /// NONE has the value 0, so a freshly created array is all NONE. TrackManager spawns nothing
    /// for it. NPC1, LOG, AXE and BANNER have prefabs in TrackManager but none of the patterns
    /// above use them.
    /// </summary>
    public enum ObjectToSpawn
    {
        NONE,
        TREE1,
        TREE2,
        TREE3,
        STONE,
        NPC1,
        NPC2,
        NPC3,
        NPC4,
        LOG,
        AXE,
        BANNER
    }

    /// <summary>
    /// Arguments a to e fill lanes 0 to 4. The field initializer creates the array before this body
    /// runs.
    /// </summary>
    public Spawner(ObjectToSpawn a, ObjectToSpawn b, ObjectToSpawn c, ObjectToSpawn d, ObjectToSpawn e)
    {
        spawnObject[0] = a;
        spawnObject[1] = b;
        spawnObject[2] = c;
        spawnObject[3] = d;
        spawnObject[4] = e;
    }

    /// <summary>
    /// TrackManager loops over this length and indexes laneStartPoints and laneEndPoints with it,
    /// so both need at least five entries.
    /// </summary>
    public ObjectToSpawn[] spawnObject = new ObjectToSpawn[5];



}
