using System.Collections.Generic;
using UnityEngine;

public class CharacterData : ScriptableObject
{
    /// <summary>
    /// CharacterControl.Setup finds an entry by characterID.
    /// </summary>
    public List<CharacterProperty> CharacterList = new List<CharacterProperty>();
}
