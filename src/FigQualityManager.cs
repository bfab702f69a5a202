/*
 * Holds the game's quality level and resolves named FigVar settings for it. Awake can force the
 * Ultra level and apply the matching Unity quality index and fixed time step. It then merges the
 * per-level variable lists into one dictionary, which GetVar reads. The static instance is set in
 * Awake and cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public enum FigQualityLevel
{
    Low = 0,
    Medium = 1,
    High = 2,
    Ultra = 3,
};


[System.Serializable]
public class FigQualityLevelItem
{
    public FigQualityLevel qualityLevel;
    public List<FigVar> varList = new List<FigVar>();
}



[System.Serializable]
public class FigQualityManager : MonoBehaviour
{
    public static FigQualityManager instance;

    [SerializeField]
    public bool autoSetQuality = true;
    [SerializeField]
    public FigQualityLevel currentQuality = FigQualityLevel.Ultra;

    public List<FigVar> defaultVars = new List<FigVar>();
    public List<FigVar> lowVars = new List<FigVar>();
    public List<FigVar> mediumVars = new List<FigVar>();
    public List<FigVar> highVars = new List<FigVar>();
    public List<FigVar> ultraVars = new List<FigVar>();

    Dictionary<string, FigVar> currentQualityVarsDict = new Dictionary<string, FigVar>();

    // Use this for initialization
    void Awake()
    {
        instance = this;

        if (autoSetQuality)
        {
            currentQuality = FigQualityLevel.Ultra;

            if (currentQuality == FigQualityLevel.Low)
            {
                QualitySettings.SetQualityLevel(0);
                Time.fixedDeltaTime = 0.04f; //25fps
            }
            else if (currentQuality == FigQualityLevel.Medium)
            {
                QualitySettings.SetQualityLevel(1);
                Time.fixedDeltaTime = 0.02f; //50fps
            }
            else if (currentQuality == FigQualityLevel.High)
            {
                QualitySettings.SetQualityLevel(2);
                Time.fixedDeltaTime = 0.02f; //50fps
            }
            else if (currentQuality == FigQualityLevel.Ultra)
            {
                QualitySettings.SetQualityLevel(3);
                Time.fixedDeltaTime = 0.02f; //50fps
            }

            Debug.Log("QUALITYMANAGER: Quality Autoset to " + currentQuality.ToString() + " and QualityLevel of index: " + QualitySettings.GetQualityLevel());
        }

        List<FigVar>[] lists = new List<FigVar>[] { defaultVars, lowVars, mediumVars, highVars, ultraVars };

        // lists is offset by one, with defaultVars at index 0, so level n maps to list n + 1.
        // Walking down from the current level and keeping only the first entry per name lets
        // higher levels override lower ones and the defaults; at Medium, mediumVars beats lowVars,
        // which beats defaultVars.
        for (int i = (int)currentQuality + 1; i >= 0; i--)
        {
            foreach (FigVar item in lists[i])
            {
                if (!currentQualityVarsDict.ContainsKey(item.name))
                {
                    currentQualityVarsDict.Add(item.name, item);
                }
            }
        }
    }

    public FigVar GetVar(string inName)
    {
        // Names must match the merged dictionary exactly. A missing name logs an error and returns
        // null, which callers must handle.
        if (!currentQualityVarsDict.ContainsKey(inName))
        {
            Debug.LogError("Quality Manager Var with name: " + inName + " does not exist!");
            return null;
        }
        return currentQualityVarsDict[inName];
    }

    void OnDestroy()
    {
        instance = null;
    }
}
