/*
 * Tag names held as string constants, so code can compare tags without writing literals each time;
 * each constant's value is spelled the same as its name.
 */
using UnityEngine;

/**
 * Defines a collection of common tags within a game project.
 * */
public static class Tags {
	
	/// <summary>
	/// Each value must match a tag defined in the Unity tag manager exactly, because tags are
	/// compared as case-sensitive strings.
	/// </summary>
	public const string Player 					= "Player";
	public const string Item					= "Item";
	public const string Moveable				= "Moveable";
	
	/// <summary>
	/// Door, SafeDoor, OfficeDoor and CabinetDoor tag the collider whose parent is a Door's hinge.
	/// </summary>
	public const string Door					= "Door";
	public const string Button					= "Button";
	public const string Drawer					= "Drawer";
	public const string HomeOwner				= "HomeOwner";
	public const string LightSwitch				= "LightSwitch";
	public const string FrontDoor				= "FrontDoor";
	
	public const string OfficeKey				= "OfficeKey";
	public const string OfficeDoor				= "OfficeDoor";
	
	public const string CabinetDoor				= "CabinetDoor";
	public const string TorchLight				= "TorchLight";
	public const string BreakerWire				= "BreakerWire";
	public const string SafeDoor				= "SafeDoor";
	public const string SlidingDoor				= "SlidingDoor";
	
	public const string TeddyBear				= "TeddyBear";
	public const string Bread					= "Bread";
	public const string Toaster					= "Toaster";
	public const string RareWine				= "RareWine";
	public const string Money					= "Money";
	
	public const string Shrimp					= "Shrimp";
	
	public const string ActionObject			= "ActionObject";
	
	public const string EasterEgg				= "EasterEgg";
	public const string Clock					= "Clock";
	public const string LampShade				= "LampShade";
	public const string SoulInAJar				= "SoulInAJar";
	
	public const string Pickle					= "Pickle";
	
	public const string Ghost					= "Ghost";
}
