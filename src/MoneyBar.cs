/*
 * Shows money as text formatted by NumberConverter, looking up the Text child on the first
 * SetValue and reusing it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyBar : IxdeniaBehaviour
{
    public static MoneyBar instance;

    private Text text;

    public void SetValue(IxdeniaNumber value)
    {
        if (text == null)
        {
            text = GetText("Text");
        }
        text.text = NumberConverter.Convert(value);
    }
}
