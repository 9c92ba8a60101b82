/*
 * Serializable player record holding the current role, star count, a maxStep value and a string of
 * '0'/'1' ownership flags per role index.
 */
using UnityEngine;

namespace DownHill {
	[System.Serializable]
	public class UserInfo{
		public int currentCharacter;
		/// <summary>
		/// Character i is '1' when role i is owned; the default marks role 0 as owned.
		/// </summary>
		public string getCharacter = "1";
		public int getStar;
		public int maxStep;

		public void SetBoughtCharacter (int index) {
			// Pads with '0' up to index, so setting index 3 on "1" yields "1001".
			while (getCharacter.Length <= index) {
				getCharacter += "0";
			}
			char[] chas = getCharacter.ToCharArray();
			chas[index] = '1';
			getCharacter = new string(chas);
		}

		public bool GetBoughtCharacter (int index) {
			int result = 0;
			char[] chas = getCharacter.ToCharArray();
			// Indices past the string count as not owned, as does any non-digit flag, which
			// TryParse leaves at 0.
			if (index > chas.Length -1) return false;
			int.TryParse(chas[index].ToString(),out result);
			return result==1;
		}
	}

	
}
