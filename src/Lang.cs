/*
 * The supported languages: en and es, numbered 0 and 1.
 */
using UnityEngine;

public enum Lang
{
    en,
    es,
}
