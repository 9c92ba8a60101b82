/*
 * Drives every pickable and body object of the game from one pooled component whose behaviour is
 * switched by its state. Init puts an item into a state and clears its owner and eater links.
 * Update then runs each frame outside the menu: loose items are drawn toward the nearest snake and
 * swallowed, timed items expire, and live body segments detect heads that run into them and kill
 * that snake. FixedUpdate moves live segments along a breadcrumb trail through the shared
 * latestPosition field. Finished items go back to the spawner's pool, which is how they leave
 * play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Snaker
{
    public class Item : GameObjectCacher
    {
        /// <summary>
        /// FOOD and BODY_DIE are the only states CanBeEaten accepts; BODY_ALIVE is a segment of a
        /// living snake; BALL, CANDY and REDPACKET are special pickups.
        /// </summary>
        public enum ItemState
        {
            FOOD,
            BODY_ALIVE,
            BODY_DIE,
            BALL,
            CANDY,
            REDPACKET
        }

        public Sprite foodSp;
        public Sprite bodySp;
        public Sprite redPacketSp;
        public ItemState itemState;
        /// <summary>
        /// Snake currently pulling this item in; null until one comes within range, and cleared
        /// again when it falls too far behind.
        /// </summary>
        public SingleSnaker eatenBy;

        /// <summary>
        /// Seconds spent in a timed state; the item is returned to the pool once this passes that
        /// state's limit.
        /// </summary>
        float livingTime;
        /// <summary>
        /// Time of the last ForceFindFood message, so at most one is sent every five seconds.
        /// </summary>
        float AttractSnakerTime;
        /// <summary>
        /// Gap between this item's edge and a snake's edge within which that snake starts pulling
        /// the item.
        /// </summary>
        float detectDistance = 2f;
        /// <summary>
        /// Effect child made for BALL and CANDY items; Reset destroys it.
        /// </summary>
        GameObject ballEffectObj;

        public Item targetItem;//用于贪吃而吃
        /// <summary>
        /// Snake this live segment belongs to; both snake searches skip it, so a snake never
        /// collides with its own body.
        /// </summary>
        public SingleSnaker targetSnaker;
        /// <summary>
        /// Trail point that the following segment steers toward; refreshed only after this item has
        /// moved about one width.
        /// </summary>
        public Vector3 latestPosition;
        /// <summary>
        /// Time moved since latestPosition was last refreshed.
        /// </summary>
        float fixedTimer;
        float angle;

        /// <summary>
        /// Collision radius from the sprite scale; for example a scale of 0.5 gives 0.5 / 2 × 1.61
        /// = 0.4025.
        /// </summary>
        private float radius
        {
            get { return transform.localScale.x / 2f * 1.61f; }
        }

        /// <summary>
        /// Moves only live body segments, at the owner's speed, toward the trail point of whatever
        /// is ahead of them.
        /// </summary>
        void FixedUpdate()
        {
            if (Singleton<GameController>.Instance.gameState.CurState == PublicDefinitions.GameStateClass.GameState.MenuUI)
            {//游戏结束或没开始就跳过
                return;
            }
            if (itemState != ItemState.BODY_ALIVE)
            {
                return;
            }
            // With no item ahead, the segment follows the head's trail point; otherwise it follows
            // the segment in front.
            if (targetItem == null)
            {
                transform.Translate((targetSnaker.latestPosition - transform.position).normalized * Time.fixedDeltaTime * targetSnaker.moveSpeed, Space.World);
            }
            else
            {
                transform.Translate((targetItem.latestPosition - transform.position).normalized * Time.fixedDeltaTime * targetSnaker.moveSpeed, Space.World);
            }
            fixedTimer += Time.fixedDeltaTime;
            // Refreshes the trail after about one width of travel: at speed 5 and scale 1, after
            // 0.2 seconds.
            if (fixedTimer * targetSnaker.moveSpeed >= transform.localScale.x) //移动距离大于物体宽度时，更新物体位置
            {
                latestPosition = transform.position;
                fixedTimer = 0;
            }
            if (Time.frameCount % 30 == 0)
            {//由于尾巴物体滞后于对应的头部固定时间，如果因为蛇变长而让物体尾随不及时，让物体变大，掩盖错误
                // Scale grows with the owner's length: 10 or fewer segments give scale 1, 80 give
                // InverseLerp 0.5 and scale 2, and 150 or more give 3.
                transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(3, 3, 1), Mathf.InverseLerp(10, 150, targetSnaker.bodyList.Count));
            }
        }

        /// <summary>
        /// Switches the item to a state and sets the look that state needs, then clears the links
        /// and timer left over from its last use in the pool.
        /// </summary>
        public void Init(ItemState _itemState)
        {
            itemState = _itemState;
            switch (itemState)
            {
                // The color is not touched here; the spawner assigns the food color itself.
                case ItemState.FOOD:
                    transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    spriteRenderer.sortingOrder = 0;
                    spriteRenderer.sprite = foodSp;
                    break;
                case ItemState.BODY_ALIVE:
                    // Scale and sort order are left as they were; the trail starts at the current
                    // spot so the follower does not head back to a stale position.
                    latestPosition = transform.position;//初始化时更新一次当前位置
                    spriteRenderer.sprite = bodySp;
                    break;
                case ItemState.BODY_DIE:
                    // Sprite, scale and color stay as they were, and the spawner sets them after
                    // this call.
                    latestPosition = Vector3.zero;
                    spriteRenderer.sortingOrder = 0;
                    break;
                case ItemState.BALL:
                    transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    spriteRenderer.sortingOrder = 0;
                    spriteRenderer.sprite = foodSp;
                    // The sprite is made invisible, so only the effect child shows the item.
                    spriteRenderer.color = Color.clear;
                    CreateBallEffect();
                    break;
                case ItemState.CANDY:
                    transform.localScale = new Vector3(0.8f, 0.8f, 1f);
                    spriteRenderer.sortingOrder = 0;
                    spriteRenderer.sprite = foodSp;
                    spriteRenderer.color = Color.clear;
                    CreateCandyEffect();
                    break;
                case ItemState.REDPACKET:
                    transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    transform.localEulerAngles = Vector3.zero;
                    spriteRenderer.sortingOrder = 0;
                    spriteRenderer.sprite = redPacketSp;
                    spriteRenderer.color = Color.white;
                    break;
            }
            // The links are cleared after the switch, so the owner of a live segment has to be
            // assigned after Init and before FixedUpdate next reads targetSnaker.
            targetSnaker = null;
            targetItem = null;
            eatenBy = null;
            // A pooled item starts its expiry timer from zero on each reuse.
            livingTime = 0;
        }

        public void CreateBallEffect()
        {
            ballEffectObj = Instantiate(Singleton<GameController>.Instance.ballEffectPrefab, transform.position, Quaternion.identity);
            ballEffectObj.transform.SetParent(transform);
        }

        void CreateCandyEffect()
        {
            // Picks one of the candy effect prefabs at random and parents it to the item so it
            // moves along.
            ballEffectObj = Instantiate(Singleton<GameController>.Instance.candyEffectPrefabs[Random.Range(0, Singleton<GameController>.Instance.candyEffectPrefabs.Length)], transform.position, Quaternion.identity);
            ballEffectObj.transform.SetParent(transform);
        }

        /// <summary>
        /// Cycles the sprite color through GameData.ballColor, one entry every rate seconds,
        /// wrapping to the first after the last; dividing by 255 maps entries given in 0–255 into
        /// Unity's 0–1 range.
        /// </summary>
        private IEnumerator ChangeColor(float rate)
        {
            int i = 0;
            int n = 1;
            while (true)
            {
                spriteRenderer.color = GameData.ballColor[i] / 255;
                yield return new WaitForSeconds(rate);
                if (i + n == GameData.ballColor.Length)
                {
                    i = 0;
                }
                else
                {
                    i += n;
                }
            }
        }

        /// <summary>
        /// Runs when the pool disables the item: the layer goes back to Default and any effect
        /// child is destroyed, so a reused item does not carry them.
        /// </summary>
        void OnDisable()
        {
            gameObject.layer = LayerMask.NameToLayer("Default");
            Reset();
        }

        /// <summary>
        /// Destroys the effect child if there is one; safe to call repeatedly because the field is
        /// cleared.
        /// </summary>
        public void Reset()
        {
            if (ballEffectObj)
            {
                Destroy(ballEffectObj);
                ballEffectObj = null;
            }
        }

        public bool CanBeEaten()
        {
            return itemState == ItemState.FOOD || itemState == ItemState.BODY_DIE;
        }

        /// <summary>
        /// Per-frame behaviour by state. Loose items pick the nearest snake as eater, are dragged
        /// toward it, and pay out on contact; live segments check for heads running into them.
        /// </summary>
        void Update()
        {
            if (Singleton<GameController>.Instance.gameState.CurState == PublicDefinitions.GameStateClass.GameState.MenuUI)
            {//游戏结束或没开始就跳过
                return;
            }
            switch (itemState)
            {
                case ItemState.FOOD:
                    // Only a snake within detectDistance of the item's edge can claim it.
                    if (eatenBy == null)
                    {
                        eatenBy = GetClearestSnaker(detectDistance);
                    }
                    else
                    {
                        // The pull moves 0.03 × the eater's speed per frame, so a snake with speed
                        // 5 drags the item 0.15 units each frame.
                        transform.position = Vector2.MoveTowards(transform.position, eatenBy.transform.position, .03f * eatenBy.moveSpeed);
                        float sqrDst = (transform.position - eatenBy.transform.position).sqrMagnitude;
                        // Squared distances avoid a square root; with an eater radius of 0.5 and
                        // an item radius of 0.4025, contact is any distance below 0.9025.
                        if (sqrDst < (eatenBy.radius + radius) * (eatenBy.radius + radius))
                        {//贴上了或者碰撞到了
                            // Food is worth one length, or two while the double-length bonus is
                            // active.
                            eatenBy.SendMessage("AddFood", GameData.CanDoubleLength ? 2 : 1, SendMessageOptions.DontRequireReceiver);
                            // Returning the food and spawning a fresh one straight away keeps the
                            // number of food items on the map constant.
                            Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                            Singleton<GameController>.Instance.itemSpawner.SpawnNewFood();
                        }
                        else if (sqrDst > (eatenBy.radius + radius + detectDistance) * (eatenBy.radius + radius + detectDistance))
                        {//与探测范围内某蛇的距离大于探测距离时放弃吃该物体
                            eatenBy = null;
                        }
                    }
                    break;
                // Pieces of dead snakes behave like food but are worth bodyScore and are not
                // replaced when eaten.
                case ItemState.BODY_DIE:
                    if (eatenBy == null)
                    {
                        eatenBy = GetClearestSnaker(detectDistance);
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, eatenBy.transform.position, .03f * eatenBy.moveSpeed);
                        float sqrDst = (transform.position - eatenBy.transform.position).sqrMagnitude;
                        if (sqrDst < (eatenBy.radius + radius) * (eatenBy.radius + radius))
                        {
                            // Worth bodyScore lengths, doubled while the double-length bonus is
                            // active.
                            eatenBy.SendMessage("AddFood", GameData.bodyScore * (GameData.CanDoubleLength ? 2 : 1), SendMessageOptions.DontRequireReceiver);
                            Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        }
                        else if (sqrDst > (eatenBy.radius + radius + detectDistance) * (eatenBy.radius + radius + detectDistance))
                        {
                            eatenBy = null;
                        }
                    }
                    livingTime += Time.deltaTime;
                    // A piece not eaten within 8 seconds, or 15 when optimisation is off, returns
                    // to the pool.
                    if (livingTime > (GameController.enableOptimization ? 8 : 15))
                    {//8秒后还没被吃掉就 death 
                        Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        livingTime = 0;
                    }
                    break;
                // A ball also lures enemy snakes from afar and ties the on-screen arrow to its
                // life.
                case ItemState.BALL:

                    // AttractSnakerTime changes only when an enemy is found, so the search repeats
                    // every frame until one comes within 30 units, then waits five seconds.
                    if ((Time.time - AttractSnakerTime) > 5f)
                    {
                        SingleSnaker targetEnemySnaker = GetClearestEnemySnaker(30);
                        if (targetEnemySnaker != null)
                        {//检测周围30米内是否有敌对蛇，如果有让指示气球出现
                            AttractSnakerTime = Time.time;
                            // The enemy gets this transform as its food target.
                            targetEnemySnaker.SendMessage("ForceFindFood", transform, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    if (eatenBy == null)
                    {
                        eatenBy = GetClearestSnaker(detectDistance);
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, eatenBy.transform.position, .03f * eatenBy.moveSpeed);
                        float sqrDst = (transform.position - eatenBy.transform.position).sqrMagnitude;
                        if (sqrDst < (eatenBy.radius + radius) * (eatenBy.radius + radius))
                        {//贴上了或者碰撞到了
                            // A ball gives ten lengths and counts toward the eater's ball total.
                            eatenBy.SendMessage("AddFood", 10, SendMessageOptions.DontRequireReceiver);
                            eatenBy.SendMessage("AddBallCount", SendMessageOptions.DontRequireReceiver);
                            Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                            // The arrow was pointing at this ball, so it is hidden once the ball
                            // is eaten.
                            Singleton<GameController>.Instance.itemSpawner.HideArrowTips();
                        }
                        else if (sqrDst > (eatenBy.radius + radius + detectDistance) * (eatenBy.radius + radius + detectDistance))
                        {//与探测范围内某蛇的距离大于探测距离时放弃吃该物体
                            eatenBy = null;
                        }
                    }
                    livingTime += Time.deltaTime;
                    // Balls last 15 seconds, or 30 when optimisation is off.
                    if (livingTime > (GameController.enableOptimization ? 15 : 30))
                    {
                        Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        livingTime = 0;
                        // A ball that expires takes its arrow hint with it, unless the next ball has its own.
                        if (!Singleton<GameController>.Instance.itemSpawner.itemPool.UsingList.Exists(obj => obj.itemState == ItemState.BALL))
                            Singleton<GameController>.Instance.itemSpawner.HideArrowTips();
                    }
                    break;
                // Same lure, pull and expiry as a ball, but eating sends EatCandy and no arrow is
                // involved.
                case ItemState.CANDY:
                    if ((Time.time - AttractSnakerTime) > 5f)
                    {
                        SingleSnaker targetEnemySnaker = GetClearestEnemySnaker(30f);
                        if (targetEnemySnaker != null)
                        {
                            AttractSnakerTime = Time.time;
                            targetEnemySnaker.SendMessage("ForceFindFood", transform, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    if (eatenBy == null)
                    {
                        eatenBy = GetClearestSnaker(detectDistance);
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, eatenBy.transform.position, .03f * eatenBy.moveSpeed);
                        float sqrDst = (transform.position - eatenBy.transform.position).sqrMagnitude;
                        if (sqrDst < (eatenBy.radius + radius) * (eatenBy.radius + radius))
                        {//贴上了或者碰撞到了
                            eatenBy.SendMessage("EatCandy", SendMessageOptions.DontRequireReceiver);
                            Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        }
                        else if (sqrDst > (eatenBy.radius + radius + detectDistance) * (eatenBy.radius + radius + detectDistance))
                        {//与探测范围内某蛇的距离大于探测距离时放弃吃该物体
                            eatenBy = null;
                        }
                    }
                    livingTime += Time.deltaTime;
                    if (livingTime > (GameController.enableOptimization ? 15 : 30))
                    {
                        Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        livingTime = 0;
                    }
                    break;
                // Same as a candy except that eating sends EatRedPacket.
                case ItemState.REDPACKET:
                    if ((Time.time - AttractSnakerTime) > 5f)
                    {
                        SingleSnaker targetEnemySnaker = GetClearestEnemySnaker(30f);
                        if (targetEnemySnaker != null)
                        {//检测周围30米内是否有敌对蛇，如果有让指示气球出现
                            AttractSnakerTime = Time.time;
                            targetEnemySnaker.SendMessage("ForceFindFood", transform, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    if (eatenBy == null)
                    {
                        eatenBy = GetClearestSnaker(detectDistance);
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, eatenBy.transform.position, .03f * eatenBy.moveSpeed);
                        float sqrDst = (transform.position - eatenBy.transform.position).sqrMagnitude;
                        if (sqrDst < (eatenBy.radius + radius) * (eatenBy.radius + radius))
                        {//贴上了或者碰撞到了
                            eatenBy.SendMessage("EatRedPacket", SendMessageOptions.DontRequireReceiver);
                            Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        }
                        else if (sqrDst > (eatenBy.radius + radius + detectDistance) * (eatenBy.radius + radius + detectDistance))
                        {//与探测范围内某蛇的距离大于探测距离时放弃吃该物体
                            eatenBy = null;
                        }
                    }
                    livingTime += Time.deltaTime;
                    if (livingTime > (GameController.enableOptimization ? 15 : 30))
                    {
                        Singleton<GameController>.Instance.itemSpawner.itemPool.Push(this);
                        livingTime = 0;
                    }
                    break;
                // For a segment of a live snake, checks other snakes' heads near it; other snakes
                // only, because targetSnaker is excluded from the search.
                case ItemState.BODY_ALIVE:
                    // A head within 2 units of the segment's edge marks an AI snake as in danger.
                    SingleSnaker ss = GetClearestSnaker(2f);
                    if (ss == null)
                    {
                        return;
                    }
                    // GetClearestSnaker returns only the player or entries of enemySnakerList, so
                    // any snake other than the player can be cast to EnemySnaker.
                    if (ss != PlayerSnaker.Instance && ((EnemySnaker)ss).safety != EnemySnaker.SafetyState.Danger)
                    {
                        ((EnemySnaker)ss).safety = EnemySnaker.SafetyState.Danger;
                    }
                    // A head within 0.2 units of the segment's edge counts as having run into the
                    // body.
                    SingleSnaker inside = GetClearestSnaker(0.2f);
                    if (inside != null)
                    {//检查蛇的头部在不在body物体范围内
                        // The player dies only while the game is running; outside it, a player
                        // collision is ignored.
                        if (Singleton<GameController>.Instance.gameState.CheckIsInGame() && inside == PlayerSnaker.Instance)
                        {//玩家
                            if (GameData.CanUnbeatable)
                            {
                                // With the invincibility bonus, the collision starts the destroy
                                // protection instead of ending the game.
                                PlayerSnaker.Instance.StartDestroyProtection();
                            }
                            else
                            {
                                // Right after a revive the player cannot die on bodies.
                                if (PlayerSnaker.Instance.reviveUnbeatable)
                                {
                                    return;
                                }
                                Debug.Log("game over");
                                // The player's body is scattered as edible pieces before the game
                                // state advances and the snake is destroyed.
                                Singleton<GameController>.Instance.itemSpawner.SpawnBodyAround(PlayerSnaker.Instance, PlayerSnaker.Instance.bodyList.ToArray(), 1f);
                                Singleton<GameController>.Instance.gameState.EnterToNextState();
                                Singleton<GameController>.Instance.GameOver(true);
                                inside.DestroySnaker();
                                inside = null;
                            }
                        }
                        else if (inside != PlayerSnaker.Instance)
                        {//ai
                            // An AI snake leaves edible pieces, is destroyed and is replaced by a
                            // new enemy, so the enemy count stays the same.
                            Singleton<GameController>.Instance.itemSpawner.SpawnBodyAround(inside, inside.bodyList.ToArray(), 1f);
                            inside.DestroySnaker();
                            Singleton<GameController>.Instance.enemySpawner.SpawnNewEnemy();
                            // The kill is credited only when the body that was hit belongs to the
                            // player.
                            if (targetSnaker == PlayerSnaker.Instance)
                            {//玩家杀敌提示
                                Singleton<GameController>.Instance.AddKillCount();
                                Singleton<AudioManager>.Instance.PlayKillSuccess();
                            }
                            inside = null;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Finds the nearest active snake, other than this item's own, whose head lies within
        /// detectDistance of the item's edge; returns null when none does.
        /// </summary>
        private SingleSnaker GetClearestSnaker(float detectDistance)
        {
            PlayerSnaker player = PlayerSnaker.Instance;
            SingleSnaker snaker = null;
            float sqrDst = float.PositiveInfinity;
            float tempSqrDst;
            // The player is skipped only when this segment is the player's own body.
            if (targetSnaker == null || (targetSnaker != null && targetSnaker != player))
            {//本蛇不是玩家蛇的话
                tempSqrDst = (player.transform.position - transform.position).sqrMagnitude;//玩家蛇的距离
                // The second test keeps the nearest: it compares squared distances, starting at
                // infinity so the first candidate always passes.
                if (player.transform.parent.gameObject.activeSelf && tempSqrDst < (detectDistance + radius + player.radius) * (detectDistance + radius + player.radius) &&
                    tempSqrDst < sqrDst)
                {
                    sqrDst = tempSqrDst;
                    snaker = player;
                }
            }

            // Enemies are compared against the best distance found so far, so the nearest snake
            // wins whether it is the player or an enemy.
            foreach (EnemySnaker enemy in Singleton<GameController>.Instance.enemySpawner.enemySnakerList)
            {//其他蛇的距离
                if (targetSnaker == null || (targetSnaker != null && targetSnaker != enemy))
                {
                    tempSqrDst = (enemy.transform.position - transform.position).sqrMagnitude;
                    // Snakes whose parent object is inactive are skipped.
                    if (enemy.transform.parent.gameObject.activeSelf && tempSqrDst < (detectDistance + radius + enemy.radius) * (detectDistance + radius + enemy.radius) &&
                        tempSqrDst < sqrDst)
                    {
                        sqrDst = tempSqrDst;
                        snaker = enemy;
                    }
                }
            }
            return snaker;
        }

        /// <summary>
        /// Same nearest search, but over enemies only, used to lure AI snakes toward pickups.
        /// </summary>
        private SingleSnaker GetClearestEnemySnaker(float detectDistance)
        {//用于仅仅检测在detectDistance内的敌对蛇，用于指示气球
            SingleSnaker snaker = null;
            float sqrDst = float.PositiveInfinity;
            float tempSqrDst;
            // Uses half the scale without the 1.61 factor that radius applies, so the range here
            // is slightly smaller.
            float bodyRadius = transform.localScale.x / 2f;
            foreach (EnemySnaker enemy in Singleton<GameController>.Instance.enemySpawner.enemySnakerList)
            {//其他非本蛇蛇的距离
                if (targetSnaker == null || (targetSnaker != null && targetSnaker != enemy))
                {//其他蛇的距离
                    tempSqrDst = (enemy.transform.position - transform.position).sqrMagnitude;
                    if (enemy.transform.parent.gameObject.activeSelf && tempSqrDst < (detectDistance + bodyRadius + enemy.radius) * (detectDistance + bodyRadius + enemy.radius) &&
                        tempSqrDst < sqrDst)
                    {
                        sqrDst = tempSqrDst;
                        snaker = enemy;
                    }
                }
            }
            return snaker;
        }
    }
}
