/*
 * Six plist value kinds: four scalars (0 to 3), then Array and Dictionary.
 */
using System;
using UnityEditor;
using UnityEngine;

public enum ISD_PlistValueTypes
{
	String,
	Integer,
	Float,
	Boolean,
	Array,
	Dictionary,
}
