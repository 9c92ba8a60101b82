/*
 * Each farm animal on a UI board is placed by the Init coroutine, then judged against other
 * animals in GameCtrl's shared animalList. Predators remove nearby prey, and hungry or thirsty
 * animals consume nearby food or water. All state is string-based: animalType changes as needs are
 * met ("CowEatDrink" becomes "CowDrink" or "CowEat"), which drives the eat/drink icon.
 * animalChecked is flipped by a flood fill that groups same-type neighbours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace DefendFarm
{
	public class Animal : GameObjectCacher 
	{
		public string animalType = string.Empty;
		public string animalChecked = "Unchecked";
		public SpriteRenderer eatDrinkImg;
		public Animator animalAnimator;
		public RectTransform animalTransform;
		public SpriteRenderer animalSprite;
		[System.Serializable]
		public struct EatDrinkInfo
		{
			public string name;
			public Sprite sprite;
		}
		public List<EatDrinkInfo> eatDrinkInfo;

		public Material matNormal;
		public Material matGray;
		public Material matHighlight;

		GameCtrl mGameCtrl;
		public GameCtrl gameCtrl{
			get{
				// Looks up the singleton once and reuses it on later reads.
				if(mGameCtrl == null)
				{
					mGameCtrl = Singleton<GameCtrl>.Instance;
				}
				return mGameCtrl;
			}
		}

		public IEnumerator Init(Transform parent, GameCtrl.AnimalInfo animalInfo, Vector3 pos)
		{
			// Placement is delayed until the end of the frame, so the caller sees the animal
			// unpositioned until then.
			yield return new WaitForEndOfFrame();

			transform.SetParent(parent);
			rectTransform.localPosition = pos;
			rectTransform.localRotation = Quaternion.identity;
			rectTransform.localScale = Vector3.one;

			animalAnimator.SetInteger("Animal", animalInfo.index);
			animalAnimator.SetInteger("State", 1);
			animalAnimator.SetTrigger("Switch");

			animalTransform.localPosition = animalInfo.offset;

			RefreshEatDrinkImage();
		}

		public Animal[] FindAnimalNearby(string type)
		{
			return gameCtrl.animalList.FindAll(obj=>{
				// Compares squared distances, so 200 * 200 means within 200 units; the animal
				// itself is excluded.
				return ((obj != this) && (obj.rectTransform.localPosition - this.rectTransform.localPosition).sqrMagnitude < 200 * 200 && obj.animalType == type);
			}).ToArray();
		}

		public void AnimalSwitchState(int state)
		{
			animalAnimator.SetInteger("State", state);
			animalAnimator.SetTrigger("Switch");
		}

		public bool CheckEatAnimal()
		{
			Animal[] eatAnimal;
			switch(animalType)
			{
			case "Fox" :
				eatAnimal = FindAnimalNearby("Rabbit");
				break;
			case "Eagle" :
				eatAnimal = FindAnimalNearby("Chick");
				break;
			case "Dino" :
				eatAnimal = FindAnimalNearby("Cow");
				break;
			default :
				return false;
			}
			
			// Only the first prey found is greyed out and switched to state 3, though several may
			// be in range.
			if(eatAnimal.Length > 0)
			{
				StartCoroutine(PlayEatAnimation(eatAnimal));
				eatAnimal[0].animalSprite.material = matGray;
				eatAnimal[0].AnimalSwitchState(3);
			}
			
			return eatAnimal.Length > 0;
		}

		public void CheckAnimalHaveDinner()
		{
			Animal[] foodAnimal = new Animal[0];
			string foodType = string.Empty;
			switch(animalType)
			{
				case "ChickEat" :
				case "CowEat" :
				case "RabbitEat" :
					// The need suffix maps to a provider type, e.g. "RabbitEat" looks for a nearby
					// "RabbitFood" and "RabbitDrink" for "RabbitWater".
					foodAnimal = FindAnimalNearby(animalType.Replace("Eat", "Food"));
					foodType = "Eat";
					break;
				case "ChickDrink" :
				case "CowDrink" :
				case "RabbitDrink" :
					foodAnimal = FindAnimalNearby(animalType.Replace("Drink", "Water"));
					foodType = "Drink";
					break;
				case "ChickEatDrink" :
				case "CowEatDrink" :
				case "RabbitEatDrink" :
					// Food is tried before water; if neither is near, foodAnimal stays empty and
					// nothing below runs.
					foodAnimal = FindAnimalNearby(animalType.Replace("EatDrink", "Food"));
					if(foodAnimal.Length == 0)
					{
						foodAnimal = FindAnimalNearby(animalType.Replace("EatDrink", "Water"));
						foodType = "Drink";
					}
					else
					{
						foodType = "Eat";
					}
					break;
			}

			if(foodAnimal.Length > 0)
			{
				StartCoroutine(PlayEatAnimation(foodAnimal));
				// Removes only the satisfied need, e.g. "ChickEatDrink" with food nearby becomes
				// "ChickDrink".
				animalType = animalType.Replace(foodType, string.Empty);
				RefreshEatDrinkImage();
				foodAnimal[0].AnimalSwitchState(2);
			}
		}

		IEnumerator PlayEatAnimation(Animal[] eatAnimals)
		{
			Vector3 pos = rectTransform.localPosition;
			// Lunges halfway toward the first target and back over about 0.2 s, then snaps to the
			// saved position so tweening leaves no drift.
			TweenPos.Tween(gameObject, 0.1f, (rectTransform.localPosition + eatAnimals[0].rectTransform.localPosition) / 2.0f);
			yield return new WaitForSeconds(0.1f);
			TweenPos.Tween(gameObject, 0.1f, pos);
			yield return new WaitForSeconds(0.12f);
			rectTransform.localPosition = pos;
		}

		public bool AnimalNeedCheck()
		{
			if(animalChecked == "Checked")
				return false;
			else
			{
				// Predators and food or water providers never need checking; every other unchecked
				// type does.
				switch(animalType)
				{
					case "Fox" :
					case "Eagle" :
					case "Dino" :
					case "ChickWater" :
					case "ChickFood" :
					case "CowWater" :
					case "CowFood" :
					case "RabbitWater" :
					case "RabbitFood" :
						return false;
				}
				return true;
			}
		}

		public void RefreshEatDrinkImage()
		{
			// Tests run in priority order and the first match wins; a match on entry 3 still shows
			// entry 2's sprite, and the list needs at least four entries.
			if(animalType.Contains(eatDrinkInfo[2].name) || animalType.Contains(eatDrinkInfo[3].name))
			{
				eatDrinkImg.gameObject.SetActive(true);
				eatDrinkImg.sprite = eatDrinkInfo[2].sprite;
			}
			else if(animalType.Contains(eatDrinkInfo[1].name))
			{
				eatDrinkImg.gameObject.SetActive(true);
				eatDrinkImg.sprite = eatDrinkInfo[1].sprite;
			}
			else if(animalType.Contains(eatDrinkInfo[0].name))
			{
				eatDrinkImg.gameObject.SetActive(true);
				eatDrinkImg.sprite = eatDrinkInfo[0].sprite;
			}
			else
			{
				eatDrinkImg.gameObject.SetActive(false);
			}
		}

		public void SetUncheckedAnimalCheckedAndFindNext()
		{
			if(animalChecked != "Unchecked")
				return;
			// Marking before recursing keeps the fill from revisiting an animal, so it visits each
			// same-type animal reachable through 200-unit hops exactly once.
			animalChecked = "Checked";
			Animal[] animals = FindAnimalNearby(animalType);
			foreach(Animal animal in animals)
			{
				if(animal.animalChecked == "Unchecked")
					animal.SetUncheckedAnimalCheckedAndFindNext();
			}
		}
	}
}
