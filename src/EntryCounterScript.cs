/*
 * Keeps the first instance alive across scene loads and destroys later copies, and holds a counter
 * that others can increment and read.
 */
using UnityEngine;

public class EntryCounterScript : MonoBehaviour
{

	static EntryCounterScript instanceRef;


	int myAwesomeCounter;

	// Use this for initialization
	void Start()
	{
	
		//MAKE THIS GAME OBJECT PERSIST BETWEEN SCENES!
		if(instanceRef == null)
		{
			instanceRef = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
			DestroyImmediate(this.gameObject);

	}

	public void incrementCounter()
	{
		myAwesomeCounter++;
	}

	public int getCounter()
	{
		return myAwesomeCounter;
	}

}
