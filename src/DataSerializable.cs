/*
 * Declares a field-level attribute that holds editing flags, a factory type, and default int,
 * float, string and three float values, plus two empty classes.
 */
using System;

[AttributeUsage(	AttributeTargets.Field	)]
public class DataSerializable : Attribute 
{
	public bool inlineEditing = true;
	
	public Type factory;
	
	public bool editable = true;
	
	public int defaultValueInt;
	
	public float defaultValueFloat;
	
	public string defaultValueString;
	
	public float defaultValueV1;
	
	public float defaultValueV2;
	
	public float defaultValueV3;
}

public class CustomDataSerializableBehavior { }

public class CustomDataSerializableBehaviorFactory { }
