/*
 * Holds the player's progress and settings in one singleton: unlocked skins, level, coins, keys,
 * cubes, selected skin, and the sound and vibration switches. SaveGameData writes each field to
 * PlayerPrefs under its own key and commits with PlayerPrefs.Save. LoadGameData reads the fields
 * back under the same keys, so the two methods must be changed together.
 */
using UnityEngine;

using SolrotixUtils;

public class GameData : Singleton<GameData>
{

    public bool[] skins = new bool[128];
    public int levels = 1;

    public int coins;

    public bool curLevelGetKey = true;

    public int selectSkin;

    public bool skipLevelGetKey;

    public int keys;

    public int cubes;

    public bool settingVibrate = true;
    public bool settingSound = true;



    public void Init()
    {
        // Clears every stored key but leaves the in-memory fields as they are until the next load
        // or save.
        PlayerPrefs.DeleteAll();
    }

    public bool IsSkinUnlock(int index)
    {
        if (index >= skins.Length)
        {
            return false;
        }
        // Skin 0 counts as unlocked even when its array entry is false.
        if (index == 0)
        {
            return true;
        }
        return skins[index];
    }
    public void UnlockSkin(int index, bool use = true)
    {
        if (IsSkinUnlock(index))
        {
            return;
        }
        // Unlocking a skin also selects it; an already unlocked skin returns early and leaves the
        // selection unchanged.
        selectSkin = index;
        skins[index] = true;
    }

    public void SaveGameData()
    {
        PlayerPrefsX.SetBoolArray("skins", skins);

        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.SetInt("levels", levels);
        PlayerPrefs.SetInt("keys", keys);

        PlayerPrefsX.SetBool("skipLevelGetKey", skipLevelGetKey);
        PlayerPrefsX.SetBool("curLevelGetKey", curLevelGetKey);


        PlayerPrefs.SetInt("cubes", cubes);
        PlayerPrefs.SetInt("selectSkin", selectSkin);
        PlayerPrefsX.SetBool("settingVibrate", settingVibrate);
        PlayerPrefsX.SetBool("settingSound", settingSound);
        PlayerPrefs.Save();
    }
    public void LoadGameData()
    {

        skins = PlayerPrefsX.GetBoolArray("skins", false, 128);
        // coins and levels fall back to their current field values when nothing is stored, so a
        // new save starts at level 1.
        coins = PlayerPrefs.GetInt("coins", coins);
        levels = PlayerPrefs.GetInt("levels", levels);
        keys = PlayerPrefs.GetInt("keys");
        skipLevelGetKey = PlayerPrefsX.GetBool("skipLevelGetKey");
        curLevelGetKey = PlayerPrefsX.GetBool("curLevelGetKey");
        cubes = PlayerPrefs.GetInt("cubes");
        selectSkin = PlayerPrefs.GetInt("selectSkin");
        settingVibrate = PlayerPrefsX.GetBool("settingVibrate", settingVibrate);
        settingSound = PlayerPrefsX.GetBool("settingSound", settingSound);
    }





}
