/*
 * Stores int arrays in PlayerPrefs as one int per key+index entry, with the key itself used as a
 * marker that the array exists.
 */
using UnityEngine;
using System.Security.Cryptography;

public class SavePerformer {
	public bool Load(string key, int[] buf, int size){
		bool bRet = true;
		// With no marker, the caller's buffer is written as the defaults and false is returned.
		// The marker gets the string key+i on each pass, so key rec with size 3 leaves rec set to
		// rec2, alongside ints rec0 to rec2. With size 0 no marker is written.
		if(!PlayerPrefs.HasKey(key)) {
			for(int i = 0; i < size; i++){
				PlayerPrefs.SetString(key, key+i);
				PlayerPrefs.SetInt(key+i, buf[i]);
			}
			bRet = false;
		} else {
			for(int i = 0; i < size; i++){
				// PlayerPrefs.GetInt returns 0 for a missing index key, for example when size has
				// grown since the last save.
				buf[i] = PlayerPrefs.GetInt(key+i);
			}
			bRet = true;
		}
		return bRet;
	}

	public void Save(string key, int[] buf, int size){
		for(int i = 0; i < size; i++){
			PlayerPrefs.SetInt(key+i, buf[i]);
		}
	}
}
