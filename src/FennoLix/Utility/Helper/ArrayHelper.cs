/*
 * Array helpers that return their result rather than editing the input's slots: a random
 * reordering, a resize that keeps leading elements, and adding or removing an item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FennoLix.Utility.Helper{
public static class ArrayHelper{

	/// <summary>
	/// Shuffles by rejection: for each output slot it draws indices 0 to Length-1 until an unused
	/// one appears, so later slots need more draws; for 3 items the last slot accepts one index in
	/// three.
	/// </summary>
	static public T[] GetUnSortArray<T>( T[] myArray){
		T[] unsortArray = new T[myArray.Length];

		int itemRand = -1;
		bool[] itemsState = new bool[myArray.Length];
		for (int i = 0; i < myArray.Length; i++) {
			itemRand = -1;
			while (itemRand == -1) {
				itemRand = UnityEngine.Random.Range (0, myArray.Length);
				if (itemsState [itemRand]) {
					itemRand = -1;
				}
			}
			itemsState [itemRand] = true;
			unsortArray [i] = myArray [itemRand];
		}
		return unsortArray;

	}
	/// <summary>
	/// Copies min(old, new) elements: [a,b,c] resized to 2 gives [a,b], and to 5 gives [a,b,c] plus
	/// two default values.
	/// </summary>
	static public T[] GetChangeSizeArray<T>(this T[] myArray,int newLength)  {
		if(myArray==null){
			return new T[newLength];
		}
		if (myArray.Length == 0) {
			myArray = new T[newLength];
			return myArray;
		}
		List<T> allList = new List<T> ();
		for (int i = 0; i < myArray.Length; i++) {
			allList.Add (myArray[i]);
		}
		myArray = new T[newLength];
		if (myArray.Length < allList.Count ) {
			for (int i = 0; i < myArray.Length; i++) {
				myArray [i] = allList [i];
			}
		} else {
			for (int i = 0; i < allList.Count; i++) {
				myArray [i] = allList [i];
			}
		}

		return myArray;
	}

	/// <summary>
	/// Null and empty inputs both yield a one-element array.
	/// </summary>
	public static T[] AddItem<T>(this T[] myArray, T newItem)
	{
	    if (myArray == null || myArray.Length == 0) {
	        myArray = new T[1];
	        myArray [0] = newItem;
	        return myArray;
	    }
	    List<T> allList = new List<T> ();
	    for (int i = 0; i < myArray.Length; i++) {
	        allList.Add (myArray[i]);
	    }
	    allList.Add (newItem);
	    return allList.ToArray ();
	}

	/// <summary>
	/// With T limited to classes, != compares references, so each slot holding this exact object is
	/// dropped while equal but distinct objects stay.
	/// </summary>
	public static T[] RemoveItem<T>(this T[] myArray, T item) where T: class
	{
		if (myArray == null || myArray.Length == 0) {
			return myArray;
		}
		List<T> allList = new List<T> ();
		for (int i = 0; i < myArray.Length; i++) {
			if (myArray [i] != item) {
				allList.Add (myArray [i]);
			}
		}
		return allList.ToArray ();
	}
}

}
