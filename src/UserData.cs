using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserData
{
    /// <summary>
    /// Every instance method below reads and writes this shared instance, not the object it is
    /// called on.
    /// </summary>
    public static UserData instance;

    //A dictionary holding level status for each theme.
    public Dictionary<string, int[]> unlockedLevels;

    //A dictionary holding  levels stars value.
    public Dictionary<string, int[]> starsLevels;

    public UserData()
    {
        // Only the first constructed object becomes the shared instance; later ones get their own
        // empty dictionaries, which the methods never touch.
        if (instance == null)
        {
            instance = this;
            Debug.Log("UserData Instance created");
        }

        unlockedLevels = new Dictionary<string, int[]>();
        starsLevels = new Dictionary<string, int[]>();
    }

    //Unlock the level and save the data.
    public void UnlockLevel(string themeName, int levelNumber)
    {
        if (!instance.unlockedLevels.ContainsKey(themeName))
        {
            // Unlock arrays hold 9 slots, indexes 0 to 8; any other levelNumber throws.
            instance.unlockedLevels[themeName] = new int[9];
            for (int i = 1; i < 9; i++)
            {
                instance.unlockedLevels[themeName][i] = 0;
            }
        }
        instance.unlockedLevels[themeName][levelNumber] = 1;
        instance.SaveConfiguration();
    }

    //Setting Stars to Levels and save the data if the new star value is bigger than the saved one.
    public void SetStarsForLevel(string themeName, int levelNumber, int starNumber)
    {
        if (!instance.starsLevels.ContainsKey(themeName))
        {
            // Star arrays hold 8 slots, indexes 0 to 7; any other levelNumber throws.
            instance.starsLevels[themeName] = new int[8];
            for (int i = 0; i < 8; i++)
            {
                instance.starsLevels[themeName][i] = 0;
            }
        }
        // Only a higher rating is stored and saved; with 3 saved and 2 given, nothing changes.
        if (instance.starsLevels[themeName][levelNumber] < starNumber)
        {
            instance.starsLevels[themeName][levelNumber] = starNumber;
            instance.SaveConfiguration();
        }
    }

    //Get Level status that determines if the level is locked or unlocked.
    public int GetLevelStatus(string themeName, int levelNumber)
    {
        // Unknown themes read as locked (0) rather than throwing.
        if (!instance.unlockedLevels.ContainsKey(themeName))
        {
            return 0;
        }
        else
        {
            return instance.unlockedLevels[themeName][levelNumber];
        }
    }

    //Get how many stars have been given and do set for a specific level.
    public int GetLevelStars(string themeName, int levelNumber)
    {
        if (!instance.starsLevels.ContainsKey(themeName))
        {
            return 0;
        }
        else
        {
            return instance.starsLevels[themeName][levelNumber];
        }
    }

    //Save the data to a file.
    public void SaveConfiguration()
    {
        // Writes the whole shared instance, replacing the previous file.
        Serializer.Save(Application.persistentDataPath + "/UserData.dat", instance);
    }

    //Load the data from a file.
    public void LoadConfiguration()
    {
        UserData tempData = Serializer.Load<UserData>(Application.persistentDataPath + "/UserData.dat");

        // A missing or unreadable file leaves the current instance in place.
        if (tempData != null)
        {
            instance = tempData;
        }
    }

    //Get the index of the next unlocked level to set to start from it.
    public int GetNextAvailableLevel(string themeName)//start from 1
    {
        // Gives the highest unlocked index plus one, so levels 0 and 2 unlocked gives 3; no
        // unlocks or an unknown theme gives 0.
        int highestNumber = 0;
        if (instance.unlockedLevels.ContainsKey(themeName))
        {
            for (int i = 0; i < 9; i++)
            {
                if (instance.unlockedLevels[themeName][i] == 1)
                {
                    highestNumber = i + 1;
                }
            }
        }
        return highestNumber;
    }
}
