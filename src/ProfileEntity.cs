/*
 * Unity component that stores a profile's money, xp, level, total rating and games played as
 * private integer fields.
 */
using UnityEngine;

public class ProfileEntity : MonoBehaviour {
    int money;
    int xp;
    int level;

	int totalRating;
	int totalGamesPlayed;
}
