using UnityEngine;

[System.Serializable]
 public class IBPlayer : MonoBehaviour {
  protected int playerNum; // player no. (1 or 2)
  
  public IBPlayer ()
  {
  	// Player 1 unless SetPlayer changes it.
  	playerNum = 1;
  }
  
  public virtual void SetPlayer(int p)
  {
    // Stored as given, with no range check.
    playerNum = p;
  }
  
  public virtual int GetPlayer()
  {
  	return playerNum;
  }
} // class
