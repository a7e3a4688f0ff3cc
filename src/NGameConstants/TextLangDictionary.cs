/*
 * Maps each ELanguage value to a string, for serialization.
 */
using System;
using UnityEngine;

namespace NGameConstants {
	/// <summary>
	/// Declares no members of its own; behavior comes from SerializableDictionary.
	/// </summary>
	[System.Serializable]
	public class TextLangDictionary : SerializableDictionary<ELanguage, string> {
	}
}
