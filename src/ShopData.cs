/*
 * Record for a shop entry with ID and Type starting at -1, ObjName, Cost, BoosterName, and integer
 * RGB triples for Effect, Trampo and two Jump colours.
 */
using System;

public class ShopData
{
    public int ID = -1;
    public int Type = -1;
    public string ObjName = string.Empty;
    public int Cost;
    public int EffectColorR;
    public int EffectColorG;
    public int EffectColorB;
    public int TrampoColorR;
    public int TrampoColorG;
    public int TrampoColorB;
    public int JumpColorR1;
    public int JumpColorG1;
    public int JumpColorB1;
    public int JumpColorR2;
    public int JumpColorG2;
    public int JumpColorB2;
    public string BoosterName;
}
