/*
 * Shows a weapon's attached modules on a ship graphic. ShowWeaponModules builds a color list and a
 * mesh list from the weapon's modules, in module order. It then steps through them every second,
 * setting this object's mesh and the child light's color. While the weapon menu is open on this
 * weapon's type, each step also recolors the pipes by the current module's scope. Adjacent
 * recolors only this pipe group, Universal recolors all pipes, and Solo restores the original
 * colors. A null weapon or one with no modules hides the graphic.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModuleShipGraphic : IxdeniaBehaviour
{

	private const float TIME_TO_CHANGE_COLOR = 1f;

	private Light atachedModuleGraphicLight;
	private MeshFilter attachedModuleGraphicMeshFilter;
	private List<Color> attachedModuleGraphicsColors;
	private List<Mesh> attachedModuleGraphicsMeshes;
	private int currentColorIndex;
	private List<Module> modules;
	private WeaponType weaponType;


	public MeshRenderer pipeGroupMeshRenderer;

	private void ShowGraphicAndPipesColor()
	{
		atachedModuleGraphicLight.color = attachedModuleGraphicsColors[currentColorIndex];
		attachedModuleGraphicMeshFilter.mesh = attachedModuleGraphicsMeshes[currentColorIndex];

		if (WeaponMenu.instance.IsOn () && SingleBoughtWeaponPanel.GetCurrentWeaponType () == GetWeaponType ()) {

			ChangePipesColor ();
		}
	}

	private void NextGraphicAndPipesColor ()
	{
		// Wraps the index: with 3 modules it goes 0, 1, 2, 0.
		currentColorIndex = currentColorIndex != attachedModuleGraphicsColors.Count -1 ? currentColorIndex + 1 : 0;
		ShowGraphicAndPipesColor ();
	}

	public void ChangePipesColor()
	{
		if (GetCurrentModuleScope () == ModuleScope.Adjacent) {
			
			ChangePipeGroupColor (atachedModuleGraphicLight.color);

		} else if (GetCurrentModuleScope () == ModuleScope.Universal) {
			ChangeAllPipesColor (atachedModuleGraphicLight.color);
		}
		else if (GetCurrentModuleScope () == ModuleScope.Solo || modules.Count == 0) {
			ModuleGraphicManager.instance.ChangeAllPipesToOriginalColor();
		}
	}

	private WeaponType GetWeaponType()
	{
		return weaponType;
	}

	private ModuleScope GetCurrentModuleScope()
	{
		// The same index selects the module, its color and its mesh, because both lists are filled
		// from modules in order.
		return modules [currentColorIndex].SCOPE;
	}

	private void ChangePipeGroupColor(Color color)
	{
		// All pipes are reset first, so only this group shows the color.
		ModuleGraphicManager.instance.ChangeAllPipesToOriginalColor ();

		if (pipeGroupMeshRenderer != null) {
			pipeGroupMeshRenderer.material = ModuleGraphicManager.instance.pipesMaterialOn;
			// The color is set on the shared on-material, so every renderer using it takes the
			// same color.
			ModuleGraphicManager.instance.pipesMaterialOn.color = color;
		}
	}

	private void ChangeAllPipesColor(Color color)
	{
		if (ModuleGraphicManager.instance.pipesMeshRenderer != null) {

			foreach (MeshRenderer moduleShipMeshRender in ModuleGraphicManager.instance.pipesMeshRenderer) {
				moduleShipMeshRender.material = ModuleGraphicManager.instance.pipesMaterialOn;
			}

			ModuleGraphicManager.instance.pipesMaterialOn.color = color;
		}
	}
		
	public void ShowWeaponModules (WeaponModel weaponModel)
	{
		
		CancelInvoke ();

		// The lists and component lookups are created only on the first call and reused
		// afterwards.
		if(attachedModuleGraphicsColors == null)
		{
			
			atachedModuleGraphicLight = transform.GetChild (0).GetComponent<Light> ();

			attachedModuleGraphicMeshFilter = GetComponent<MeshFilter> ();

			attachedModuleGraphicsColors = new List<Color> ();
			attachedModuleGraphicsMeshes = new List<Mesh> ();		
		}

		if (weaponModel != null) {
			
			modules = weaponModel.GetModules ();
			weaponType = weaponModel.TYPE;
			
		}
			

		if (weaponModel == null || weaponModel.GetModules ().Count == 0) {
			
			gameObject.SetActive (false);

			// Pipes are reset only when a model was given, not for a null one.
			if (weaponModel != null) {
				ModuleGraphicManager.instance.ChangeAllPipesToOriginalColor ();
			}

		} else {

			gameObject.SetActive (true);

			// The lists are rebuilt so they match the new weapon's modules one to one.
			attachedModuleGraphicsColors.Clear ();
			attachedModuleGraphicsMeshes.Clear ();
			foreach (Module attachedModule in modules) {
				attachedModuleGraphicsColors.Add (ModuleGraphicManager.instance.GetModuleColor (attachedModule.BUFF));
				attachedModuleGraphicsMeshes.Add (ModuleGraphicManager.instance.GetModuleMeshFilter (attachedModule.BUFF));
			}

			currentColorIndex = 0;

			ShowGraphicAndPipesColor ();
			InvokeRepeating (NextGraphicAndPipesColor, TIME_TO_CHANGE_COLOR, TIME_TO_CHANGE_COLOR);
		}
	}
}
