using System;
using UnityEngine;

namespace CrossyRoad
{
	/// <summary>
	/// A role of the catalogue, filled in the Inspector. A quality of -1 marks a role that cannot
	/// be bought or drawn; modelIndex picks its 3-D preview.
	/// </summary>
	[Serializable]
	public class RoleData
	{
		//ID
		public string id;
		//名称
		public string name;
		//头像
		public Sprite headSprite;
		//品质
		public int quality;
		//模型
		public int modelIndex;
	}
}
