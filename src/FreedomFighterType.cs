/*
 * The thirteen freedom fighter characters, numbered 0 to 12 in declaration order from PilotX to
 * EmperorKan.
 */
using UnityEngine;

public enum FreedomFighterType
{
    PilotX,
    Supersonic, 
    AirForza,
    Chopper,
    LadyGremLynne,
    BlizzardWizard,
    DeadHead,
    Redmane,
    CaptainBaby,
    HoleWorm,
    CosmoKnight,
    SlimeGirl,
    EmperorKan
}
