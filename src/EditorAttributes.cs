using System;
using UnityEngine;

/// <summary>
/// Inspector only: draws a titled line above the field.
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
	public readonly string title;

	public SeparatorAttribute( string title )
	{
		this.title = title;
	}
}

/// <summary>
/// Inspector only: shows a button that calls the method.
/// </summary>
[AttributeUsage( AttributeTargets.Method )]
public class ExposeMethodInEditorAttribute : Attribute
{
}
