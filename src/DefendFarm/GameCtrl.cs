using System;
using System.Collections;
using System.Collections.Generic;
using PublicDefinitions;
using UnityEngine;
using UnityEngine.UI;

namespace DefendFarm
{
	/// <summary>
	/// The farm: a level lays out its circles and the animals on their slots. After each spin a
	/// predator next to its prey eats it and the level is lost; animals next to the food or water
	/// they need eat or drink; the level is won when nothing is needed any more and the animals of
	/// each kind stand together in one group.
	/// </summary>
	public class GameCtrl : Singleton<GameCtrl>
	{
		/// <summary>
		/// How a kind of animal or tile is drawn: the animator's "Animal" index and the offset of
		/// its picture.
		/// </summary>
		[Serializable]
		public class AnimalInfo
		{
			public string kind;
			public int index;
			public Vector3 offset;
		}

		/// <summary>
		/// A level: the circle layout (0, 1 or 2), where the circles stand and which buttons they
		/// show, the slot positions and what stands on each slot ("" for nothing).
		/// </summary>
		[Serializable]
		public class LevelData
		{
			public int circleType;
			public Vector3 circle1Pos;
			public Vector3 circle2Pos;
			public string circle1Btn;
			public string circle2Btn;
			public List<Vector3> slots;
			public List<string> animals;
		}

		public List<Animal> animalList = new List<Animal>();
		public GameStateClass gameState = new GameStateClass();
		public int moveStep;
		public Text currentStep;
		public List<Vector3> animalPos = new List<Vector3>();
		public int circleType;
		public GameCircle circle1;
		public GameCircle circle2;

		public List<AnimalInfo> animalInfos;
		public List<LevelData> levels;
		public int currentLevel;
		public GameObject circlePrefab;
		public GameObject animalPrefab;
		public Transform board;

		void Start()
		{
			LoadLevel(currentLevel);
		}

		private void LoadLevel(int level)
		{
			foreach (Transform old in board)
				Destroy(old.gameObject);
			animalList.Clear();
			currentLevel = level;
			LevelData data = levels[level];
			circleType = data.circleType;
			animalPos = new List<Vector3>(data.slots);
			circle1 = CreateCircle("Circle1", data.circle1Pos, data.circle1Btn);
			circle2 = CreateCircle("Circle2", data.circle2Pos, data.circle2Btn);
			for (int i = 0; i < data.animals.Count; i++)
			{
				if (string.IsNullOrEmpty(data.animals[i]))
					continue;
				Animal animal = Instantiate(animalPrefab).GetComponent<Animal>();
				animal.name = data.animals[i];
				animal.animalType = data.animals[i];
				animalList.Add(animal);
				string kind = data.animals[i].Replace("EatDrink", string.Empty).Replace("Eat", string.Empty).Replace("Drink", string.Empty);
				animal.StartCoroutine(animal.Init(board, animalInfos.Find(obj => obj.kind == kind), animalPos[i]));
			}
			moveStep = 0;
			currentStep.text = moveStep.ToString();
			gameState.CurState = GameStateClass.GameState.Playing;
			SendMessage("ShowUIGroup", "Game");
			Singleton<AudioManager>.Instance.PlayGameMusic();
		}

		private GameCircle CreateCircle(string circleName, Vector3 pos, string circleBtn)
		{
			GameCircle circle = Instantiate(circlePrefab).GetComponent<GameCircle>();
			circle.name = circleName;
			circle.InitCircle(board, pos, circleBtn);
			return circle;
		}

		/// <summary>
		/// Runs after each spin, once the animals have reached their new slots. The board is out of
		/// play until the check and the animals' lunges are over, so no other spin moves them
		/// meanwhile.
		/// </summary>
		public IEnumerator CheckGameEnded()
		{
			gameState.CurState = GameStateClass.GameState.Result;
			yield return new WaitForSeconds(GameCircle.cSpinTime + 0.05f);
			bool eaten = false;
			foreach (Animal animal in animalList.ToArray())
			{
				if (animal.CheckEatAnimal())
					eaten = true;
			}
			if (eaten)
			{
				EndLevel(false);
				yield break;
			}
			foreach (Animal animal in animalList.ToArray())
				animal.CheckAnimalHaveDinner();
			if (!animalList.Exists(obj => obj.animalType.Contains("Eat") || obj.animalType.Contains("Drink")) && EachKindTogether())
			{
				EndLevel(true);
				yield break;
			}
			yield return new WaitForSeconds(0.22f);
			gameState.CurState = GameStateClass.GameState.Playing;
		}

		/// <summary>
		/// Counts the groups the flood fill finds for each kind; one group a kind means together.
		/// </summary>
		private bool EachKindTogether()
		{
			foreach (Animal animal in animalList)
				animal.animalChecked = "Unchecked";
			Dictionary<string, int> groups = new Dictionary<string, int>();
			foreach (Animal animal in animalList)
			{
				if (!animal.AnimalNeedCheck())
					continue;
				groups[animal.animalType] = groups.ContainsKey(animal.animalType) ? groups[animal.animalType] + 1 : 1;
				animal.SetUncheckedAnimalCheckedAndFindNext();
			}
			foreach (int count in groups.Values)
			{
				if (count > 1)
					return false;
			}
			return true;
		}

		private void EndLevel(bool win)
		{
			gameState.CurState = GameStateClass.GameState.Result;
			if (win)
				Singleton<AudioManager>.Instance.PlayGameWin();
			else
				Singleton<AudioManager>.Instance.PlayGameLose();
			SendMessage("ShowUIGroup", win ? "Win" : "Lose");
		}

		/// <summary>
		/// The result buttons: the next level after a win, the same level again after a loss.
		/// </summary>
		public void NextLevel()
		{
			LoadLevel((currentLevel + 1) % levels.Count);
		}

		public void RestartLevel()
		{
			LoadLevel(currentLevel);
		}
	}
}
