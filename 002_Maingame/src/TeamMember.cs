/*
 * Carries just a public integer id field that other scripts can read.
 */
using UnityEngine;

public class TeamMember : MonoBehaviour
{
    public int id;
}
