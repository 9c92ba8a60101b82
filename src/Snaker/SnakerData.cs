using System;
using UnityEngine;

namespace Snaker {
	/// <summary>
	/// Serializable so GameManager.snakerDataList can be filled in the Inspector. quality must be 1
	/// to 4 for drawing and sorting.
	/// </summary>
	[Serializable]
	public class SnakerData
	{
		//ID
		public string id;

		//名称
		public string name;

		//品质
		public int quality;

		//头部
		public Sprite headSprite;
 
		//面部
		public Sprite faceSprite;

		//颈部
		public Sprite neckSprite;

		//身体1
		public Sprite body1;

		//身体2
		public Sprite body2;
		
		//是否颜色搭配
		public bool addColor;

		//身体颜色1
		public Color bodyColor1;

		//身体颜色2
		public Color bodyColor2;

		//部件偏移量
		public Vector2 headOffset = new Vector2(0,28);
		public Vector2 neckOffset = new Vector2(0,-60);
		public Vector2 bodyOffset = new Vector2(0,-99);

	}
}

	/// <summary>
	/// Serializable so GameManager.headPicDataList can be filled in the Inspector. Global, as
	/// Snaker and CrossyRoad share it.
	/// </summary>
	[Serializable]
	public class HeadPictureData
	{
		//ID
		public string id;

		//名称
		public string name;

		//头部
		public Sprite headSprite;

		//圆圈颜色
		public Color outCircleColor;
		public Color insideCircleColor;
	}
