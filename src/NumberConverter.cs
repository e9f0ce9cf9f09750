using UnityEngine;

public class NumberConverter {
    /// <summary>
    /// All display formatting goes through IxdeniaNumber's own formatter.
    /// </summary>
    public static string Convert (IxdeniaNumber valueToConvert){
        return valueToConvert.ToFormattedString();
    }
}
