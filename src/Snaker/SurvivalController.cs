/*
 * Runs an endless coroutine loop, started on enable, that shows the survival item, flashes its
 * areas and calls Fire. Then, each frame for fireTime and only while the game is in play, it asks
 * every snake whose root is active to check itself, before hiding the item and resting. The
 * isFiring flag links the loop to HasSnakerFired: it is true only between Fire and the hiding, so
 * no position counts as burnt during the warning or the rest.
 */
using System.Collections;
using UnityEngine;

namespace Snaker
{
    /// <summary>
    /// SURVIVAL's fire zones: random areas show and flash, burn after three seconds for a while,
    /// then go out and the next round begins. While they burn, heads in them die and bodies in
    /// them are cut.
    /// </summary>
    public class SurvivalController : MonoBehaviour
    {
        public SurvivalItem survivalItem;
        public float warningTime = 3f;
        public float fireTime = 2f;
        public float restTime = 2f;
        private bool isFiring;

        void OnEnable()
        {
            StartCoroutine(FireRounds());
        }

        private IEnumerator FireRounds()
        {
            while (true)
            {
                survivalItem.gameObject.SetActive(true);
                survivalItem.Show();
                // With warningTime 3 the loop runs 12 times (t = 0 to 2.75 in 0.25 steps), and
                // each toggle waits 0.25 s, so the warning lasts about warningTime whatever the
                // frame rate.
                for (float t = 0; t < warningTime; t += 0.25f)
                {
                    foreach (SurvivalArea area in survivalItem.GetComponentsInChildren<SurvivalArea>())
                        area.spriteRenderer.enabled = !area.spriteRenderer.enabled;
                    yield return new WaitForSeconds(0.25f);
                }
                // Another warningTime can give an odd number of toggles, so every area is switched
                // back on before burning.
                foreach (SurvivalArea area in survivalItem.GetComponentsInChildren<SurvivalArea>())
                    area.spriteRenderer.enabled = true;
                survivalItem.Fire();
                isFiring = true;
                for (float t = 0; t < fireTime; t += Time.deltaTime)
                {
                    CheckFire();
                    yield return 0;
                }
                isFiring = false;
                survivalItem.gameObject.SetActive(false);
                yield return new WaitForSeconds(restTime);
            }
        }

        private void CheckFire()
        {
            GameController gameController = Singleton<GameController>.Instance;
            if (!gameController.gameState.CheckIsInGame())
                return;
            if (PlayerSnaker.Instance.transform.parent.gameObject.activeSelf)
                PlayerSnaker.Instance.CheckFire();
            foreach (EnemySnaker enemy in gameController.enemySpawner.enemySnakerList)
            {
                if (enemy.transform.parent.gameObject.activeSelf)
                    enemy.CheckFire();
            }
        }

        public bool HasSnakerFired(Vector3 pos)
        {
            return isFiring && survivalItem.FireSuccess(pos);
        }
    }
}
