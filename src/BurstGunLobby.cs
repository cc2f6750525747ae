/*
 * Adds nothing to AELobby and keeps its countdown firing unchanged.
 */
using UnityEngine;

public class BurstGunLobby : AELobby
{
}
