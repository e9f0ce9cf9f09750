/*
 * Holds per-buff lookups for module graphics and resets pipe materials. Awake registers the
 * singleton and fills two dictionaries keyed by ModuleBuff, one with colors taken from
 * HelicarrierManager.instance and one with the meshes set in the inspector. It then loads the on
 * and off pipe materials from Resources and sets every listed pipe to off.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModuleGraphicManager : MonoBehaviour {

    public static ModuleGraphicManager instance;

    public Mesh criticalFilter;
    public Mesh damageFilter;
    public Mesh moneyFilter;
    public Mesh speedFilter;

    public List<MeshRenderer> pipesMeshRenderer;
    public Material pipesMaterialOff;
    public Material pipesMaterialOn;

    Dictionary<ModuleBuff, Color> moduleColorByBuff;
    Dictionary<ModuleBuff, Mesh> meshFilterByBuff;

    void Awake()
    {
        instance = this;
        // InitDictionaries reads HelicarrierManager.instance, so that instance must already be set
        // when this Awake runs.
        InitDictionaries();
        // These loads overwrite any materials assigned in the inspector.
        pipesMaterialOff = Resources.Load<Material>("PipeMaterialOFF");
        pipesMaterialOn = Resources.Load<Material>("PipeMaterialOn");
        ChangeAllPipesToOriginalColor();
    }

    public void ChangeAllPipesToOriginalColor()
    {
        if(pipesMeshRenderer != null)
        {
            foreach (MeshRenderer meshRenderer in pipesMeshRenderer)
            {
                meshRenderer.material = pipesMaterialOff;
            }
        }
    }

    void InitDictionaries()
    {
        moduleColorByBuff = new Dictionary<ModuleBuff, UnityEngine.Color>();
        moduleColorByBuff.Add(ModuleBuff.CriticalDamage, HelicarrierManager.instance.criticalColor);
        moduleColorByBuff.Add(ModuleBuff.Damage, HelicarrierManager.instance.damageColor);
        moduleColorByBuff.Add(ModuleBuff.Money, HelicarrierManager.instance.moneyColor);
        moduleColorByBuff.Add(ModuleBuff.Speed, HelicarrierManager.instance.speedColor);

        meshFilterByBuff = new Dictionary<ModuleBuff, UnityEngine.Mesh>();
        meshFilterByBuff.Add(ModuleBuff.CriticalDamage, criticalFilter);
        meshFilterByBuff.Add(ModuleBuff.Damage, damageFilter);
        meshFilterByBuff.Add(ModuleBuff.Money, moneyFilter);
        meshFilterByBuff.Add(ModuleBuff.Speed, speedFilter);
    }
    

    /// <summary>
    /// Only the four buffs added in InitDictionaries are keys; any other buff throws
    /// KeyNotFoundException here and in GetModuleMeshFilter.
    /// </summary>
    public Color GetModuleColor(ModuleBuff buff)
    {
        return moduleColorByBuff[buff];
    }

    public Mesh GetModuleMeshFilter(ModuleBuff buff)
    {
        return meshFilterByBuff[buff];
    }
}
