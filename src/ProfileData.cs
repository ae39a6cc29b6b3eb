/*
 * Slot header shown on profile buttons. The constructor stamps the current day, month and year and
 * the default name "Partida"; difficulty stays null until SetDifficulty is called.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ProfileData
{
    private int day, month, year;
    private string name, difficulty;

    public int MyDay { get => day; set => day = value; }
    public int MyMonth { get => month; set => month = value; }
    public int MyYear { get => year; set => year = value; }
    public string MyName { get => name; set => name = value; }
    public string MyDifficulty { get => difficulty; set => difficulty = value; }

    public ProfileData()
    {
        day = System.DateTime.Now.Day;
        month = System.DateTime.Now.Month;
        year = System.DateTime.Now.Year;
        name = "Partida";
    }

    public void SetDifficulty(string dif){
        difficulty = dif;
    }
}
