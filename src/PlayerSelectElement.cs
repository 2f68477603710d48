/*
 * One lobby slot. Set redraws it from a PlayerStatus with the same player and character mappings
 * as the result row, then sets the client panel sprite and the ready marker. The slot keeps no
 * state of its own, so a later Set with a newer status overwrites every field.
 */
using UnityEngine;

public class PlayerSelectElement : TalteBex.JalnovexBehaviour
{
    [SerializeField] private UILabel labelPlayerName;
    [SerializeField] private UILabel labelCharacterName;
    [SerializeField] private UISprite spriteCharacter;
    [SerializeField] private UISprite spriteBackground;
    [SerializeField] private UISprite spriteClient;
    [SerializeField] private GameObject objectReady;

    public void Set(PlayerStatus status)
    {
        // Player numbers 0 to 3 select a colour and the names Player1 to Player4; others, such as
        // -1, give white and "???".
        switch (status.player)
        {
            case 0:
                spriteBackground.color = DataList.PlayerColor1;
                labelPlayerName.text = "Player1";
                break;
            case 1:
                spriteBackground.color = DataList.PlayerColor2;
                labelPlayerName.text = "Player2";
                break;
            case 2:
                spriteBackground.color = DataList.PlayerColor3;
                labelPlayerName.text = "Player3";
                break;
            case 3:
                spriteBackground.color = DataList.PlayerColor4;
                labelPlayerName.text = "Player4";
                break;
            default:
                spriteBackground.color = Color.white;
                labelPlayerName.text = "???";
                break;
        }

        // The DataList entry doubles as label text and sprite name; IDs outside 0 to 3 blank both.
        switch (status.characterID)
        {
            case 0:
                labelCharacterName.text = DataList.CharacterWarrior;
                spriteCharacter.spriteName = DataList.CharacterWarrior;
                break;
            case 1:
                labelCharacterName.text = DataList.CharacterArcher;
                spriteCharacter.spriteName = DataList.CharacterArcher;
                break;
            case 2:
                labelCharacterName.text = DataList.CharacterMagician;
                spriteCharacter.spriteName = DataList.CharacterMagician;
                break;
            case 3:
                labelCharacterName.text = DataList.CharacterRogue;
                spriteCharacter.spriteName = DataList.CharacterRogue;
                break;
            default:
                labelCharacterName.text = string.Empty;
                spriteCharacter.spriteName = string.Empty;
                break;
        }

        if (status.isClient)
        {
            spriteClient.spriteName = "panel_beigeLight";
        }
        else
        {
            spriteClient.spriteName = "panel_blue";
        }

        // Runs on every call, so the marker hides again if a player's isReady goes back to false.
        if (status.isReady)
        {
            objectReady.SetActive(true);
        }
        else
        {
            objectReady.SetActive(false);
        }
    }
}
