/*
 * A damage burst that lasts 0.42 seconds. Awake grabs the collider, nudges it and schedules
 * destruction. Each non-player damageable entering the trigger takes the player's getDmg(false)
 * damage.
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

internal class SpearAllAround : MonoBehaviour
{
    private Collider2D thisCol;
    void Awake()
    {
        thisCol = gameObject.GetComponent<Collider2D>();
        TriggerShake();
        StartCoroutine(ded());
    }

    private void TriggerShake()
    {
        // The offset ends where it started; only the act of modifying the collider matters here.
        thisCol.offset = new Vector2(thisCol.offset.x + 0.01f, thisCol.offset.y + 0.01f);
        thisCol.offset = new Vector2(thisCol.offset.x - 0.01f, thisCol.offset.y - 0.01f);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.GetComponent<IDamageable>()!=null){
            IDamageable dmg = col.GetComponent<IDamageable>();
            if(dmg.isPlayer()){return;}
            dmg.takeDamage(GameManager.instance.Player.GetComponent<PlayerStats>().
            getDmg(false),-2,GameManager.instance.Player.GetComponent<IDamageable>());
        }
    }

    private IEnumerator ded(){
        yield return new WaitForSeconds(0.42f);
        Destroy(gameObject);
    }

}
