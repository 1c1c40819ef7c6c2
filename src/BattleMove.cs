/*
 * Holds one battle move as a serializable record. Activating it adds its swords and shields to a
 * character's totals, spent marks use this round, and broken marks it lost to damage or left
 * unnamed.
 */
using UnityEngine;
using System;

[Serializable]
public class BattleMove {

    public string name;
    public string description;
    public int swords;
    public int shields;

    public string special;

    public int charge;
    /// <summary>
    /// Only a move whose charge_type is empty adds its swords and shields when activated.
    /// </summary>
    public string charge_type;
    public int max_charge;

    public bool broken;
    public bool spent;


    public BattleMove(
        string name, 
        string description, 
        int swords = 0, 
        int shields = 0, 
        string special = "" , 
        int charge = 0, 
        string charge_type = "", 
        int max_charge = 0 
    ) {
        this.name = name;
        this.description = description;
        this.swords = swords;
        this.shields = shields;
        this.special = special;
        this.charge = charge;
        this.charge_type = charge_type;
        this.max_charge = max_charge;

        broken = false;
        spent = false;

    }


}
