/*
 * Shows total DPS as the localized DPS label, a colon, and the NumberConverter text, finding its
 * Text child on the first SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalDPSBar : IxdeniaBehaviour
{
    public static TotalDPSBar instance;
    Text text;

    public void SetValue(IxdeniaNumber value)
    {
        if (text == null)
        {
            text = GetText("Text");
        }
        text.text = Localization.GetText("DPS") + ": " + NumberConverter.Convert(value);
    }
}
