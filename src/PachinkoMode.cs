/*
 * Enum of Pachinko modes: advertisement, present and rating reward.
 */
using UnityEngine;

public enum pachinkoMode {
	Advertisement,
	Present,
	RatingReward
}
