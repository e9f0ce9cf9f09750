/*
 * Singleton sign that starts hidden and shows a localized text, looked up by key, in its Text
 * child.
 */
using UnityEngine;

public class TutorialSign : IxdeniaBehaviour {

  public static TutorialSign instance;

  public void Init() {
    Hide();
  }

  public void ShowText(string textName) {
    Show();
    SetText("Text", Localization.GetText(textName));
  }

}
