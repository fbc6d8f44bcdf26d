/*
 * Defines the identities of stealable items and a component that marks a scene object as
 * stealable. Static helpers list the items available now and turn identity names into display
 * names. The list is the fixed ordinary range plus extras for whichever holiday Seasonal reports.
 * At start, the object may jump to one of its alternate locations. Take itself changes nothing and
 * only forwards the taker to OnTake subscribers.
 */
using UnityEngine;
using System.Collections.Generic;

// The delegate that handles changes to the OnTaken event handler.
/// <summary>
/// taker is the object that took the stealable.
/// </summary>
public delegate void StealHandler(Stealable sender, GameObject taker);

/// <summary>
/// Used for stealable items in a scene.
/// </summary>
public class Stealable : Interactive {

	/// <summary>
	/// Values are grouped by number. 1 to 30 are ordinary items, the 100s are collectables and the
	/// 200s, 400s and 500s hold holiday items. The code below depends on 1 to 30 having no gaps.
	/// </summary>
	public enum Identity {
		Default			= 0,
		Vase 			= 1,
		JewelleryBox 	= 2,
		TV				= 3,
		Tablet			= 4,
		Statue			= 5,
		StampAlbum		= 6,
		Radio			= 7,
		RareWine		= 8,
		Painting		= 9,
		Guitar			= 10,
		ComputerTower	= 11,
		Toaster			= 12,
		Kettle			= 13,
		GameConsole		= 14,
		Microwave		= 15,
		DVDPlayer		= 16,
		MobilePhone		= 17,
		PortraitOfALady	= 18,
		Laptop			= 19,
		DigitalCamera	= 20,
		Bicycle			= 21,
		Bracelet		= 22,
		DiamondRing		= 23,
		Blender			= 24,
		Headphones		= 25,
		Barbeque		= 26,
		PerfumeBottle	= 27,
		SilverCandlestick = 28,
		PocketWatch		= 29,
		LawnMower		= 30,
		// Collectable items
		MoneyStack		= 100,
		Coins			= 101,
		OfficeKey		= 102,
		// Seasonal ones
		// Golden 'short-list' one
		Goldbar			= 103,
		// Christmas
		ChristmasTree	= 200,
		ChristmasPudding = 201,
		ChristmasStocking = 202,
		TrainSet		= 204,
		// Golden
		GoldenCandyCane = 240,
		// Not so golden
		ChristmasPresent= 241,
		CandyCane 		= 242,
		// Australia Day
		CricketBat		= 250,
		Boomerang		= 251,
		Didgeridoo		= 252,
		SydneyOperaHouse= 253,
		// Golden
		AustralianFlag	= 290,
		// Easter
		ChocolateBunny	= 400,
		EasterBasket	= 401,
		// Golden
		GoldenEgg		= 440,
		EasterEgg		= 441,
		// Other
		KickstarterLetter=450,
		// Halloween
		Skull			= 500,
		CursedSword		= 501,
		WitchesHat		= 502,
		BlackCat		= 503,
		SoulInAJar		= 504,
		// Golden
		Candy			= 540,
	}

	/// <summary>
	/// These bounds mark the ordinary range, so an identity added outside 1 to 30 is neither
	/// counted as non-seasonal nor listed.
	/// </summary>
	public const int MinRange = (int)Identity.Vase;
	public const int MaxRange = (int)Identity.LawnMower;

	/// <summary>
	/// Returns false for Default (0) and for every value from 100 up.
	/// </summary>
	public static bool IsNonSeasonal(Identity identity) {
		return identity >= (Identity)MinRange && identity <= (Identity)MaxRange;
	}

