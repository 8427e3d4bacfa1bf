/*
 * Builds a fixed table that maps levels, and tutorial id plus step pairs, to send ids, then writes
 * it as JSON to the streaming-assets folder. AnalyticTutorials holds the table's six lists and
 * looks up a send id in any of them, returning -1 when no entry matches. AnalyticStruct pairs a
 * level with a send id, and TutorialStruct adds a tutorial id and a step. Newtonsoft.Json
 * attributes give the serialized fields short key names.
 */
using System.Collections.Generic;
using System.IO;
using TelreVex.Wonderland;

using UnityEngine;
public class AnalyticTutorialData : MonoBehaviour{
    /// <summary>
    /// The arguments are (level, sendId) for AnalyticStruct and (level, sendId, tutorialId, step)
    /// for TutorialStruct.
    /// </summary>
    private static void CreateJson() {
        AnalyticTutorials currentTutorial = new AnalyticTutorials();
        // Levels 1 to 7 each have exactly one entry, so a level lookup here never meets a
        // duplicate.
        currentTutorial.sendCompleteLevel = new List<AnalyticStruct>();
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(1, 6));
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(2, 10));
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(3, 16));
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(4, 20));
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(5, 25));
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(6, 29));
        currentTutorial.sendCompleteLevel.Add(new AnalyticStruct(7, 33));

        // No entry for level 1, so GetSendId returns -1 for it.
        currentTutorial.sendStartLevelPlayTap = new List<AnalyticStruct>();
        currentTutorial.sendStartLevelPlayTap.Add(new AnalyticStruct(2, 7));
        currentTutorial.sendStartLevelPlayTap.Add(new AnalyticStruct(3,13));
        currentTutorial.sendStartLevelPlayTap.Add(new AnalyticStruct(4, 17));
        currentTutorial.sendStartLevelPlayTap.Add(new AnalyticStruct(5, 23));
        currentTutorial.sendStartLevelPlayTap.Add(new AnalyticStruct(6, 27));
        currentTutorial.sendStartLevelPlayTap.Add(new AnalyticStruct(7, 30));

        // Tutorial 2, step 0 appears at levels 3 and 4, so a lookup without a level returns the
        // first one, 14, and passing level 4 returns 18.
        currentTutorial.sendTutorGameFieldTap = new List<TutorialStruct>();
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(1, 4, 0, 0));
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(2, 8, 1, 0));
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(2, 9, 1, 1));
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(3, 14, 2, 0));
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(3, 15, 2, 1));
        
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(4, 18, 2, 0));
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(4, 19, 3, 1));

        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(5, 24, 3, 0));

        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(6, 28, 3, 0));

        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(7, 31, 7, 0));
        currentTutorial.sendTutorGameFieldTap.Add(new TutorialStruct(7, 32, 7, 1));



        // Only two entries, and they have different tutorial ids, so any lookup matches at most
        // one.
        currentTutorial.sendTutorGameContinueTap = new List<TutorialStruct>();
        currentTutorial.sendTutorGameContinueTap.Add(new TutorialStruct(1, 5, 0, 1));
        
        
        currentTutorial.sendTutorGameContinueTap.Add(new TutorialStruct(6, 28, 6, 0));

        currentTutorial.sendTutorMenuContinueTap = new List<TutorialStruct>();
        currentTutorial.sendTutorMenuContinueTap.Add(new TutorialStruct(2, 12, 2, 0));
        currentTutorial.sendTutorMenuContinueTap.Add(new TutorialStruct(5, 26, 6, 0));

        // Level 13 carries two entries with different tutorial ids, 12 and 5.
        currentTutorial.sendCustomGameFieldTap = new List<TutorialStruct>();
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(9, 1, 4, 0));
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(11, 2, 10, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(13, 3, 12, 0));
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(13, 4, 5, 2));
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(14, 5, 5, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(18, 6, 18, 0));
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(18, 7,18 ,1));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(21, 8,20 ,0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(23, 9, 9, 0));
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(23, 10, 9, 1));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(31, 11, 30, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(33, 12, 33, 0));
        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(33, 13, 33, 1));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(46, 14, 45, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(61, 15, 60, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(81, 16, 80, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(101, 17, 100, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(121, 18, 120, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(301, 20, 300, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(381, 21, 380, 0));

        currentTutorial.sendCustomGameFieldTap.Add(new TutorialStruct(461, 22, 460, 0));


        // The serialized table replaces the AnalyticTutorial file in the streaming-assets path.
        string json = LocalDataManager.Serialize(currentTutorial);
        LocalDataManager.SaveData(Path.Combine(ConstPath.JSON_STREAMING_ASSETS, "AnalyticTutorial"), json,false);
    }



}
public class AnalyticTutorials
{
    public List<AnalyticStruct> sendCompleteLevel;
    public List<AnalyticStruct> sendStartLevelPlayTap;
    public List<TutorialStruct> sendTutorMenuContinueTap;
    public List<TutorialStruct> sendTutorGameContinueTap;
    public List<TutorialStruct> sendTutorGameFieldTap;
    public List<TutorialStruct> sendCustomGameFieldTap;

    /// <summary>
    /// Returns the send id of the first entry whose level matches, or -1 if none does; List.Find
    /// yields null for no match.
    /// </summary>
    public int GetSendId(List<AnalyticStruct> list, int level)
    {
        var dataStructs = list.Find(i => i.level == level);
        return dataStructs == null ? -1 : dataStructs.sendId;
    }

    /// <summary>
    /// A negative level drops the level check. For example, tutorialId 2 and step 1 in
    /// sendTutorGameFieldTap find (3, 15, 2, 1) and return 15, but adding level 4 finds nothing and
    /// returns -1.
    /// </summary>
    public int GetSendId(List<TutorialStruct> list, int tutorialId, int step, int level = -1)
    {
        var dataStructs = list.Find(i => i.tutorialId == tutorialId && i.step == step
                                         && (level < 0 || i.level == level));
        return dataStructs == null ? -1 : dataStructs.sendId;
    }
}
public class AnalyticStruct
{
    /// <summary>
    /// These attributes set the JSON key names written by Newtonsoft.Json.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("lvl")]
    public int level;
    [Newtonsoft.Json.JsonProperty("sId")]
    public int sendId;
    public AnalyticStruct(int level, int sendId)
    {
        this.level = level;
        this.sendId = sendId;
    }

}
public class TutorialStruct : AnalyticStruct
{
    [Newtonsoft.Json.JsonProperty("tId")]
    public int tutorialId;
    [Newtonsoft.Json.JsonProperty("step")]
    public int step;
    public TutorialStruct(int level, int sendId, int tutorialId, int step) : base(level, sendId)
    {
        this.tutorialId = tutorialId;
        this.step = step;
    }
}
