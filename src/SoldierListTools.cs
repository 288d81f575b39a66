/*
 * Static helpers for ordering squad-selection list entries and scoring soldiers.
 */
using UnityEngine;

class SoldierListTools : MonoBehaviour
{
	
   /// <summary>
   /// Orders list entries: soldiers by their order score, and recruits by 100000 plus level (level
   /// 3 gives 100003), so recruits follow soldiers that score below that. Equal scores fall back to
   /// comparing object names.
   /// </summary>
   public static int SoldierComparison( Transform a, Transform b)
   {
	   SquadSelectSoldierItem squadSoldierA = a.GetComponent<SquadSelectSoldierItem>();
	   SquadSelectSoldierItem squadSoldierB = b.GetComponent<SquadSelectSoldierItem>();

	   int aScore;
	   if(squadSoldierA != null)
	   {
	   	aScore = squadSoldierA.GetOrderScore();
	   }
	   else
	   {
		   SquadSelectRecruitItem squadRecruitA = a.GetComponent<SquadSelectRecruitItem>();
		   aScore = 100000 + squadRecruitA.GetLevel();
	   }
	   
	   int bScore;
	   if(squadSoldierB != null)
	   {
		   bScore = squadSoldierB.GetOrderScore();
	   }
	   else
	   {
		   SquadSelectRecruitItem squadRecruitB = b.GetComponent<SquadSelectRecruitItem>();
		   bScore = 100000 + squadRecruitB.GetLevel();
	   }
	  
	   if(aScore < bScore)
		  return -1;
	   else if( aScore > bScore)
	   	  return 1;
	   
	   return a.name.CompareTo(b.name);
   }
   
   /// <summary>
   /// The score is simply the soldier's ID.
   /// </summary>
   public static int ScoreSoldier( SoldierData soldier)
   {
      int score = 0;

	  score = soldier.GetID();
	  return score;
   }
}
