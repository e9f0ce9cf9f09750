/*
 * Five explosion sizes, ordered Small, Medum, Large, Boss and then ExtraLarge last.
 */
using UnityEngine;

public enum ExplosionSize 
{
    Small, 
    Medum,
    Large,
    Boss,
    ExtraLarge
}
