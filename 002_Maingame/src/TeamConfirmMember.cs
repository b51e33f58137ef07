/*
 * Holds nothing but a public integer id for other components.
 */
using UnityEngine;

public class TeamConfirmMember : MonoBehaviour
{
    public int id;
}
