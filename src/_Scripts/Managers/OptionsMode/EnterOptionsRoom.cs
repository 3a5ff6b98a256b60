/*
 * Sits on the options room entrance and tells its InOptionsModeManager when a Player-tagged
 * collider enters or leaves. blocked turns the Collider2D off so neither trigger fires.
 */
using UnityEngine;

class EnterOptionsRoom : MonoBehaviour
{

    public InOptionsModeManager man;

    public void blocked(bool isBlocked)
    {
        GetComponent<Collider2D>().enabled = !isBlocked;

    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            man.FromEntrance();

        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {

            man.ExitEntrance();


        }
    }
}
