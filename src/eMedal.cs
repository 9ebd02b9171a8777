/*
 * Medals in rising order; SetMedalByTrack compares them to keep only a better medal.
 */
using System;


[Serializable]
public enum eMedal
{
	none = 0,
	bronze,
	silver,
	gold,
	qty
}
