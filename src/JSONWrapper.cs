/*
 * Serializable holder whose single public field carries a list of LevelObject entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class JSONWrapper  {

	public List<LevelObject> mListObjects = new List<LevelObject> ();

	public JSONWrapper(List<LevelObject> mListObjects) {
		this.mListObjects = mListObjects;
	}
}
