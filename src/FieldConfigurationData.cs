/*
 * Follows the same reflective settings pattern as ConfigurationData, for a separate asset named
 * FieldConfiguration that is loaded lazily through Resources.
 */
using System;
using System.Reflection;
using UnityEngine;


[CreateAssetMenu(fileName = "FieldConfiguration", menuName = "TGG/FieldConfiguration", order = 1)]
public class FieldConfigurationData : ConfigurationScriptableObject
{

	public string TEST_STRING;
	public int TEST_INT;
	public float TEST_FLOAT;

	public T GetValueByName<T> (string fieldName)
	{
		Type type = typeof(FieldConfigurationData);
		// Searches only this type's public fields. A missing name leaves info null, and GetValue
		// then throws NullReferenceException.
		FieldInfo info = type.GetField(fieldName);

		return (T)info.GetValue(this);
	}
}


public class FieldConfiguration
{

	private static FieldConfigurationData _data;
	
	public static FieldConfigurationData data
	{
		
		get
		{
			if (_data == null)
			{
				_data = Resources.Load<FieldConfigurationData>("FieldConfiguration");
				
			}

			return _data;
		}
	}
}
