/*
 * Holds loose named settings on one asset, read directly or by field name through reflection, with
 * a static accessor that loads the asset once from Resources.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.Reflection.Emit;


[CreateAssetMenu(fileName = "Configuration", menuName = "TGG/Configuration", order = 1)]
public class ConfigurationData : ConfigurationScriptableObject
{

	public string TEST_STRING;
	public int TEST_INT;
	public float TEST_FLOAT;
	
	public T GetValueByName<T> (string fieldName)
	{
		Type type = typeof(ConfigurationData);
		// GetField finds only public fields by their exact name, and an unknown name leaves info
		// null so GetValue throws. T must match the field type exactly:
		// GetValueByName<float>("TEST_INT") throws InvalidCastException.
		FieldInfo info = type.GetField(fieldName);

		return (T)info.GetValue(this);
	}
}


public class Configuration
{

	private static ConfigurationData _data;

	
	public static ConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<ConfigurationData>("Configuration");
			}

			return _data;
		}
	}
}
