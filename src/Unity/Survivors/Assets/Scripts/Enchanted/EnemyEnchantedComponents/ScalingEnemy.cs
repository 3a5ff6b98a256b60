/*
 * Raises an enemy's damage by a growing step on a fixed random cooldown of 4 to 7 seconds,
 * skipping while paused. SetEnemy must run before the first step.
 */
using Unity.VisualScripting;
using UnityEngine;

class ScalingEnemy : MonoBehaviour
{
    Enemy enemy;
    bool isPaused;
    int howMuch;
    float lastScale;
    float ScaleCd;

    public void SetEnemy(Enemy enemy)
    {
        this.enemy = enemy;
    }

    private void Awake()
    {
        // The first step ranges from half the dungeon level to the level minus one, for example 5
        // to 9 at level 10; at level 0 or 1 it is 0 and stays 0.
        howMuch = Random.Range(EnemyManager.Instance.getDungeonLvL() / 2, EnemyManager.Instance.getDungeonLvL());
        lastScale = Time.time;
        ScaleCd = Random.Range(4, 8);

        InOptionsModeManager.continued += OnContinue;
        InOptionsModeManager.paused += OnPause;
    }

    public void OnPause()
    {
        isPaused = true;
    }

    public void OnContinue()
    {
        isPaused = false;
    }

    private void Update()
    {
        if (isPaused)
            return;

        if (Time.time - lastScale > ScaleCd)
        {
            enemy.IncreaseDmgForEnchant(howMuch);
            TextFeedback.Instance.InitFeedback(howMuch, "Scaling Dmg", transform.parent.gameObject, true, false, ColorAssets.Instance.GetGoldColor);
            // The next step ranges from the current one to double minus one, so 6 becomes 6 to 11.
            howMuch = Random.Range(howMuch, howMuch * 2);
            lastScale = Time.time;
        }

    }

    private void OnDestroy()
    {
        InOptionsModeManager.continued -= OnContinue;
        InOptionsModeManager.paused -= OnPause;
    }
}
