/*
 * When the player collides with this barrier, a blue message names the world dungeon to finish
 * first. `which` 1 gives FIRST and 2 gives SECOND; any other value leaves the name empty.
 */
using UnityEngine;

public class BlockingWorldObject : MonoBehaviour
{
    public int which;
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Player")
        {
            string whichText = "";
            switch (which)
            {
                case 1:
                    whichText = "FIRST";
                    break;
                case 2:

                    whichText = "SECOND";
                    break;
                default:
                    break;
            }
            TextFeedback.Instance.InitFeedback(0, "You should successfully finish the " + whichText + " World Dungeon before going past here!" , gameObject, false, false, Color.blue);
        }

    }
}
