/*
 * Adds nothing to SELobby and keeps its timed firing unchanged.
 */
using UnityEngine;

public class BeeSELobby : SELobby
{
    
}
