/*
 * Serializable data entry pairing a character ID with its name and sprite data.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterProperty
{
	public int 		characterID;
	public string 	characterName;
	public string 	characterAtlasSpriteName;
	public Sprite 	characterSprite;
}
