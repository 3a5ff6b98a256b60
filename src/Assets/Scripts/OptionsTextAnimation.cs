/*
 * Fires the DoAnimation trigger on each child Animator in turn, looping forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionsTextAnimation : MonoBehaviour
{
    public float animationSpeed = 0.15f;
    private List<Animator> animators = new List<Animator>();

    private void Start()
    {
        // Takes the child list once, at Start; Animators added later are not picked up.
        animators = new List<Animator>(GetComponentsInChildren<Animator>());
        StartCoroutine(DoAnimation());
    }

    private void OnDisable()
    {

    }

    /// <summary>
    /// Waits animationSpeed between each child and 0.5 seconds after each full pass.
    /// </summary>
    IEnumerator DoAnimation()
    {

        while (true)
        {
            foreach (var item in animators)
            {
                item.SetTrigger("DoAnimation");

                yield return new WaitForSeconds(animationSpeed);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

}
