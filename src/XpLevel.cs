using UnityEngine;

/// Keeps Track Of XP value
public class XpLevel : MonoBehaviour
{

	public static XpLevel instance = null;

	//XP Value
	public int xpValue;

	//XP Level, Each level is 100 XP unit
	public int xpLevel;

	void Start ()
    {

		// Kept across scenes; instance is set in Start, so callers running before that see null.
		DontDestroyOnLoad(this.gameObject);

		instance = this;


		// Despite the key name, the stored value is total XP, and the level is derived from it.
		xpValue = PlayerPrefs.GetInt (Constants.XP_LEVEL,0);

	}

	/// Increases Xp value as required
	public void IncreaseXpValue(int _increaseValue)
	{

		// This is the level before the gain.
		xpLevel = GetXpLevel();



		//Getting Current Value
		xpValue = PlayerPrefs.GetInt(Constants.XP_LEVEL);

        //Add Xp Value
		xpValue += _increaseValue;

        //If Crosses Max
        //Make Its Value Equals To Max
        if (xpValue > Constants.MAX_XP_LEVEL)
        {

            // Caps total XP at MAX_XP_LEVEL; the save below stores the same value.
            xpValue = Constants.MAX_XP_LEVEL;

            // Save This Level
            PlayerPrefs.SetInt(Constants.XP_LEVEL, Constants.MAX_XP_LEVEL);

        }



		//Save Required Value
		PlayerPrefs.SetInt(Constants.XP_LEVEL, xpValue);


		// The XP display exists only in some scenes.
		if(UIButtonHandler.instance != null)
		{
		UIButtonHandler.instance.RefreshXp();
		}
	}

	/// XP level is getter which keep track about How many hunders installment are there in XP 
	/// Number of XP / 100 
	/// e.g in case of 543, floor value would be 5, eg in case of 222 floor value would be 2
	public int GetXpLevel()
	{
		// Dividing by 100f then flooring: 543 gives 5, 99 gives 0.
		return (Mathf.FloorToInt(PlayerPrefs.GetInt(Constants.XP_LEVEL) / 100f));
	}

	/// XP Value is actually remaning hundreds of XP step value under 100 , eg XP value
	/// (Number of XP) % 100 / 100 , e.g for 543 it return 43
	/// 
	/// inner part say it would return 43 and last 100 is mathematic operation to get value in decimal so that 
	/// we can use it for slider which takes values in decimal

	public float GetXpValue()
	{

		// Fraction of the current level for a slider: 543 gives 0.43.
		return ((PlayerPrefs.GetInt (Constants.XP_LEVEL)) % 100) / 100f;

	}


}
