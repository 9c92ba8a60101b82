/*
 * Runs the player's snake: Update turns input axes into a heading, starts a boost on the action
 * keys, handles leaving the living boundary and zooms the camera by body length before the base
 * update. Score and body length stay linked through AddFood and ReduceFood, which also refresh the
 * length shown in the UI. Death from the boundary or fire is first absorbed by a protection ball
 * when GameData allows it, and after Revive by a temporary protection whose callback clears
 * reviveUnbeatable.
 */
using UnityEngine;

namespace Snaker
{
    public class PlayerSnaker : SingleSnaker
    {
        public Camera snakerCamera;

        private static PlayerSnaker _instance;
        /// <summary>
        /// Found with FindObjectOfType on first use and cached; Unity's null test on a destroyed
        /// object makes it search again.
        /// </summary>
        public static PlayerSnaker Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(PlayerSnaker)) as PlayerSnaker;
                }
                return _instance;
            }
        }

        public ProtectionBall protectionBall;
        public bool reviveUnbeatable;

        Vector2 currentDirection;
        Vector2 lastDirection = Vector2.zero;

        public override void Init()
        {
            base.Init();
            snakerName = GameData.PlayerName;
            nickNameTM.text = snakerName;

            snakerData = GameData.GetSnaker(GameData.CurrentSnaker);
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

            // -1 marks a first start that needs the default length and score; Revive sets
            // initBodyLength to the current length beforehand, so the score earned so far is kept.
            if (initBodyLength == -1)
            {
                initBodyLength = 4;
                score = initBodyLength * GameData.perBodyScore + GameData.headScore;
            }
            Singleton<GameController>.Instance.UpdateHighBoard(this);

            InitSnaker(initBodyLength);
            Singleton<GameController>.Instance.uiManager.ShowSnakerLength(score);
        }

        public override void InitSnaker(int bodyLength)
        {
            base.InitSnaker(bodyLength);
        }

        public override void AddSnaker(int addLength)
        {
            base.AddSnaker(addLength);
        }

        public override void ReduceSnaker(int reduceLength)
        {
            base.ReduceSnaker(reduceLength);
        }

        public override void Update()
        {
            if (!Singleton<GameController>.Instance.gameState.CheckIsInGame())
                return;

            currentDirection = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // Heading changes only for non-zero input that differs from the last, so releasing the
            // keys keeps the current course.
            if (currentDirection != Vector2.zero && currentDirection != lastDirection)
            {
                var baseAngle = Vector2.Angle(Vector2.up, currentDirection);

                if (currentDirection.x < 0)
                {
                    // Turns the unsigned angle from up into a clockwise one: input (-1, 0) gives
                    // 90, then 270, and a z rotation of -270 points the head left.
                    baseAngle = 360 - baseAngle;
                }
                transform.localEulerAngles = Vector3.forward * -baseAngle;

                lastDirection = currentDirection;
            }

            if (Time.timeScale == 1)
            {
                if ((Input.GetKeyDown(KeyCode.Space) || Input.GetButtonDown("Submit") || Input.GetKeyDown((KeyCode)10) || Input.GetButtonDown("Fire1")))
                {
                    // A boost starts only at normal time scale, with no boost running and score
                    // above 50, setting raceTime to 3 and running StartReduceFood(3f) alongside.
                    if (raceTime <= 0 && score > 50)
                    {
                        raceTime = 3f;
                        StartCoroutine(StartReduceFood(3f));
                    }
                }
            }

            if (!Singleton<GameController>.Instance.cAlivingBoundary.Contains(transform.position, radius))
            {
                // With protection available the hit only removes the protection ball, and does
                // nothing once it is gone; during revive protection nothing happens.
                if (GameData.CanUnbeatable)
                {
                    StartDestroyProtection();
                }
                else
                {
                    if (!reviveUnbeatable)
                    {
                        Debug.Log("game over");
                        // Body items are spawned from the current bodyList before the base
                        // destroy.
                        Singleton<GameController>.Instance.itemSpawner.SpawnBodyAround(this, bodyList.ToArray(), 1f);
                        Singleton<GameController>.Instance.gameState.EnterToNextState();
                        Singleton<GameController>.Instance.GameOver(true);
                        base.DestroySnaker();
                    }
                }
            }

            // Target zoom grows from 16 at 10 segments to 30 at 150, clamped outside that range
            // (80 segments gives 23), and the size moves at most 0.1 per frame.
            snakerCamera.orthographicSize = Mathf.MoveTowards(snakerCamera.orthographicSize, Mathf.Lerp(16, 30, Mathf.InverseLerp(10, 150, bodyList.Count)), 0.1f);

            base.Update();
        }

        public void Revive()
        {
            // Stores the current length before clearing it, so Init rebuilds a snake of the same
            // length and skips the score reset.
            initBodyLength = bodyList.Count;
            bodyList.Clear();
            Init();

            // The revived snake faces opposite to its last input direction, using the same angle
            // conversion as Update.
            currentDirection = -lastDirection;

            var baseAngle = Vector2.Angle(Vector2.up, currentDirection);

            if (currentDirection.x < 0)
            {
                baseAngle = 360 - baseAngle;
            }
            transform.localEulerAngles = Vector3.forward * -baseAngle;

            lastDirection = currentDirection;

            reviveUnbeatable = true;
            protectionBall = Instantiate(Singleton<GameController>.Instance.protectEffectPrefab, transform.position, Quaternion.identity).GetComponent<ProtectionBall>();
            protectionBall.Init(transform);
            // Protection lasts until StartHide calls back, which clears the flag and the ball
            // reference.
            StartCoroutine(protectionBall.StartHide(2f , ()=> { reviveUnbeatable = false; protectionBall = null; }));
        }

        public override void AddFood(int food)
        {
            score += food;
            Singleton<GameController>.Instance.uiManager.ShowSnakerLength(score);

            // Same rule as the enemy: whole segments paid for by score above headScore, minus the
            // current count.
            int addLength = Mathf.FloorToInt((score - GameData.headScore) / GameData.perBodyScore) - bodyList.Count;
            if (addLength > 0)
            {
                AddSnaker(addLength);
            }

            base.AddFood(food);
        }

        public override void ReduceFood(int food)
        {
            // Clamps so score never goes negative, and the UI shows the new score before the body
            // catches up.
            if (score - food < 0)
            {
                food = score;
            }

            score -= food;
            Singleton<GameController>.Instance.uiManager.ShowSnakerLength(score);

            int reduceLength = bodyList.Count - Mathf.FloorToInt((score - GameData.headScore) / GameData.perBodyScore);
            if (reduceLength > 0)
            {
                ReduceSnaker(reduceLength);
            }

            base.ReduceFood(food);
        }

        public override void EatRedPacket()
        {
            raceTime = -1f;
            Singleton<GameController>.Instance.uiManager.OpenRedPacket(false);
            base.EatRedPacket();
        }

        public void StartDestroyProtection()
        {
            if (protectionBall != null)
            {
                // The reference is cleared at once so later boundary or fire hits do not restart
                // the hide; FinishDestroyProtection then sets UnBeatableChance to 0 and refreshes
                // the prop display.
                StartCoroutine(protectionBall.StartHide(1, FinishDestroyProtection));
                Debug.Log("-----start-------LoseProtection----------");
                protectionBall = null;
            }
        }

        void FinishDestroyProtection()
        {
            GameData.UnBeatableChance = 0;
            Singleton<PropStateUI>.Instance.UpdatePropState();
            Debug.Log("-----finish-------LoseProtection----------");
        }

        public void CheckFire()
        {
            if (Singleton<GameController>.Instance.survivalController.HasSnakerFired(transform.position))
            {
                // A protected head hit falls through to the body check below; only a real death
                // returns.
                if (GameData.CanUnbeatable)
                {
                    StartDestroyProtection();
                }
                else
                {
                    if (!reviveUnbeatable)
                    {
                        Debug.Log("game over");
                        Singleton<GameController>.Instance.itemSpawner.SpawnBodyAround(this, bodyList.ToArray(), 1f);
                        Singleton<GameController>.Instance.gameState.EnterToNextState();
                        Singleton<GameController>.Instance.GameOver(true);
                        base.DestroySnaker();
                        return;
                    }
                }
            }

            for (int i = 0; i < bodyList.Count; i++)
            {
                // Cuts the body from the first burning segment on, as the enemy version does.
                if (Singleton<GameController>.Instance.survivalController.HasSnakerFired(bodyList[i].transform.position))
                {
                    //save body start from here
                    ReduceFood(GameData.perBodyScore * (bodyList.Count - i));
                    break;
                }
            }
        }
    }
}
