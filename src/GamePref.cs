/*
 * Stores player progress and settings in PlayerPrefs under short string keys, most built from a
 * prefix plus map and level numbers, such as "S1.4" for the stars of map 1, level 4. Per-level
 * star values also carry lock state: -1, the default, means unplayed and -2 means unlocked with
 * coins.
 */
using UnityEngine;
using System;

public static class GamePref {

    private static int maximumStar = 3;

    private static string coinKey = "Coin";
    private static string starKey = "S";
    private static string soundKey = "M";
    private static string dailyRewardKey = "RW";
    private static string mapPlayingKey = "P";
    private static string hintKey = "H";
    private static string mapKey = "Map";
    private static string objKey = "obj";

    public static void addCoin(int number) {
        // The balance never goes below zero: 300 coins plus -500 stores 0.
        PlayerPrefs.SetInt(coinKey, Mathf.Max(0, getCoin() + number));
        PlayerPrefs.Save();
    }

    public static int getCoin() {
        return PlayerPrefs.GetInt(coinKey, 0);
    }

    public static void addStar(int mapID, int levelID, int number) {
        string starAllKey = starKey;
        string starKeyPerLevel = starKey + mapID + "." + levelID;

        // Unplayed (-1) and unlocked (-2) levels start from 0. number is added to both the level
        // and the overall total, so 2 stars plus 1 stores 3 and raises the total by 1.
        int currentStarPerLevel = Mathf.Max(0, getStarPerLevel(mapID, levelID));    //Just makesure set to 0, no -1
        int currentStarAll = getStarAll();

        int newStarPerLevel = currentStarPerLevel + number;
        int newStarAll = currentStarAll + number;

        PlayerPrefs.SetInt(starAllKey, newStarAll);
        PlayerPrefs.SetInt(starKeyPerLevel, newStarPerLevel);
        PlayerPrefs.Save();
    }

    public static int getStarAll() {
        return PlayerPrefs.GetInt(starKey, 0);
    }

    public static int getStarPerLevel(int mapID, int levelID) {
        // Stored values above 3 read back as 3, while -1 and -2 pass through unchanged.
        return Mathf.Min(PlayerPrefs.GetInt(starKey + mapID + "." + levelID, -1), maximumStar);
    }

    public static void preopenLevel(int mapID, int levelID) {
        string starKeyPerLevel = starKey + mapID + "." + levelID;
        // -2 marks the level as bought open; a later addStar replaces it with a real count.
        PlayerPrefs.SetInt(starKeyPerLevel, -2);
        PlayerPrefs.Save();
    }

    public static void setHintOpened(int mapID, int levelID) {
        string hintKeyPerLevel = hintKey + mapID + "." + levelID;
        PlayerPrefs.SetInt(hintKeyPerLevel, 1);
        PlayerPrefs.Save();
    }

    public static bool isHintOpened(int mapID, int levelID) {
        string hintKeyPerLevel = hintKey + mapID + "." + levelID;
        return PlayerPrefs.GetInt(hintKeyPerLevel, 0) == 1;
    }

    public static bool isSoundEnable() {
        var enable = PlayerPrefs.GetInt(soundKey, 1) == 1;
        // Reading the setting also applies it to the global listener volume.
        AudioListener.volume = enable ? 1 : 0;
        return enable;
    }


    public static void setSoundEnable(bool enable) {
        // Off is stored as 2 rather than 0; reads compare against 1, so a missing key means on.
        PlayerPrefs.SetInt(soundKey, enable ? 1 : 2);
        PlayerPrefs.Save();
        AudioListener.volume = enable ? 1 : 0;
    }

    public static void setPlayingMap(int mapID) {
        var key = mapPlayingKey + "_map";
        PlayerPrefs.SetInt(key, mapID);
        PlayerPrefs.Save();
    }

    public static int getPlayingMap() {
        var key = mapPlayingKey + "_map";
        return PlayerPrefs.GetInt(key, 0);
    }

    public static void setMapPlayingLevel(int mapID, int levelID) {
        var key = mapPlayingKey + mapID + "_";
        PlayerPrefs.SetInt(key, levelID);
        PlayerPrefs.Save();
    }

    public static int getMapPlayingLevel(int mapID) {
        var key = mapPlayingKey + mapID + "_";
        return PlayerPrefs.GetInt(key, 0);
    }

    public static int todayRewardCount() {
        string date = DateTime.Now.ToString("dd/MM/yyyy");
        string keyCount = dailyRewardKey + "Count";
        string key = dailyRewardKey + date;

        // The first call on a given day marks that day and returns the running count, which starts
        // at 0 because the stored counter defaults to -1. Later calls on the same day return -1.
        // The day key uses the local date.
        Boolean rewarded = PlayerPrefs.GetInt(key, 0) == 1;
        if (rewarded)
            return -1;
        else {
            PlayerPrefs.SetInt (key, 1);
            int count = PlayerPrefs.GetInt (keyCount, -1);
            PlayerPrefs.SetInt (keyCount, count + 1);
            PlayerPrefs.Save ();
            return count + 1;
        }
    }

    public static void setUnActiveObject(string name) {
        PlayerPrefs.SetInt(objKey + name, 1);
        PlayerPrefs.Save();
    }

    public static Boolean isUnActiveObject(string name) {
        return PlayerPrefs.GetInt(objKey + name, 0) == 1;
    }

    public static Boolean isMapPreOpen(int mapID){
        return PlayerPrefs.GetInt(mapKey + mapID.ToString(), 0) == 1;
    }

    public static void setMapPreOpen(int mapID){
        PlayerPrefs.SetInt(mapKey + mapID.ToString(), 1);
    }
}
