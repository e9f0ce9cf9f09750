/*
 * Serializable module data holding a buff, scope, tier and value. It builds localized names and
 * descriptions from keys derived from the enum names, plus a text key made from buff, scope and
 * tier.
 */
using System.Collections.Generic;

[System.Serializable]
public class Module
{
    public ModuleBuff BUFF;
    public ModuleScope SCOPE;
    public int TIER;
    public float VALUE;

    public string GetName()
    {
        Dictionary<string, string> replacements = new Dictionary<string, string>();
        replacements["TIER"] = "" + TIER;
        string scopeName = SCOPE.ToString().ToUpper();
        replacements["SCOPE"] = Localization.GetText(scopeName, true);
        replacements["BUFF"] = GetBuffName();
        return Localization.GetText("MODULE_NAME", replacements);
    }

    public string GetBuffName()
    {
        // Each key is the enum name in upper case plus a suffix; for example, a Damage buff reads
        // DAMAGE_NAME here and DAMAGE_DESCRIPTION in GetDescription.
        string buffName = BUFF.ToString().ToUpper() + "_NAME";
        return Localization.GetText(buffName, true);
    }

    public string GetDescription()
    {
        Dictionary<string, string> replacements = new Dictionary<string, string>();
        replacements["VALUE"] = "" + VALUE;
        string buffDescriptionKey = BUFF.ToString().ToUpper() + "_DESCRIPTION";
        string buffDescription = Localization.GetText(buffDescriptionKey, true);
        replacements["BUFF_DESCRIPTION"] = buffDescription;
        string scopeDescriptionKey = SCOPE.ToString().ToUpper() + "_DESCRIPTION";
        string scopeDescription = Localization.GetText(scopeDescriptionKey, true);
        replacements["SCOPE_DESCRIPTION"] = scopeDescription;
        // An x is put in front of the localized text, ahead of whatever the template starts with.
        return "x" + Localization.GetText("MODULE_DESCRIPTION", replacements);
    }

    public string GetUniqueKey()
    {
        // The tier is zero-padded to three digits, so a tier 2 Damage module yields Damage, then
        // the scope name, then 002. VALUE is not part of the key, so modules that differ only in
        // value share the same key.
        return BUFF.ToString() + SCOPE.ToString() + TIER.ToString().PadLeft(3, '0');
    }

}
