/*
 * A contract for putting a text string onto a given MonoBehaviour component.
 */
using UnityEngine;

public interface ILocalizationResolver
{
    void setString(MonoBehaviour mono, string text);
}
