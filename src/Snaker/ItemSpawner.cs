/*
 * Keeps pooled items in play: it fills the arena with food when enabled, replaces eaten food,
 * turns dead snakes into edible pieces, drops a ball or a snow kid every 30 seconds depending on
 * the mode, and throws candies along curves. It also turns an on-screen arrow toward the latest
 * ball or snow kid until HideArrowTips stops it. Every item comes from itemPool, and Item returns
 * itself to that same pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Snaker
{
    public class ItemSpawner : MonoBehaviour
    {//物体出生器，对应物体的主要功能
        public Transform itemParent;
        public GameObject itemPrefab;
        public ObjectPool<Item> itemPool = new ObjectPool<Item>();
        public GameObject arrowTipObj;
        public GameObject snowkidPrefab;
        public GameObject snowkidObj;

        private void OnEnable()
        {
            // The pool is set up before any food is spawned or any snake is initialised, since all
            // of them pop items from it.
            itemPool.Init(itemPrefab, 300, 100, itemParent, false);
            SpawnFood(100);
            if (GameController.gameMode == GameController.GameMode.COMPETITION)
            {
                // The first ball comes 30 seconds after enabling, then one every 30 seconds.
                InvokeRepeating("SpawnBall", 30f, 30);
            }
            else if (GameController.gameMode == GameController.GameMode.FFA)
            {
                InvokeRepeating("SpawnSnowKid", 30f, 30);
            }
            // Snakes are initialised only after the starting food is on the map.
            PlayerSnaker.Instance.Init();
            Singleton<GameController>.Instance.enemySpawner.InitEnemy();
        }

        /// <summary>
        /// Pops num items and makes each a randomly colored food at a random point inside the arena
        /// boundary.
        /// </summary>
        void SpawnFood(int num)
        {
            for (int i = 0; i < num; i++)
            {
                Item foodItem = itemPool.Pop(true);
                foodItem.transform.position = Singleton<GameController>.Instance.cAlivingBoundary.RandomArea(Vector2.one * 5);//bound shouldn't too closer to the border, so set 5 grids (each grid is 1000)
                foodItem.spriteRenderer.color = GameData.RandomFoodColor();
                foodItem.Init(Item.ItemState.FOOD);
            }
        }

        //此部分在eatenby相应物体前补充食物
        public void SpawnNewFood()
        {
            // Called by an eaten food item so the number of food items on the map stays the same.
            Item foodItem = itemPool.Pop(true);
            foodItem.transform.position = Singleton<GameController>.Instance.cAlivingBoundary.RandomArea(Vector2.one * 5);//bound shouldn't too closer to the border, so set 5 grids (each grid is 1000)
            foodItem.spriteRenderer.color = GameData.RandomFoodColor();
            foodItem.Init(Item.ItemState.FOOD);
        }

        /// <summary>
        /// Returns the first count live food items to the pool.
        /// </summary>
        public void ReduceFood(int count)
        {
            List<Item> foodList = itemPool.UsingList.FindAll(obj => obj.itemState == Item.ItemState.FOOD);
            for (int i = 0; i < count; i++)
            {
                itemPool.Push(foodList[i]);
            }
        }

        public void SpawnBodyFood(Vector2 pos, Color color)
        {
            Item foodItem = itemPool.Pop(true);
            foodItem.transform.position = pos;
            foodItem.spriteRenderer.color = color;
        }

        public void SpawnBodyAround(SingleSnaker snaker, Item[] items, float radius)
        {
            // Pieces are 0.8 of the snake's scale: a snake at scale 1.5 leaves pieces of size 1.2.
            float scaleMulti = snaker.transform.localScale.x * 0.8f;
            // The piece color is white unless the snake data asks for a tint; bodyColor1 is used
            // when there is a neck sprite, bodyColor2 otherwise.
            Color color = snaker.snakerData.addColor ? (snaker.snakerData.neckSprite != null ? snaker.snakerData.bodyColor1 : snaker.snakerData.bodyColor2) : Color.white;
            // The head gets a new piece, dropped up to radius away from it.
            SpawnBody(snaker.snakerData.neckSprite != null ? snaker.snakerData.body1 : snaker.snakerData.body2, new Vector2(snaker.transform.position.x, snaker.transform.position.y) + Random.insideUnitCircle * radius, color, scaleMulti);//为头部添加一个死亡身体物体
            for (int j = 0; j < items.Length; j++)
            {
                // Every existing segment becomes a dead piece in place, each jittered by up to
                // radius.
                ConvertBodyToBodyDie(items[j], new Vector2(items[j].transform.position.x, items[j].transform.position.y) + Random.insideUnitCircle * radius, scaleMulti);
            }
        }

        //故意用reset break思路来写
        private void ConvertBodyToBodyDie(Item item, Vector2 pos, float scaleMulti)
        {
            // The effect is removed before Init so the converted segment carries nothing from its
            // live state.
            item.Reset();
            item.Init(Item.ItemState.BODY_DIE);
            // The segment is reparented under the spawner and leaves the snake's hierarchy.
            item.transform.parent = transform;
            item.transform.position = pos;
            item.transform.localScale = new Vector3(scaleMulti, scaleMulti, 1f);
        }

        private void SpawnBody(Sprite sprt, Vector2 pos, Color color, float scaleMulti)
        {
            Item bodyItem = itemPool.Pop(true);
            // Init for BODY_DIE does not set position, scale, color or sprite, so they are set
            // afterwards.
            bodyItem.Init(Item.ItemState.BODY_DIE);
            bodyItem.transform.position = pos;
            bodyItem.transform.localScale = new Vector3(scaleMulti, scaleMulti, 1f);
            bodyItem.spriteRenderer.color = color;
            bodyItem.spriteRenderer.sprite = sprt;
        }

        void SpawnBall()
        {
            // Balls are only spawned while the game is in progress.
            if (Singleton<GameController>.Instance.gameState.CheckIsInGame())
            {
                Item ball = itemPool.Pop(true);
                ball.transform.position = Singleton<GameController>.Instance.cAlivingBoundary.RandomArea(Vector2.one * 5);//bound shouldn't too closer to the border, so set 5 grids (each grid is 1000)
                ball.Init(Item.ItemState.BALL);
                // Any earlier arrow loop stops, so the arrow points only at the newest ball.
                StopCoroutine("ShowArrowTips");
                StartCoroutine("ShowArrowTips", ball.transform);
            }
        }

        void SpawnSnowKid()
        {
            if (!Singleton<GameController>.Instance.gameState.CheckIsInGame())
            {
                return;
            }
            // The snow kid is a separate object, not a pooled item.
            snowkidObj = Instantiate(snowkidPrefab);
            snowkidObj.transform.SetParent(transform);
            StartCoroutine("ShowArrowTips", snowkidObj.transform);
            Singleton<AudioManager>.Instance.PlaySnowkid();
        }

        public IEnumerator SpawnCandies(Vector3 snowkidPos, int candyCount, System.Action onFinish)
        {
            for (int i = 0; i < candyCount; i++)
            {
                Item foodItem = itemPool.Pop(true);
                // About one in 30 thrown pickups is a red packet; the rest are candies.
                foodItem.Init(Random.Range(0, 30f) < 1 ? Item.ItemState.REDPACKET : Item.ItemState.CANDY);
                Vector3 startPos = snowkidPos;
                Vector3 middlePos = snowkidPos + Vector3.up * 10f;
                // The x and y offsets come from two separate samples, so the landing point lies in
                // a square of half-width 20 around the snow kid, not a circle.
                Vector3 targetPos = new Vector3(snowkidPos.x + Random.insideUnitCircle.x * 20, snowkidPos.y + Random.insideUnitCircle.y * 20, snowkidPos.z);
                StartCoroutine(CandyMove(foodItem.transform, startPos, middlePos, targetPos));
                // Candies leave one at a time, 0.1 to 0.5 seconds apart.
                yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
            }
            // The callback runs once the last candy has been launched, not when it lands.
            if (onFinish != null)
            {
                onFinish();
            }
        }

        /// <summary>
        /// Moves a thrown pickup along a curve from start, bent toward a point 10 units above, to
        /// its target over one second.
        /// </summary>
        IEnumerator CandyMove(Transform moveTrans, Vector3 startPos, Vector3 middlePos, Vector3 targetPos)
        {
            float t = 0;
            SGBezier bezier = new SGBezier(startPos, middlePos, targetPos);
            while (t < 1f)
            {
                moveTrans.position = bezier.getPointAtTime(t / 1f);
                t += Time.deltaTime;
                yield return 0;
            }
            // Puts the pickup exactly on target, since the last frame of the loop stops short of t
            // = 1.
            moveTrans.position = targetPos;
        }

        /// <summary>
        /// Shows the arrow and, every frame until stopped, rotates it in 45° steps by where the
        /// target lies relative to the player in camera space.
        /// </summary>
        public IEnumerator ShowArrowTips(Transform ballTrans)
        {
            arrowTipObj.SetActive(true);
            while (true)
            {
                float xDot = Vector3.Dot((ballTrans.position - PlayerSnaker.Instance.transform.position).normalized, Camera.main.transform.right);
                float yDot = Vector3.Dot((ballTrans.position - PlayerSnaker.Instance.transform.position).normalized, Camera.main.transform.up);
                // yDot near -1 means the target is straight below the player, so the arrow turns
                // to 180°.
                if (yDot >= -1f && yDot < -0.9f)
                {
                    arrowTipObj.transform.localEulerAngles = new Vector3(0, 0, 180f);
                }
                else if (yDot >= -0.9f && yDot < -0.06f)
                {
                    // The sign of xDot picks the side: a target below and to the right gives
                    // -135°; Mathf.Sign returns 1 for 0, so dead centre counts as right.
                    arrowTipObj.transform.localEulerAngles = new Vector3(0, 0, -135f * Mathf.Sign(xDot));
                }
                else if (yDot >= -0.06f && yDot < 0.3f)
                {
                    // Roughly level targets give ±90°; for example yDot 0.1 with xDot positive
                    // gives -90°.
                    arrowTipObj.transform.localEulerAngles = new Vector3(0, 0, -90f * Mathf.Sign(xDot));
                }
                else if (yDot >= 0.3f && yDot < 0.9f)
                {
                    arrowTipObj.transform.localEulerAngles = new Vector3(0, 0, -45f * Mathf.Sign(xDot));
                }
                else
                {
                    // yDot of 0.9 or more means the target is almost straight above, so the arrow
                    // points up.
                    arrowTipObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                // Yielding a number only waits until the next frame.
                yield return 5;
            }
        }

        public void HideArrowTips()
        {
            // Stops every ShowArrowTips loop that was started by name, whichever target it was
            // following.
            StopCoroutine("ShowArrowTips");
            arrowTipObj.SetActive(false);
        }
    }
}
