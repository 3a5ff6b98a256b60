using System.Collections.Generic;
using UnityEngine;


// Script which is on every WeaponParent, which is the object that follows the Player and is not the "collider"
public class WeaponParent : MonoBehaviour
{
    private List<SpriteRenderer> weaponRenderer = new List<SpriteRenderer>();
    AudioSource aSource;
    /// <summary>
    /// A duration of zero leaves the weapon sprites visible.
    /// </summary>
    void WeaponAbilityAnimation(float time, int whichWeapon)
    {
        if (time == 0) { return; }


        StartCoroutine(WeaponAbilityAnim(time));


    }

    /// <summary>
    /// Hides every child weapon sprite for the ability's duration, then shows them again.
    /// </summary>
    System.Collections.IEnumerator WeaponAbilityAnim(float time)
    {
        foreach (SpriteRenderer temp in weaponRenderer)
        {
            temp.enabled = false;
        }

        yield return new WaitForSeconds(time);

        foreach (SpriteRenderer temp in weaponRenderer)
        {
            temp.enabled = true;
        }

    }

    /// <summary>
    /// This shows the sprites at once when hitAwall fires. The running coroutine still re-enables
    /// them later.
    /// </summary>
    void StopWeaponAbilityAnim()
    {

        foreach (SpriteRenderer temp in weaponRenderer)
        {
            temp.enabled = true;
        }

    }

    private void Awake()
    {
        // These are static events, so they are unsubscribed in OnDestroy to stop calls reaching a
        // destroyed object.
        EnemiesCatcher.hitAwall += StopWeaponAbilityAnim;

        WeaponAbility.usedWeaponAbility += WeaponAbilityAnimation;
        aSource = GetComponent<AudioSource>();
        // Only direct children are collected, and only once in Awake.
        foreach (Transform temp in transform)
        {
            if (temp.GetComponent<SpriteRenderer>() != null)
            {
                weaponRenderer.Add(temp.GetComponent<SpriteRenderer>());
            }
        }

    }

    public void PlayOneShot(AudioClip clip)
    {
        // A clip is dropped while anything is still playing, so sounds never overlap.
        if (aSource.isPlaying) { return; }
        aSource.PlayOneShot(clip);
    }

    public void StopAudio()
    {
        aSource.Stop();
    }

    private void OnDestroy()
    {
        EnemiesCatcher.hitAwall -= StopWeaponAbilityAnim;
        WeaponAbility.usedWeaponAbility -= WeaponAbilityAnimation;
    }



    // Update is called once per frame

    Vector2 dir;
    Vector2 scale;
    void Update()
    {
        //Calculates the direction of the Mouse from the Player
        dir = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - ((Vector2)transform.position);

        //gets the direction to know handle the rotation and the sprinter renderer with more easy

        Vector2 direction = dir.normalized;


        //sets the rotation of the weapon to the direction of the Mouse
        transform.right = direction;



        //deals with rendering the sprite uder or over the player
        scale = transform.localScale;
        // Y is flipped while aiming left so the weapon sprite is not upside down. At x = 0 the
        // previous flip is kept.
        if (direction.x < 0)
        {
            scale.y = -1;
        }

        if (direction.x > 0)
        {
            scale.y = 1;
        }

        transform.localScale = scale;


        // A Z angle between 0 and 180 means aiming into the upper half. The weapon then gets the
        // lower sorting order 4, and 6 otherwise.
        if (transform.eulerAngles.z > 0 && transform.eulerAngles.z < 180)
        {

            foreach (SpriteRenderer temp in weaponRenderer)
            {
                temp.sortingOrder = 4;
            }
        }
        else
        {

            foreach (SpriteRenderer temp in weaponRenderer)
            {
                temp.sortingOrder = 6;
            }
        }
    }
}
