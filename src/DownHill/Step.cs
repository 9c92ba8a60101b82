/*
 * Represents one tile of the downhill grid and its per-type behaviour. Init writes the floor and
 * column into the GameObject name; floorIndex, stepIndex and every neighbour lookup parse them
 * back from it. StepTypeInit then shows the model for the type and starts decorations, spike
 * timers or a moving object for road tiles. StepManager pops tiles from a pool and calls Init.
 * When it recycles a floor, it sets isCollapsing so Update sinks the tile, and later calls
 * RevertToStartState so the tile can be reused. ShakeTNT runs the explosion sequence with a
 * callback supplied by the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace DownHill
{
    public class Step : GameObjectCacher
    {
        #region Static

        /// <summary>
        /// Values are grouped by tens, and CheckIsInSameType compares value / 10. So WaterLeft (8)
        /// shares a group with Sand (0), while RoadLeft (62) and AnimalTrackLeft (70) are in
        /// different groups. The numeric value also indexes stepModels.
        /// </summary>
        public enum StepType
        {
            //Floor
            Sand = 0,
            Grass = 1,

            //Special
            WaterLeft = 8,
            WaterRight = 9,
            Star = 10,
            Antidote = 11,
            Shield = 12,
            Treasure = 13,

            //Obstacle
            Tree = 20,
            Obstacle = 21,

            //Trap
            Fragile = 30,
            Broken = 31,
            Stick = 32,
            Inverse = 33,

            HorizontalSpikeBoth = 40,
            HorizontalSpikeLeft = 41,
            HorizontalSpikeRight = 42,
            VerticalSpike = 43,

            TNT = 46,
            Fire = 47,
            Poison = 48,

            //Moving
            Bus = 50,
            Bear = 51,

            //Road
            RoadLeftStart = 60,
            RoadRightStart = 61,
            RoadLeft = 62,
            RoadRight = 63,
            RoadLeftEnd = 64,
            RoadRightEnd = 65,
            RoadMiddleUp = 66,
            RoadMiddleDown = 67,
            RoadMiddleLeft = 68,
            RoadMiddleRight = 69,
            AnimalTrackLeft = 70,
            AnimalTrackRight = 71,
        }

        /// <summary>
        /// Units per second that a collapsing tile moves down in Update.
        /// </summary>
        public const float cStepCollapsingSpeed = 8;

        /// <summary>
        /// Euler angles in degrees. StepTypeInit turns some types to these, and RevertToStartState
        /// sets the rotation back to zero.
        /// </summary>
        public static Vector3 cFaceUpDir = new Vector3(0, 180, 0);
        public static Vector3 cFaceRightDir = new Vector3(0, 270, 0);

        #endregion

        #region Game Object Reference Variable

        public StepType stepType;
        /// <summary>
        /// Indexed by the numeric StepType, so it needs an entry at every value in use, up to 71
        /// for AnimalTrackRight.
        /// </summary>
        public GameObject[] stepModels;
        /// <summary>
        /// StepTypeInit uses slots 0 and 1 for random trees, 2 for Obstacle, 3 for Star, 4 for
        /// Antidote and 5 for Shield.
        /// </summary>
        public GameObject[] trees;
        /// <summary>
        /// Indexed like the spike position arrays: 0 is vertical, 1 is the single horizontal spike,
        /// and 2 and 3 are the two sides of the both-sided spike.
        /// </summary>
        public Transform[] spikes;
        public GameObject deadTNT;
        public GameObject openedBox;

        public Vector3 spawnPos;

        /// <summary>
        /// Set when this road tile has a moving object or joins a road that already has one.
        /// FindRoadsNearby reads it on neighbouring tiles.
        /// </summary>
        public bool getMovingObjOnRoad;

        #endregion

        #region Read-Only Variable
        
        /// <summary>
        /// Parsed from the "floor,step" name on every access, so renaming the GameObject changes
        /// the result, and a non-numeric name throws.
        /// </summary>
        public int floorIndex
        {
            get { return int.Parse(gameObject.name.Split(',')[0]); }
        }

        public int stepIndex
        {
            get { return int.Parse(gameObject.name.Split(',')[1]); }
        }
        #endregion

        #region Variable

        /// <summary>
        /// Starts at 2 so that the first toggle in CastHorizontalSpikeBothAnimation uses index 3.
        /// </summary>
        private int spikeBothIndex = 2;
        /// <summary>
        /// For each spike index: the retracted, halfway and extended local positions that
        /// SpikeAnimation moves between.
        /// </summary>
        private Vector3[] spikeStartPos = new Vector3[] { new Vector3(0, -0.3f, 0), new Vector3(0.0f, 0.5f, -0.8f), new Vector3(0.0f, 0.5f, -0.6f), new Vector3(0.6f, 0.5f, 0) };
        private Vector3[] spikeHalfPos = new Vector3[] { new Vector3(0, -0.5f, 0), new Vector3(0.0f, 0.5f, -1f), new Vector3(0.0f, 0.5f, -0.7f), new Vector3(0.7f, 0.5f, 0) };
        private Vector3[] spikeTargetPos = new Vector3[] { new Vector3(0, 0.45f, 0), new Vector3(0.0f, 0.5f, 0.0f), new Vector3(0.0f, 0.5f, 0.0f), new Vector3(0.0f, 0.5f, 0.0f) };

        #endregion

        #region Temp Variable

        private GameObject effectObj;

        /// <summary>
        /// RecycleStartFloor sets this flag and RevertToStartState clears it.
        /// </summary>
        public bool isCollapsing;

        #endregion

        #region Public Methods

        public void Init(int _floorIndex, int _stepIndex, int sType)
        {
            // The name must be set first, because floorIndex on the next line is parsed from it.
            gameObject.name = _floorIndex + "," + _stepIndex;
            // Integer division truncates. Floor 3, column 1 gives x = -1 + 1 = 0, y = -3 and z =
            // -1 - 1 - 1 = -3; floor 2, column 0 gives (-1, -2, -1).
            transform.position = new Vector3(-floorIndex / 2 + _stepIndex, -_floorIndex, -_floorIndex / 2 - _stepIndex - (_floorIndex % 2));

            stepType = (StepType)sType;
            spawnPos = transform.position;

            StepTypeInit();
        }

        public void StepTypeInit()
        {
			// RevertToStartState hides the model at the same index, so stepType must not change
			// between the two calls.
			stepModels[(int)stepType].SetActive(true);

            switch (stepType)
            {
                default:
                    break;
                case StepType.Fire:
                    effectObj = Singleton<EffectManager>.Instance.PlayEffect("fire", transform.position + Vector3.up * 1, true);
                    break;
                case StepType.Tree:
                    // Random.Range(0, 2) yields 0 or 1.
                    trees[Random.Range(0, 2)].SetActive(true);
                    break;
                case StepType.Obstacle:
                    trees[2].SetActive(true);
                    break;
                case StepType.Star:
                    trees[3].SetActive(true);
                    break;
                case StepType.Antidote:
                    trees[4].SetActive(true);
                    break;
                case StepType.Shield:
                    trees[5].SetActive(true);
                    break;
				case StepType.RoadRightStart:
                case StepType.RoadRight:
                case StepType.RoadMiddleRight:
                case StepType.WaterRight:
					transform.eulerAngles = cFaceRightDir;
					break;
                case StepType.RoadLeftEnd:
                case StepType.RoadMiddleUp:
                    transform.eulerAngles = cFaceUpDir;
                    break;
                case StepType.RoadRightEnd:
				case StepType.RoadMiddleLeft:
					transform.eulerAngles = 90 * Vector3.up;
					break;
                case StepType.HorizontalSpikeBoth:
                    // A random first delay of 0–2 s staggers spike tiles. The both-sided spike
                    // then repeats every 1.5 s and the other spikes every 2.5 s.
                    InvokeRepeating("CastHorizontalSpikeBothAnimation", Random.Range(0f, 2), 1.5f);
                    break;
                case StepType.VerticalSpike:
                    InvokeRepeating("CastVerticalAnimation", Random.Range(0f, 2), 2.5f);
                    break;
                case StepType.HorizontalSpikeRight:
					transform.eulerAngles = cFaceRightDir;
					InvokeRepeating("CastHorizontalSpikeAnimation", Random.Range(0f, 2), 2.5f);
					break;
				case StepType.HorizontalSpikeLeft:
					InvokeRepeating("CastHorizontalSpikeAnimation", Random.Range(0f, 2), 2.5f);
					break;
            }

            // Covers every road and animal-track value, 60 to 71.
            if (stepType >= StepType.RoadLeftStart)
            {
                // THIS object is on the road
                // OR
                // We cannot find nearby any roads
                // So we'll create a moving object on the road.
                // Find if there is any nearby road
                if(FindRoadsNearby())
                {
                    // A neighbour in the same group already carries a moving object, so this tile
                    // only joins that road.
                    getMovingObjOnRoad = true;
                }
                else
                {
					// Otherwise this tile starts a new mover one unit above itself. Roads (60–69)
					// show display object 1 or 2, and animal tracks show object 0.
					GameObject gObj = MonoBehaviour.Instantiate(Singleton<GameCtrl>.Instance.stepManager.busPrefab);
                    gObj.transform.position = transform.position + Vector3.up;
                    MovingAI ai = gObj.GetComponent<MovingAI>();
                    if (stepType < StepType.AnimalTrackLeft)
                    {
                        ai.displayObjs[Random.Range(1, 3)].SetActive(true);
					}
					else
					{
						ai.displayObjs[0].SetActive(true);
					}

                    ai.standingStep = this;
					ai.StartCoroutine(ai.StartAIJumping());
					getMovingObjOnRoad = true;
                }
            }
        }

        public void RevertToStartState()
        {
            // Stops the InvokeRepeating spike timers so that a reused tile does not keep
            // animating.
            CancelInvoke();
            isCollapsing = false;

            getMovingObjOnRoad = false;
            transform.eulerAngles = Vector3.zero;
            foreach (var item in trees)
            {
                if (item.activeSelf)
                {
                    item.SetActive(false);
                }
            }
            stepModels[(int)stepType].SetActive(false);
            // The fire effect goes back to EffectManager's pool, which may hand it to another
            // tile, so the reference is dropped with it.
            if (effectObj)
            {
                effectObj.SetActive(false);
            }
            effectObj = null;
            if (deadTNT.activeSelf)
            {
                deadTNT.SetActive(false);
            }
            openedBox.SetActive(false);
        }

		#endregion

		#region Mono Behaviour

		private void Update()
        {
            if (isCollapsing)
            {
                // The tile falls at 8 units per second. RecycleStartFloor reverts it 0.5 s after
                // the last tile on its floor starts falling.
                transform.Translate(cStepCollapsingSpeed * Vector3.down * Time.deltaTime);
            }
        }
        #endregion

        #region Public Methods

        public bool CheckIfStepIsAObstacle()
        {
            // Only Tree and Obstacle count; Fire, spikes and the other traps return false.
            return stepType == StepType.Tree || stepType == StepType.Obstacle;
        }

        #endregion

        #region Private Methods

        #region Iterator

        private void CastVerticalAnimation()
        {
            StartCoroutine(SpikeAnimation(0));
        }
        private void CastHorizontalSpikeAnimation()
        {
            StartCoroutine(SpikeAnimation(1));
        }
        private void CastHorizontalSpikeBothAnimation()
        {
			// Left and right animation...
			spikeBothIndex = (spikeBothIndex == 2) ? 3 : 2;
			// Successive calls alternate between the two sides: 3, 2, 3 and so on.
			StartCoroutine(SpikeAnimation(spikeBothIndex));
        }

        /// <summary>
        /// The spike goes from start to half at 5 per second (about 0.2 s), then from half to
        /// target at 8 per second (about 0.125 s), and holds for 0.5 s. It then retracts along the
        /// start–target line as t falls from about 1 to 0 at 3 per second. Vector3.Lerp clamps t,
        /// so going past 1 or below 0 stays at the endpoints.
        /// </summary>
        public IEnumerator SpikeAnimation(int index)
        {
            float t = 0;

            Vector3 startPos = spikeStartPos[index];
            Vector3 halfPos = spikeHalfPos[index];
            Vector3 tgtPos = spikeTargetPos[index];

            while (t < 1)
            {
                t += 5f * Time.deltaTime;
                spikes[index].localPosition = Vector3.Lerp(startPos, halfPos, t);
                yield return 0;
            }

            t = 0;

            while (t < 1)
            {
                t += 8f * Time.deltaTime;
                spikes[index].localPosition = Vector3.Lerp(halfPos, tgtPos, t);
                yield return 0;
            }

            yield return new WaitForSeconds(0.5f);

            while (t > 0)
            {
                t -= 3 * Time.deltaTime;
                spikes[index].localPosition = Vector3.Lerp(startPos, tgtPos, t);
                yield return 0;
            }
        }

        #endregion

        #region Moving objects

        /// <summary>
        /// Runs ChangeStandingStep in the four diagonal directions. It returns true as soon as a
        /// neighbour in the same group has getMovingObjOnRoad set. In each direction, y is the
        /// floor change and x or z is the column shift.
        /// </summary>
        public bool FindRoadsNearby()
        {
            Vector3 leftDir = new Vector3(-1, -1, 0);
            Vector3 rightDir = new Vector3(0, -1, -1);

			Vector3 leftUpDir = new Vector3(1, 1, 0);
			Vector3 rightUpDir = new Vector3(0, 1, 1);

            Step auxStep;

            // Left...
            auxStep = ChangeStandingStep(this, leftDir);    // Second parameter is direction we want to search 
            if (auxStep != this)                            // Don't found any road. Return itself
            {
                if (auxStep.getMovingObjOnRoad)
                {
                    // The new step is on the road!
                    return true;
                }
            }

            // Right...
            auxStep = ChangeStandingStep(this, rightDir);    // Second parameter is direction we want to search 
            if (auxStep != this)                            // Don't found any road. Return itself
            {
                if (auxStep.getMovingObjOnRoad)
                {
                    // The new step is on the road!
                    return true;
                }
            }

            // LeftUp
            auxStep = ChangeStandingStep(this, leftUpDir);    // Second parameter is direction we want to search 
            if (auxStep != this)                            // Don't found any road. Return itself
            {
                if (auxStep.getMovingObjOnRoad)
                {
                    // The new step is on the road!
                    return true;
                }
            }

            // RightUp...
            auxStep = ChangeStandingStep(this, rightUpDir);    // Second parameter is direction we want to search 
            if (auxStep != this)                            // Don't found any road. Return itself
            {
                if (auxStep.getMovingObjOnRoad)
                {
                    // The new step is on the road!
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A dir.y of -1 moves to floor + 1. The column shifts by -1 for an x move from an even
        /// floor and by +1 for a z move from an odd floor. For example, floor 2, column 3 with (-1,
        /// -1, 0) reaches 3,2, and floor 3, column 2 with (0, -1, -1) reaches 4,3. If no tile has
        /// that name, or its group differs, current itself is returned, which is why callers
        /// compare the result with this.
        /// </summary>
        public Step ChangeStandingStep(Step current, Vector3 dir)
        {
            int newFloorIndex = current.floorIndex - (int)dir.y;
            int newStepIndex = current.stepIndex;

            // Prevent the standing step is not correct
            if (dir.x != 0 && current.floorIndex % 2 == 0)
            {
                --newStepIndex;
            }
            else if (dir.z != 0 && current.floorIndex % 2 == 1)
            {
                ++newStepIndex;
            }

            Step step;
            // A linear search by name string over the pool's in-use tiles.
            step = Singleton<GameCtrl>.Instance.stepManager.stepPool.UsingList.Find(obj => obj.name == newFloorIndex + "," + newStepIndex);
            if (step && step.CheckIsInSameType(current))
            {
                return step;
            }

            return current;
        }

        public bool CheckIsInSameType(Step other)
        {
            // Integer division by 10 compares the groups: 62 / 10 = 6, which matches 65 but not
            // 70.
            return ((int)other.stepType / 10) == ((int)stepType / 10);
        }
        /// <summary>
        /// Find if current is at the road, and try to find all the road that near current 
        /// </summary>
        private void FindRoadsIn4DirAndMarkMovingObj()
        {
			List<Step> usingStepList = Singleton<GameCtrl>.Instance.stepManager.stepPool.UsingList;
			List<Step> roadSteps = new List<Step>();

			if (floorIndex % 2 == 0)
			{
				var assumingRoadIndex = floorIndex + 1;
				var assumingMoveIndex = stepIndex - 1;
				var step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}

				assumingRoadIndex = floorIndex + 1;
				assumingMoveIndex = stepIndex;
				step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}

				assumingRoadIndex = floorIndex - 1;
				assumingMoveIndex = stepIndex - 1;
				step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}

				assumingRoadIndex = floorIndex - 1;
				assumingMoveIndex = stepIndex;
				step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}
			}
			else if (floorIndex % 2 == 1)
			{
				var assumingRoadIndex = floorIndex + 1;
				var assumingMoveIndex = stepIndex;
				var step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}

				assumingRoadIndex = floorIndex + 1;
				assumingMoveIndex = stepIndex + 1;
				step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}

				assumingRoadIndex = floorIndex - 1;
				assumingMoveIndex = stepIndex;
				step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}

				assumingRoadIndex = floorIndex - 1;
				assumingMoveIndex = stepIndex + 1;
				step = usingStepList.Find(obj => (obj.name == assumingRoadIndex + "," + assumingMoveIndex) && !(obj.getMovingObjOnRoad));
				if (step != null)
				{
					roadSteps.Add(step);
				}
			}

			foreach (var item in roadSteps)
			{
				item.getMovingObjOnRoad = true;
				item.FindRoadsIn4DirAndMarkMovingObj();
			}
        }
        #endregion

        /// <summary>
        /// The same wobble as the reward box, except the second phase advances at 30 per second
        /// (about 0.33 s). Afterwards the callback gets the starting position and the tnt effect
        /// plays there. The type's model is then swapped for deadTNT, which RevertToStartState
        /// hides again.
        /// </summary>
        public IEnumerator ShakeTNT(System.Action<Vector3> onExplode)
        {
            Vector3 initPos = transform.position;
            float t = 0;
            while (t < 6)
            {
                transform.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 10f - 5f, 0, Mathf.PingPong(t, 1) * 10f - 5f);
                transform.position = new Vector3(transform.position.x, initPos.y + Mathf.PingPong(t, 1) * 0.3f - 0.15f, transform.position.z);
                t += Time.deltaTime * 10;
                yield return 0;
            }

            t = 0;

            while (t < 10)
            {
                transform.localEulerAngles = new Vector3(Mathf.PingPong(t, 1) * 20f - 10f, 0, Mathf.PingPong(t, 1) * 20f - 10f);
                transform.position = new Vector3(transform.position.x, initPos.y + Mathf.PingPong(t, 1) * 0.3f - 0.15f, transform.position.z);
                t += Time.deltaTime * 30;
                yield return 0;
            }

            transform.localEulerAngles = Vector3.zero;
            transform.position = initPos;

            if (onExplode != null)
                onExplode(initPos);

            Singleton<EffectManager>.Instance.PlayEffect("tnt", initPos, true);

            stepModels[(int)stepType].SetActive(false);
            deadTNT.SetActive(true);
        }

        #endregion
    }
}
