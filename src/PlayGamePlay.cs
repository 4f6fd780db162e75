/*
 * Replays recorded button actions frame by frame. init seeds Unity's Random from the stored replay
 * seed, caches the game manager and loads the recorded actions. onStartGamePlay enables playback.
 * After that, each onGamePlayUpDate call sends every action whose press frame equals the given
 * frame to the PVP game manager and removes it, so each action fires once. init must run before
 * updates start, because pvpGameManager is only set there.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PlayGamePlay : MonoBehaviour {

    bool startPlay = false;
    List<ButtonSaveInfo> actionList = new List<ButtonSaveInfo>();
    List<ButtonSaveInfo> removeList = new List<ButtonSaveInfo>();

    PVPGameManager pvpGameManager;
    int randomSeed;

    string gameplayString;

	public void onGamePlayUpDate (int frame) {
        if (!startPlay)
        {
            return;
        }
        // Matches are collected and removed after the loop, because removing during this forward
        // loop would shift indices and skip the next entry. Only exact frame equality fires an
        // action, so a skipped frame leaves its action queued.
        for (int i = 0; i < actionList.Count; i++ )
        {
            if (actionList[i].bPT == frame)
            {
                pvpGameManager.skillItemUseInt((ButtonSaveInfo.ButtonSaveType)actionList[i].bType, actionList[i].bV);
                removeList.Add(actionList[i]);
            }
        }
        for (int i = 0; i < removeList.Count; i++ )
        {
            actionList.Remove(removeList[i]);
        }
        removeList.Clear();
	}

    public void init() {
        pvpGameManager = PVPGameManager.getRuntime();
        setGameplayWithDB();
    }

    private void setGameplayWithDB()
    {
        DatabaseManager db = DatabaseManager.getRuntime();
        // Reseeding with the recorded seed makes later Random values follow the same sequence that
        // seed gives.
        Random.InitState(db.replayInfo.randomSeed);
        actionList.AddRange(db.replayInfo.buttonActionList);
    }

    public void resetInfoAtDBTribe()
    {
        DatabaseManager db = DatabaseManager.getRuntime();
        db.tribeInfoBackup = null;
        db.enemyTribeInfo = null;
    }

    public void onStartGamePlay()
    {
        startPlay = true;
    }

    /// <summary>
    /// Expects a JSON object whose seed is a numeric string and whose gameplay is a string holding
    /// a JSON array. Each element's buttonType, buttonPressTime and buttonValueCount are parsed as
    /// ints, so a non-numeric value throws FormatException.
    /// </summary>
    private void setGamepalyWithString(string listString)
    {
        actionList.Clear();

        JsonData data = JsonMapper.ToObject(listString);
        int seed = int.Parse((string)data["seed"]);
        Random.InitState(seed);
        JsonData gData = JsonMapper.ToObject((string)data["gameplay"]);
        
        for (int i = 0; i < gData.Count; i++ )
        {
            JsonData d = gData[i];

            string type = d["buttonType"].ToString();
            string pt = d["buttonPressTime"].ToString();
            string value = d["buttonValueCount"].ToString();

            actionList.Add(new ButtonSaveInfo((ButtonSaveInfo.ButtonSaveType)int.Parse(type), int.Parse(pt), int.Parse(value)));
        }
    }

    private string loadReplayData()
    {
        // Resources.Load returns null when nothing is found at PVP/Replay, and json.text then
        // throws.
        TextAsset json = Resources.Load("PVP/Replay") as TextAsset;
        return json.text;
    }
}
