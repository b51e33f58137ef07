/*
 * Gives NGUIPool a concrete singleton type and adds no behaviour of its own.
 */
using UnityEngine;

public class TeamBuildFramePool : NGUIPool<TeamBuildFramePool>{
}
