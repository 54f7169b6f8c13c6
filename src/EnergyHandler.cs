/*
 * Keeps a need meter for several rooms, each saved in PlayerPrefs together with its last update
 * time, and changes the meters by elapsed real time, so time spent outside the app also counts.
 * One persistent instance builds the list in Start and runs two loops. Timer drains each meter
 * every 15 seconds, or refills the bedroom meter while asleep, and DialogueTimer asks for care
 * when a need is low. AddEnergy lets other scripts change a meter, and pausing the app schedules
 * local notifications from the current values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnergyHandler : MonoBehaviour {

    public class Energy
    {
        public float energyValue;
        public DateTime date;
        public string dateLastUpdated;
        public string energyValueString;
        public TimeSpan countdownTime;

        /// <summary>
        /// Loads the saved value, or 50 when absent, and the last update time, which is stored as
        /// DateTime.ToBinary text under name + "_Time" and defaults to now; countdownMinutes is how
        /// many minutes one point lasts.
        /// </summary>
        public Energy(string name, int countdownMinutes)
        {
            countdownTime = new TimeSpan(0, countdownMinutes, 0);

            dateLastUpdated = name + "_Time";
            energyValueString = name;

            string dateString = PlayerPrefs.GetString(dateLastUpdated, DateTime.Now.ToBinary().ToString());
            energyValue = PlayerPrefs.GetFloat(name, 50);

            date = DateTime.FromBinary(Convert.ToInt64(dateString));
        }

    }

    private ArrayList energyList;
    public static EnergyHandler instance;
    private string[] emptyEnergy;
    /// <summary>
    /// Skips the first pause callback, so start-up neither schedules notifications nor starts
    /// another Timer.
    /// </summary>
    bool firstStart=true;
    // Use this for initialization
    void Start() {

        // Only the first instance survives; later ones remove just this component and return
        // before building a list or starting loops.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroys only this component, not the GameObject.
            DestroyImmediate(this);
            return;
        }

        DontDestroyOnLoad(gameObject);

        energyList = new ArrayList();

        // The second argument is minutes per point: living room and stage lose one point every 2
        // minutes, the others every minute.
        energyList.Add(new Energy(Constants.LIVINGROOM_ENERGY, 2));
        energyList.Add(new Energy(Constants.BEDROOM_ENERGY, 1));
        energyList.Add(new Energy(Constants.BATHROOM_ENERGY, 1));
        energyList.Add(new Energy(Constants.KITCHENROOM_ENERGY, 1));
        energyList.Add(new Energy(Constants.GYMROOM_ENERGY, 1));
        energyList.Add(new Energy(Constants.PLAYGROUNDROOM_ENERGY, 1));
        energyList.Add(new Energy(Constants.STAGEROOM_ENERGY, 2));
    

        StartCoroutine(Timer());
        StartCoroutine(DialogueTimer());
    }

    private void OnApplicationPause(bool pause)
    {
        if(firstStart){
            firstStart = false;
        }
        else if (pause)
        {
            GameClosingFunctions();
        }
        else
        {
            // Resuming starts Timer, whose first pass catches up the time spent paused.
            StartCoroutine(Timer());
        }
    }

    public void GameClosingFunctions()
    {
        StopCoroutine(Timer());
        SetNotifications();
        
    }

    private void SetNotifications()
    {
        foreach (Energy energy in energyList)
        {
            // The delay is the points left times minutes per point plus a margin; for example,
            // living room at 50 with 2 minutes gives 50 * 2 + 5 = 105. Gym, playground and stage
            // get no notice.
            if (energy.energyValueString == Constants.LIVINGROOM_ENERGY)
            {
                NotificationManager.SetNotification(1, Application.productName, "Let’s have fun", (int)(energy.energyValue * energy.countdownTime.TotalMinutes) + 5);
            }
            if (energy.energyValueString == Constants.BATHROOM_ENERGY)
            {
                NotificationManager.SetNotification(2, Application.productName, "I need to use the toilet", (int)(energy.energyValue * energy.countdownTime.TotalMinutes) + 7);
            }
            if (energy.energyValueString == Constants.KITCHENROOM_ENERGY)
            {
                NotificationManager.SetNotification(4, Application.productName, "Come and feed me", (int)(energy.energyValue * energy.countdownTime.TotalMinutes) + 6);
            }
            if (energy.energyValueString == Constants.BEDROOM_ENERGY)
            {
                if (!(PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1))
                {
                    NotificationManager.SetNotification(3, Application.productName, "Put me to bed", (int)(energy.energyValue * energy.countdownTime.TotalMinutes) + 8);
                }
                else
                {
                    // While asleep the bedroom meter rises, so the delay is the time to refill it:
                    // at 80, (100 - 80) * 1 + 5 = 25.
                    NotificationManager.SetNotification(3, Application.productName, "Wake me up", (int)((100f - energy.energyValue) * energy.countdownTime.TotalMinutes + 5));


                }
            }


        }
        // Sent whatever the meters are, with 3 * 24 * 60 = 4320, three days counted in minutes
        // like the other delays.
        NotificationManager.SetNotification(5, Application.productName, "I miss you, come back", 3 * 24 * 60);


    }

    IEnumerator Timer()
    {
        while (true)
        {
            foreach (Energy energy in energyList)
            {
                // Only meters last updated more than one countdown ago change; the saved value is
                // reloaded first, so changes written by AddEnergy are used.
                if (DateTime.Now - energy.date > energy.countdownTime)
                {
                    energy.energyValue = PlayerPrefs.GetFloat(energy.energyValueString);

                    TimeSpan loadTime = DateTime.Now - energy.date;

                    if (energy.energyValueString == Constants.BEDROOM_ENERGY)
                    {
                        if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1)
                        {
                            // Whole points from elapsed time: 3.4 minutes on a 1-minute meter
                            // gives RoundToInt(3.4) = 3, and the leftover time is dropped because
                            // the date resets to now below.
                            energy.energyValue += Mathf.RoundToInt((float)loadTime.TotalMinutes / (float)energy.countdownTime.TotalMinutes);
                            if (energy.energyValue >= 100)
                            {
                                energy.energyValue = 100;
                            }
                        } else
                        {
                            energy.energyValue -= Mathf.RoundToInt((float)loadTime.TotalMinutes / (float)energy.countdownTime.TotalMinutes);
                            if (energy.energyValue <= 0)
                            {
                                energy.energyValue = 0;
                            }
                        }


                    } else {
                        energy.energyValue -= Mathf.RoundToInt((float)loadTime.TotalMinutes / (float)energy.countdownTime.TotalMinutes);

                        if (energy.energyValue <= 0)
                        {
                            energy.energyValue = 0;
                        }
                    }

                    // Resetting and saving the date makes the next pass, and the next launch,
                    // count only from this moment.
                    energy.date = DateTime.Now;

                    PlayerPrefs.SetString(energy.dateLastUpdated, DateTime.Now.ToBinary().ToString());

                    PlayerPrefs.SetFloat(energy.energyValueString, energy.energyValue);

                    // Tells the button UI to refresh; the empty catch lets this run in scenes
                    // where that handler has no instance.
                    try
                    {
                        UIButtonHandler.instance.updateButtonsTrigger = true;
                    }
                    catch (Exception)
                    {
                    }

                }

                if (!PlayerPrefs.HasKey(energy.dateLastUpdated))
                {
                    PlayerPrefs.SetString(energy.dateLastUpdated, DateTime.Now.ToBinary().ToString());
                }

                if (!PlayerPrefs.HasKey(energy.energyValueString))
                {
                    PlayerPrefs.SetFloat(energy.energyValueString, energy.energyValue);
                }

            }

            yield return new WaitForSeconds(15f);
        }
    }

    /// <summary>
    /// Every 50 to 80 seconds, shows a random request for a need below 5 in room scenes, only while
    /// awake and idle.
    /// </summary>
    IEnumerator DialogueTimer()
    {
        // Size 4 is enough, since at most three needs can add a line in one pass.
        emptyEnergy = new string[4];

        while (true)
        {
            // index restarts each pass, and Random.Range(0, index) excludes index, so lines left
            // over from earlier passes are never shown.
            int index = 0;
            yield return new WaitForSeconds(UnityEngine.Random.Range(50, 80));
            String sceneName = SceneManager.GetActiveScene().name;

            // Runs only in four room scenes, while awake and with layer 0 idle, and reads
            // in-memory values rather than PlayerPrefs.
            if (sceneName == Constants.LIVINGROOM || sceneName == Constants.KITCHENROOM || sceneName == Constants.BATHROOM  || sceneName == Constants.BEDROOM)
                if (PlayerPrefs.GetInt(Constants.IS_SLEEPING) != 1)
                    if (Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE))
                {
                    foreach (Energy energy in energyList)
                    {
                        if (energy.energyValue < 5)
                        {
                            if (energy.energyValueString == Constants.BATHROOM_ENERGY)
                            {
                                emptyEnergy[index] = "Take me to toilet";
                                index++;
                            }
                            if (energy.energyValueString == Constants.KITCHENROOM_ENERGY)
                            {
                                emptyEnergy[index] = "I am hungry. Feed me";
                                index++;
                            }
                            if (energy.energyValueString == Constants.BEDROOM_ENERGY)
                            {
                                emptyEnergy[index] = "Put me to bed, I am sleepy!";
                                index++;
                            }
                        }
                    }

                    if (index != 0)
                    DialogueBalloon.instance.ShowDialogue(emptyEnergy[UnityEngine.Random.Range(0, index)]);
                }
        }
    }


    /// <summary>
    /// Changes the in-memory meter and its saved value separately, each clamped to 0..100, and
    /// resets the update time so decay starts over; for example, a saved 95 plus 10 is written as
    /// 100.
    /// </summary>
    public void AddEnergy(string energyName, float energyValue)
    {
        foreach (Energy energy in energyList)
        {
            if (energy.energyValueString == energyName)
            {
                energy.energyValue += energyValue;
                energy.date = DateTime.Now;

                if (energy.energyValue >= 100)
                {
                    energy.energyValue = 100;
                }

                if (energy.energyValue <= 0)
                {
                    energy.energyValue = 0;
                }
            }
        }

        // Written even when no meter matches energyName, so an unknown name still creates keys.
        String dateString = energyName + "_Time";
        PlayerPrefs.SetString(dateString, DateTime.Now.ToBinary().ToString());

        PlayerPrefs.SetFloat(energyName, PlayerPrefs.GetFloat(energyName) + energyValue);

        if (PlayerPrefs.GetFloat(energyName) >= 100)
        {
            PlayerPrefs.SetFloat(energyName, 100);
        }

        if (PlayerPrefs.GetFloat(energyName) <= 0)
        {
            PlayerPrefs.SetFloat(energyName, 0);
        }

    }

}
