/*
 * Holds 20 play-time thresholds in seconds, with a label at the same index for each, and tests
 * whether the threshold after the last one reached has been exceeded. Callers keep the last
 * reached index and pass it back in.
 */
using UnityEngine;

public class TimeMilestones : MonoBehaviour
{	
	//values to be tracked in different moments of the progression
	public static int[] timeMilestones = new int[]{
		300,
		600, 
		900,
		1200,
		1800,  
		2400, 
		3000,
		3600,
		4800,
		6000,
		7200,
		9000,
		10800,
		14400,
		21600,
		28800, 
		36000,
		72000,
		180000,
		360000,
	};
	
	public static string[] timeMilestonesNames = new string[]{
		"0005 min",
		"0010 min", 
		"0015 min",
		"0020 min",
		"0030 min",  
		"0040 min", 
		"0050 min",
		"h: 1h",
		"h:1h 20 min",
		"h: 001h 40 min",
		"h: 002h",
		"h: 002,5h",
		"h: 003h",
		"h: 004h",
		"h: 006h",
		"h: 008h", 
		"h: 010h",
		"h: 020h",
		"h: 050h",
		"h: 100h"
	};
	
	//return true if the present time has a new milestone
	public static bool getNextMilestonePassed (int lastMilestoneAchieved, int timePlayed)
	{		
		StaticHelpers.Log ("TimeMilestones.getNextMilestone : " + lastMilestoneAchieved + " timePlayed: " + timePlayed);
		// A negative index means none reached, so index 0 (300) is checked next. With last 2 and
		// timePlayed 1300 it checks 1200 and returns true; exactly 1200 returns false because the
		// test is strict.
		if (lastMilestoneAchieved < 0)
			lastMilestoneAchieved = -1;
		
		lastMilestoneAchieved++;
		if (lastMilestoneAchieved >= timeMilestones.Length) {
			return false;		
		} else {
			if (timeMilestones [lastMilestoneAchieved] < timePlayed) {
				return true;
			}
		} 		
		
		return false;
	}
	
	
	/// <summary>
	/// No bounds check, so an index outside 0 to 19 throws.
	/// </summary>
	public static int getMilestoneTime (int index)
	{
		return timeMilestones [index];
	}
	
	public static string getMilestoneName (int index)
	{
		return timeMilestonesNames [index];
	}
	
	
	
}
