/*
 * Drives a computer-controlled snake: Init gives it a random name, look and starting length, and
 * each Update kills it outside the living boundary before running RunEnemyAI and the base update.
 * The AI keeps one food target and turns toward it once per new target; a nearby snake or boundary
 * starts an avoidance coroutine whose isAvoiding flag blocks retargeting until it ends. Score and
 * body length stay linked through AddFood and ReduceFood, and each death in Update or CheckFire
 * drops body items, resets the object and asks the enemy spawner for a replacement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Snaker
{
    public class EnemySnaker : SingleSnaker
    {
        public enum SafetyState
        {
            Safe = 0,
            Warning = 1,
            Danger = 2
        }

        /// <summary>
        /// Written as Danger by FindOtherSnakeAhead whenever it reports something close, and set
        /// back to Safe only when an avoidance coroutine finishes.
        /// </summary>
        public SafetyState safety;
        public Transform target;
        public Transform lastTarget;

        float lastAvoidTime;
        /// <summary>
        /// While true, RunEnemyAI neither retargets nor turns toward a target.
        /// </summary>
        bool isAvoiding;
        float lastfindTime;

        public override void Init()
        {
            base.Init();
            snakerName = GameData.RandomNickname();
            GameData.usedNameList.Add(snakerName);
            nickNameTM.text = snakerName;
            snakerData = GameData.RandomSnaker();

            if (snakerData.headSprite == null)
            {
                headSR.sprite = snakerData.body2;
                if (snakerData.addColor)
                {
                    headSR.color = snakerData.bodyColor2;
                }
                if (snakerData.faceSprite != null)
                {
                    faceSR.sprite = snakerData.faceSprite;
                    faceSR.enabled = true;
                }
                else
                {
                    faceSR.enabled = false;
                }
            }
            else
            {
                headSR.sprite = snakerData.headSprite;
                headSR.color = Color.white;
                faceSR.enabled = false;
            }

            // Integer Random.Range excludes the upper bound, so randomValue is 4 to 29. Above 20
            // asks for 20 to 29 while at most one enemy starts at 20 or more; otherwise above 10
            // asks for 10 to 19 while at most three start at 10 or more; everything else gets 4 to
            // 9.
            int randomValue = Random.Range(4, 30);

            if (randomValue > 20 && GetEnemyBodyLengthGreaterCount(20) <= 1)
            {
                initBodyLength = Random.Range(20, 30);
            }
            else if(randomValue > 10 && GetEnemyBodyLengthGreaterCount(10) <= 3)
            {
                initBodyLength = Random.Range(10, 20);
            }
            else
            {
                initBodyLength = Random.Range(4, 10);
            }

            // Score is set to match the length, so AddFood and ReduceFood start from a whole
            // segment count.
            score = initBodyLength * GameData.perBodyScore + GameData.headScore;
            Singleton<GameController>.Instance.UpdateHighBoard(this);

            InitSnaker(initBodyLength + 1);
        }

        public override void Update()
        {
            if (!Singleton<GameController>.Instance.cAlivingBoundary.Contains(transform.position, radius))
            {
                Singleton<GameController>.Instance.itemSpawner.SpawnBodyAround(this, bodyList.ToArray(), 1f);

                DestroySnaker();
                Singleton<GameController>.Instance.enemySpawner.SpawnNewEnemy();
            }

            RunEnemyAI();
            base.Update();
        }

        public override void AddFood(int food)
        {
            score += food;

            // Whole segments paid for by score above headScore, minus the current count: with 5
            // segments and score reaching headScore plus 7 segments' worth, addLength is 2.
            int addLength = Mathf.FloorToInt((score - GameData.headScore) / GameData.perBodyScore) - bodyList.Count;
            if (addLength > 0)
            {
                AddSnaker(addLength);
            }

            base.AddFood(food);
        }

        public override void ReduceFood(int food)
        {
            if (score - food < 0)
            {
                food = score;
            }

            score -= food;

            // Mirror of AddFood: 8 segments and a score falling to headScore plus 6 segments'
            // worth removes 2.
            int reduceLength = bodyList.Count - Mathf.FloorToInt((score - GameData.headScore) / GameData.perBodyScore);
            if (reduceLength > 0)
            {
                ReduceSnaker(reduceLength);
            }

            base.ReduceFood(food);
        }

        public override void EatRedPacket()
        {
            base.EatRedPacket();
        }

        public override void DestroySnaker()
        {
            bodyList.Clear();
            Reset();
            base.DestroySnaker();
        }

        /// <summary>
        /// Returns the object to start values: default length, no targets, no avoidance flag, local
        /// origin and rotation, and its name and score-board entry released.
        /// </summary>
        void Reset()
        {
            initBodyLength = 4;
            lastTarget = null;
            target = null;
            isAvoiding = false;

            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;

            GameData.usedNameList.Remove(snakerName);
            Singleton<GameController>.Instance.snakerScoreList.Remove(this);
        }

        void OnDestroy()
        {
            GameData.usedNameList.Remove(snakerName);
        }

        int GetEnemyBodyLengthGreaterCount(int greaterthan)
        {
            int value = 0;
            foreach(var item in Singleton<GameController>.Instance.enemySpawner.enemySnakerList)
            {
                if(item.initBodyLength >= greaterthan)
                {
                    value++;
                }
            }

            return value;
        }

        public void CheckFire()
        {
            if (Singleton<GameController>.Instance.survivalController.HasSnakerFired(transform.position))
            {
                Singleton<GameController>.Instance.itemSpawner.SpawnBodyAround(this, bodyList.ToArray(), 1f);

                DestroySnaker();
                Singleton<GameController>.Instance.enemySpawner.SpawnNewEnemy();
                return;
            }

            for (int i = 0; i < bodyList.Count; i++)
            {
                // The first burning segment from the head decides: with 8 segments and segment 5
                // on fire, 3 segments' worth of score is taken, and ReduceFood shortens the body
                // to match.
                if (Singleton<GameController>.Instance.survivalController.HasSnakerFired(bodyList[i].transform.position))
                {
                    //save body start from here
                    ReduceFood(GameData.perBodyScore * (bodyList.Count - i));
                    break;
                }
            }
        }

        public void RunEnemyAI()
        {
            // FindOtherSnakeAhead runs first and sets safety even when the other tests fail; a new
            // avoidance needs none running and 0.5 seconds since the last start.
            if (FindOtherSnakeAhead() && !isAvoiding && Time.time - lastAvoidTime > 0.5f)
            {
                lastAvoidTime = Time.time;
                StartCoroutine(AvoidEnemyTurningAround());
            }

            if (!isAvoiding)
            {
                // A target is kept until it is null or inactive; the first food within 20 units is
                // tried, and the nearest anywhere only when none is close.
                if (target == null || !target.gameObject.activeSelf)
                {
                    FindFood(20f);

                    if (target == null || !target.gameObject.activeSelf)
                    {
                        FindNearestFood();
                    }
                }
            }

            // The heading is set once when the target changes and is not corrected here
            // afterwards.
            if (!isAvoiding && target != null && lastTarget != target)
            {
                lastTarget = target;
                LookAtTowards();
            }

        }

        void FindNearestFood()
        {
            float distance = Mathf.Infinity;
            foreach (var item in Singleton<GameController>.Instance.itemSpawner.itemPool.UsingList.FindAll(obj => obj.gameObject.activeSelf && obj.CanBeEaten()))
            {
                float dis = (item.transform.position - transform.position).sqrMagnitude;
                if (dis < distance)
                {
                    distance = dis;
                    target = item.transform;
                }
            }
        }

        void FindFood(float distance)
        {
            // Takes the first match in list order within distance, compared squared, not the
            // closest.
            Item item = Singleton<GameController>.Instance.itemSpawner.itemPool.UsingList.Find(obj => obj.gameObject.activeSelf && obj.CanBeEaten() && (obj.transform.position - transform.position).sqrMagnitude < distance * distance);

            if (item != null)
            {
                // Without the optimisation flag, a dying-body item gives a 5% chance per call to
                // set raceTime to 1.
                if (!GameController.enableOptimization)
                {
                    if (item.itemState == Item.ItemState.BODY_DIE)
                    {
                        float rV = Random.value;
                        if (rV < 0.05f)
                        {
                            RacingEatFoodRandomly();
                        }
                    }
                }

                target = item.transform;
            }
        }

        public void ForceFindFood(Transform tgt)
        {
            target = tgt;
        }

        void RacingEatFoodRandomly()
        {
            raceTime = 1;
        }

        void LookAtTowards()
        {
            // Vector2.Angle is unsigned, so the dot with transform.right picks the side: a target
            // straight to the right gives 90 degrees and a positive dot, and rotating by -90 about
            // z turns up toward it.
            float baseAngle = Vector2.Angle(target.position - transform.position, transform.up);

            if (Vector2.Dot(target.position - transform.position, transform.right) > 0)
            {
                transform.Rotate(-Vector3.forward * baseAngle);
            }
            else
            {
                transform.Rotate(Vector3.forward * baseAngle);
            }
        }

        public IEnumerator AvoidEnemyTurningAround()
        {
            isAvoiding = true;
            lastfindTime = Time.time;
            int dir = (int)Mathf.Sign(Random.Range(-1, 1));
            float rotateSpeed = Random.Range(100, 400);

            // safety is already Danger from the call in RunEnemyAI, and FindOtherSnakeAhead sets
            // it whenever it returns true, so the first pass either ends the avoidance when
            // nothing is near or hands over to AvoidEnemyDanger, whose yield break skips the reset
            // below.
            while (isAvoiding)
            {
                if (FindOtherSnakeAhead() == false && Time.time - lastfindTime < 0.5f)
                {
                    isAvoiding = false;
                    break;
                }
                else if (safety == SafetyState.Danger)
                {
                    StartCoroutine(AvoidEnemyDanger());
                    yield break;
                }

                yield return 0;
            }

            safety = SafetyState.Safe;
            FindFood(20f);
        }

        public IEnumerator AvoidEnemyDanger()
        {
            isAvoiding = true;
            lastfindTime = Time.time;
            transform.localEulerAngles += Random.Range(100, 400) * Vector3.forward;

            while (isAvoiding)
            {
                // This test always holds, since FindOtherSnakeAhead returns false or sets Danger,
                // and the time check passes on the first pass, so the loop ends then and the
                // random turn above is the whole avoidance.
                if (!FindOtherSnakeAhead() || safety == SafetyState.Danger)
                {
                    if (Time.time - lastfindTime < 0.5f)
                    {
                        isAvoiding = false;
                        break;
                    }
                }

                yield return 0;
            }

            safety = SafetyState.Safe;
            FindFood(20f);
        }

        bool FindOtherSnakeAhead()
        {
            // Only the boundary test looks ahead, 5 units along the heading; the snake tests use 5
            // units (25 squared) around the head in every direction, against the player and each
            // other enemy.
            if (!Singleton<GameController>.Instance.cAlivingBoundary.Contains(transform.position + transform.up * 5, radius))
            {
                safety = SafetyState.Danger;
                return true;
            }

            if ((PlayerSnaker.Instance.transform.position - transform.position).sqrMagnitude < 25f || Singleton<GameController>.Instance.enemySpawner.enemySnakerList.Find(obj => obj != this && (obj.transform.position - transform.position).sqrMagnitude <= 25f))
            {
                safety = SafetyState.Danger;
                return true;
            }

            return false;
        }
    }
}