	/// <summary>
	/// The holiday branches are exclusive and checked in order, so only the first season Seasonal
	/// reports is used. For example, on Halloween with includeSeasonal true, the 30 ordinary items
	/// plus 4 give 34 entries.
	/// </summary>
	public static List<Identity> GetListOfStealables(bool includeSeasonal = true) {
		List<Identity> collection = new List<Identity>();
		// Manually create from enum list
		for( int i = (int)Identity.Vase; i <= (int)Identity.LawnMower; ++i ) {
			collection.Add((Identity)i);
		}

		if( includeSeasonal ) {
			// Add from seasonal mode, if we're there
			if( Seasonal.isChristmas ) {
				collection.Add(Identity.ChristmasTree);
				collection.Add(Identity.ChristmasPudding);
				collection.Add(Identity.ChristmasStocking);
				collection.Add(Identity.TrainSet);
			} else if( Seasonal.isAustraliaDay ) {
				collection.Add(Identity.CricketBat);
				collection.Add(Identity.Boomerang);
				collection.Add(Identity.Didgeridoo);
			} else if( Seasonal.isEaster ) {
				// No extra items during Easter
			} else if( Seasonal.isHalloween ) {
				collection.Add(Identity.Skull);
				collection.Add(Identity.BlackCat);
				collection.Add(Identity.WitchesHat);
				collection.Add(Identity.SoulInAJar);
			}
		}
		return collection;
	}

	#region Events handling
	public event StealHandler OnTake;
	#endregion

	[SerializeField] private Identity _identity = Identity.Default;
	[SerializeField] private float _monataryValue = 100;
	[SerializeField] private bool _useAlternateLocation = false;
	[SerializeField] private Transform[] _alternateLocations = default(Transform[]);

	private Vector3 _originLocation = default(Vector3);

	public Identity identity {
		get { return _identity; }
	}

	public float monataryValue {
		get { return _monataryValue; }
	}

	public bool useAlternateLocation {
		get { return _useAlternateLocation; }
	}

	public Transform[] alternateLocations {
		get { return _alternateLocations; }
	}

	public void Take(GameObject taker) {
		if( OnTake != null ) {
			OnTake(this, taker);
		}
	}

	// Use this for initialization
	void Start () {
		// The position is recorded before any move, so _originLocation keeps the placed position
		// even when an alternate is chosen.
		_originLocation = _transform.position;
		if( _useAlternateLocation &&
		   _alternateLocations != null && _alternateLocations.Length > 0 ) {
			// The range reaches one past the last index, and that extra value means staying put.
			// With 2 alternates, index 0, index 1 and staying each have the same chance.
			int index = Random.Range(0, _alternateLocations.Length + 1);
			// Index is picking 'normal' spot
			if( index == _alternateLocations.Length ) {
				// Do nothing, default location
			}
			// Not default, pick a location
			else {
				// A null entry leaves the object where it was placed.
				if( _alternateLocations[index] == null ) {
					return;
				}
				_transform.position = _alternateLocations[index].position;
				_transform.rotation = _alternateLocations[index].rotation;
			}
		}
	}




	/// <summary>
	/// Inserts a space before each capital letter after the first; for example, PortraitOfALady
	/// becomes "Portrait Of A Lady". A name with a single capital, such as Vase, is returned
	/// unchanged.
	/// </summary>
	public static string GetNicename(Identity identity) {
		string raw = identity.ToString();
		int uppercaseCount = 0;
		for( int i = 0; i < raw.Length; ++i ) {
			if( char.IsUpper(raw[i]) ) {
				uppercaseCount++;
			}
		}

		if( uppercaseCount == 1 ) {
			return raw;
		} else {
			string result = string.Empty;
			int lastSubstringStart = 0;
			for( int i = 0; i < raw.Length; ++i ) {
				if( char.IsUpper(raw[i]) && i != 0 ) {
					result += raw.Substring(lastSubstringStart, i - lastSubstringStart) + " ";
					lastSubstringStart = i;
				}
			}
			result += raw.Substring(lastSubstringStart, raw.Length - lastSubstringStart);
			return result;
		}
	}

	public static int GetStealCount(Identity identity) {
		// Every identity counts as a single item.
		return 1;
	}
}
