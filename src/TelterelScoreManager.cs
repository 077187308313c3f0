/*
 * Turns the game manager's end-of-race counts into two breakdowns, one for score and one for XP.
 * Each is summed by EndGameScore.calculateTotalScore. calculateScores reads the counters at the
 * moment it is called.
 */
using UnityEngine;

public struct EndGameScore{
	public int positionScore;
	public int flagCaptured;
	public int killsScore;
	public int goalScored;
	public int totalScore;

	/// <summary>
	/// Fills all five fields with one value, because a struct constructor must assign every field.
	/// </summary>
	public EndGameScore(int value){
		this.positionScore = value;
		this.flagCaptured = value;
		this.killsScore = value;
		this.totalScore= value;
		this.goalScored= value;
	}

	public void calculateTotalScore(){
		// totalScore is replaced rather than added to, so calling this twice gives the same
		// result.
		this.totalScore = this.positionScore+ this.goalScored + this.killsScore + this.flagCaptured;
	}
}

public class TelterelScoreManager : MonoBehaviour {

	public EndGameScore endGameScore;
	public EndGameScore endGameXP;
	public static TelterelScoreManager instance;
   
	int flagMultiplier = 10;
	int killsMultiplier = 20;
	int goalMultiplier = 30;

    int flagXpMultiplier = 10;
    int killsXpMultiplier = 20;
    int goalXpMultiplier = 30;
    void Awake()
    {
        instance = this;
    }

    public void calculateScores()
    {
        // Position 50 with 2 kills, 3 flags and 1 goal gives a score of 50 + 40 + 30 + 30 = 150.
        endGameScore = new EndGameScore(0);
        endGameScore.positionScore = TelterelGameManager.instance.positionScore;
        endGameScore.killsScore = TelterelGameManager.instance.enemiesKilled * killsMultiplier;
        endGameScore.flagCaptured = TelterelGameManager.instance.flagCaptured * flagMultiplier;
        endGameScore.goalScored = TelterelGameManager.instance.playerScore * goalMultiplier;
        endGameScore.calculateTotalScore();

        endGameXP = new EndGameScore(0);
        // XP takes XpScore as its position part; the XP multipliers match the score ones, so only
        // that part differs.
        endGameXP.positionScore = TelterelGameManager.instance.XpScore;
        endGameXP.killsScore = TelterelGameManager.instance.enemiesKilled * killsXpMultiplier;
        endGameXP.flagCaptured = TelterelGameManager.instance.flagCaptured * flagXpMultiplier;
        endGameXP.goalScored = TelterelGameManager.instance.playerScore * goalXpMultiplier;
        endGameXP.calculateTotalScore();
    }
}
