/*
 * A boss laser that damages the player or the support ship by atk when its trigger is entered.
 * Start sets atk to m_atk per thousand of the player's max HP, and Init replaces it with the given
 * ship's Damage, so whichever of the two runs last decides the value.
 */
using System.Collections.Generic;
using UnityEngine;
public class LaserBoss : MonoBehaviour
{
	private IHealth health;
	public float m_atk = 10;
    [SerializeField] private List<SpriteRenderer> listSprites;
	float atk = 1;
	Color color = Vector4.zero;

	private void Start () {
		// With m_atk 10 and max HP 500, atk is 10 * 500 / 1000 = 5.
		atk = m_atk * Singleton<GameController>.Instance.shipController.maxHp / 1000;
	}
		
	void OnDisable () {
		// On disable, every listed sprite gets its alpha set back to 1, keeping its other colour
		// channels.
		for (int i = 0; i < listSprites.Count; i++)
		{
			color = listSprites[i].color;
			color.a = 1;
			listSprites[i].color = color;
		}
	}

	public void Init (BaseShip seController) {
		atk = seController.Damage;
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if(other.CompareTag("Player")){
			Singleton<GameController>.Instance.shipController.HP(atk, false);
		}else if(other.CompareTag("PlayerSupport"))
		{
			Singleton<GameController>.Instance.playerSupport.HP(atk, false);
		}
	}
}
