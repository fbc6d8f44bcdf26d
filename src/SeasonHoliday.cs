/*
 * Holiday choices, with None as the first and zero value.
 */
using UnityEngine;

public enum SeasonHoliday {
	None,
	Christmas,
	AustraliaDay,
	ValentinesDay,
	Easter,
	Kickstarter,
	Halloween
}
