/*
 * Stores the game id as an integer in PlayerPrefs under the "GameId" key, and GetGameId returns 0
 * when nothing has been saved yet.
 */
using UnityEngine;


public class LocalDataSaveManager
{
    public static void SetGameId(int id)
    {
        PlayerPrefs.SetInt("GameId", id);
    }

    public static int GetGameId()
    {
        return PlayerPrefs.GetInt("GameId", 0);
    }

    //目前就是一个占位符号
    public static void SavePlayerData()
    {

    }

    public static void ExitGameMapSaveData()
    {

    }

    public static void SetDeadData()
    {

    }

    public static void SetGoldData()
    {

    }

    public static void SetDiamondData()
    {

    }

    public static void LoadPlayerData()
    {

    }

    public static void ClearNewGameData()
    {

    }
}
