/*
 * Animates the water only while the player's vision hitbox overlaps this trigger. It collects the
 * Animators of every grandchild transform, turns them and the water audio off at Start, and
 * switches both on when the hitbox enters and off when it leaves.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterAnimController : MonoBehaviour {
    List<Animator> waterAnimList = new List<Animator>();
    void Awake(){
        foreach(Transform x in transform){
            foreach(Transform y in x){
                waterAnimList.Add(y.GetComponent<Animator>());
            }
        }
    }
    void Start(){
        changeAnim(false);
    }
    void changeAnim(bool enable){
        AudioManager.Instance.PlayWater(enable);
        foreach(Animator anim in waterAnimList){
            anim.enabled=enable;
        }
    }
    void OnTriggerEnter2D(Collider2D col){
        if(col.tag == "PlayerSeeHitBox"){
        changeAnim(true);
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "PlayerSeeHitBox"){
        changeAnim(false);
        }
    }
}
