/*
 * A rotating ring on the puzzle board is one GameCircle. When a spin button fires SpinObjects, it
 * finds the animals lying on its circle, maps each one's slot index in GameCtrl.animalPos to its
 * next slot, and tweens it there. It then counts the move and starts GameCtrl's end-of-game check.
 * The slot layout depends on GameCtrl.circleType and on whether this is circle1 or circle2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DefendFarm
{
	public class GameCircle : GameObjectCacher 
	{
		GameCtrl mGameCtrl;
		public GameCtrl gameCtrl{
			get{
				if(mGameCtrl == null)
				{
					mGameCtrl = Singleton<GameCtrl>.Instance;
				}
				return mGameCtrl;
			}
		}

		public float circleRadius = 120;
		public const float cSpinTime = 0.3f;
		public SpinButton[] spinBtn;
		public const float cPressButtonInterval = 0.5f;
		float lastPressButtonTime;
		public Animal[] spinObjs;

		public void InitCircle(Transform parent, Vector3 pos, string circleBtn)
		{
			transform.SetParent(parent);
			rectTransform.localScale = Vector3.one;
			rectTransform.localPosition = pos;
			rectTransform.localRotation = Quaternion.identity;
			// "2" shows buttons 0 and 1, "CW" button 2 and "CCW" button 3; any other string shows
			// none.
			if(circleBtn == "2")
			{
				spinBtn[0].gameObject.SetActive(true);
				spinBtn[1].gameObject.SetActive(true);
			}
			else if(circleBtn == "CW")
			{
				spinBtn[2].gameObject.SetActive(true);
			}
			else if(circleBtn == "CCW")
			{
				spinBtn[3].gameObject.SetActive(true);
			}
		}

		public void RefreshSpinObjects()
		{
			spinObjs = gameCtrl.animalList.FindAll(obj=>{
				// Keeps animals whose squared distance from the centre is within 4 of 120 * 120 =
				// 14400, so they must sit almost exactly on the ring.
				return Mathf.Abs((obj.rectTransform.localPosition - this.rectTransform.localPosition).sqrMagnitude - circleRadius * circleRadius) < 4;
			}).ToArray();
		}

		public void SpinObjects(int dir)
		{
			if(gameCtrl.gameState.CurState != PublicDefinitions.GameStateClass.GameState.Playing)
				return;

			// The 0.5 s debounce exceeds the 0.3 s spin, so tweens finish before the ring is
			// rescanned on the next press.
			if(Time.time - lastPressButtonTime < cPressButtonInterval)
				return;

			Singleton<AudioManager>.Instance.PlaySpinAudio();
			lastPressButtonTime = Time.time;
			RefreshSpinObjects();
			for(int i = 0;i < spinObjs.Length;i++)
			{
				Vector3 pos = GetSpinToPos(dir, spinObjs[i]);
				if(dir > 0)
				{
					TweenPos.Tween(spinObjs[i].gameObject, cSpinTime, pos);
				}
				else
				{
					TweenPos.Tween(spinObjs[i].gameObject, cSpinTime, pos);
				}
			}
			gameCtrl.moveStep++;
			gameCtrl.currentStep.text = gameCtrl.moveStep.ToString();
			StartCoroutine(gameCtrl.CheckGameEnded());
		}

		Vector3 GetSpinToPos(int dir, Animal animal)
		{
			// Finds the slot within 1 unit of the animal's current position.
			int ind = gameCtrl.animalPos.FindIndex(obj=>{
				return (obj - animal.rectTransform.localPosition).sqrMagnitude < 1;
			});
			int ret = ind;
			switch(gameCtrl.circleType)
			{
			case 0:
				if(this == gameCtrl.circle1)
				{
					ret = ELTENIXUtilities.GetNextIndexInTurn(ind, dir, 6);
				}
				else if(this == gameCtrl.circle2)
				{
					// Type 0: circle2 uses slots 4 to 9, shares slots 4 and 5 with circle1 and
					// turns opposite to dir.
					ret = 4 + ELTENIXUtilities.GetNextIndexInTurn(ind - 4, -dir, 6);
				}
				break;
			case 1:
				if(this == gameCtrl.circle1)
				{
					ret = ELTENIXUtilities.GetNextIndexInTurn(ind, dir, 6);
				}
				else if(this == gameCtrl.circle2)
				{
					// Type 1: for dir = 1, circle2 runs 3, 6, 7, 8, 9, 10, then back to 3, sharing
					// slot 3 with circle1.
					if(ind == 3)
					{
						if(dir > 0)
							ret = 6;
						else
							ret = 10;
					}
					else if(ind == 10 && dir > 0)
						ret = 3;
					else if(ind == 6 && dir < 0)
						ret = 3;
					else
						ret = ind + dir;
				}
				break;
			case 2:
				if(this == gameCtrl.circle1)
				{
					ret = ELTENIXUtilities.GetNextIndexInTurn(ind, dir, 6);
				}
				if(this == gameCtrl.circle2)
				{
					// Type 2: circle2 uses slots 6 to 11 and shares none with circle1; for any
					// other circleType the animal stays in its slot.
					ret = 6 + ELTENIXUtilities.GetNextIndexInTurn(ind - 6, dir, 6);
				}
				break;
			}
			return gameCtrl.animalPos[ret];
		}
	}
}
