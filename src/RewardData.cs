/*
 * A single static flag, false at start, that outlives scene loads because it belongs to no object.
 */
using UnityEngine;

public class RewardData
{
	public static bool willReward = false;
}
