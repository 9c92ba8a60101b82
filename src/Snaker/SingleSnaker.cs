using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Snaker
{
    /// <summary>
    /// A snake: the head moves along its up at moveSpeed, faster while raceTime counts down, and
    /// leaves latestPosition behind every body width. The body is pool items in BODY_ALIVE under
    /// the snake's root, bodyList[0] next to the head, each chasing the one ahead.
    /// </summary>
    public abstract class SingleSnaker : MonoBehaviour
    {
        public string snakerName;
        public TextMesh nickNameTM;
        public SnakerData snakerData;
        public SpriteRenderer headSR;
        public SpriteRenderer faceSR;
        public int initBodyLength = -1;
        public int score;
        public float raceTime;
        public float radius = 0.5f;
        public List<Item> bodyList = new List<Item>();
        public float moveSpeed;
        public float normalSpeed = 8f;
        public float raceSpeed = 16f;
        public Vector3 latestPosition;
        public int ballCount;
        public int candyFood = 5;

        private float movedDistance;

        public virtual void Init()
        {
            raceTime = 0;
            moveSpeed = normalSpeed;
            movedDistance = 0;
            latestPosition = transform.position;
        }

        public virtual void InitSnaker(int bodyLength)
        {
            latestPosition = transform.position;
            AddSnaker(bodyLength);
        }

        /// <summary>
        /// Adds segments at the tail, one body width apart, alternating the skin's two body
        /// sprites; a skin with a neck shows it on the first segment.
        /// </summary>
        public virtual void AddSnaker(int addLength)
        {
            ObjectPool<Item> itemPool = Singleton<GameController>.Instance.itemSpawner.itemPool;
            for (int i = 0; i < addLength && bodyList.Count < GameData.maxBodyCount; i++)
            {
                Item last = bodyList.Count > 0 ? bodyList[bodyList.Count - 1] : null;
                Item body = itemPool.Pop(true);
                body.transform.SetParent(transform.parent);
                body.transform.localScale = Vector3.one;
                body.transform.position = (last != null ? last.transform.position : transform.position) - transform.up * body.transform.localScale.x;
                body.Init(Item.ItemState.BODY_ALIVE);
                body.targetSnaker = this;
                body.targetItem = last;
                bool neck = bodyList.Count == 0 && snakerData.neckSprite != null;
                bool first = bodyList.Count % 2 == 0;
                body.spriteRenderer.sprite = neck ? snakerData.neckSprite : (first ? snakerData.body1 : snakerData.body2);
                body.spriteRenderer.color = snakerData.addColor ? (first ? snakerData.bodyColor1 : snakerData.bodyColor2) : Color.white;
                body.spriteRenderer.sortingOrder = headSR.sortingOrder - 1 - bodyList.Count;
                bodyList.Add(body);
            }
        }

        /// <summary>
        /// Takes segments off the tail and gives them back to the pool.
        /// </summary>
        public virtual void ReduceSnaker(int reduceLength)
        {
            ItemSpawner itemSpawner = Singleton<GameController>.Instance.itemSpawner;
            for (int i = 0; i < reduceLength && bodyList.Count > 0; i++)
            {
                Item tail = bodyList[bodyList.Count - 1];
                bodyList.RemoveAt(bodyList.Count - 1);
                tail.transform.SetParent(itemSpawner.itemParent);
                itemSpawner.itemPool.Push(tail);
            }
        }

        public virtual void Update()
        {
            if (!Singleton<GameController>.Instance.gameState.CheckIsInGame())
                return;
            if (raceTime > 0)
                raceTime -= Time.deltaTime;
            moveSpeed = raceTime > 0 ? raceSpeed : normalSpeed;
            float step = moveSpeed * Time.deltaTime;
            transform.position += transform.up * step;
            movedDistance += step;
            if (movedDistance >= transform.localScale.x)
            {
                latestPosition = transform.position;
                movedDistance = 0;
            }
        }

        public virtual void AddFood(int food)
        {
            Singleton<GameController>.Instance.UpdateHighBoard(this);
        }

        public virtual void ReduceFood(int food)
        {
            Singleton<GameController>.Instance.UpdateHighBoard(this);
        }

        /// <summary>
        /// Spends one point every tenth of a second while the boost lasts.
        /// </summary>
        public IEnumerator StartReduceFood(float seconds)
        {
            int ticks = Mathf.RoundToInt(seconds / 0.1f);
            for (int i = 0; i < ticks; i++)
            {
                ReduceFood(GameData.foodScore);
                yield return new WaitForSeconds(0.1f);
            }
        }

        public virtual void EatRedPacket()
        {
        }

        public void AddBallCount()
        {
            ballCount++;
        }

        /// <summary>
        /// A candy flashes one of the candy effects at the head and feeds the snake.
        /// </summary>
        public void EatCandy()
        {
            GameObject[] effects = Singleton<GameController>.Instance.candyEffectPrefabs;
            Destroy(Instantiate(effects[Random.Range(0, effects.Length)], transform.position, Quaternion.identity), 1f);
            AddFood(candyFood * (GameData.CanDoubleLength ? 2 : 1));
        }

        /// <summary>
        /// The snake's root goes inactive, which marks it dead; bodyList is kept for a revive.
        /// </summary>
        public virtual void DestroySnaker()
        {
            transform.parent.gameObject.SetActive(false);
        }
    }
}
