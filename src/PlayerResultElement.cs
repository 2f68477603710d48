/*
 * One row of the match results. Set fills the player name, colour and character art from a
 * PlayerStatus, and SetScore writes the kill, death, assist and total figures. PlayTween hides the
 * four figure groups and reveals them one by one on a DOTween sequence, with
 * UserInterfaceManager's StartAnimate and StopAnimate at the start and end.
 */
using UnityEngine;
using DG.Tweening;
using Game.UI;

public class PlayerResultElement : TalteBex.JalnovexBehaviour
{
    [SerializeField] private UILabel labelPlayerName;
    [SerializeField] private UILabel labelCharacterName;
    [SerializeField] private UISprite spriteCharacter;
    [SerializeField] private UISprite spriteBackground;
    [SerializeField] private UISprite spriteClient;
    [SerializeField] private UILabel labelKill;
    [SerializeField] private UILabel labelDied;
    [SerializeField] private UILabel labelAssist;
    [SerializeField] private UILabel labelScore;

    [SerializeField]
    [Header("Tween")]
    private GameObject groupKill;
    [SerializeField] private GameObject groupDead;
    [SerializeField] private GameObject groupAssist;
    [SerializeField] private GameObject groupScore;

    /// <summary>
    /// Holds the sequence built by the most recent PlayTween.
    /// </summary>
    private Sequence tween;

    public void SetScore(GameplayScore score)
    {
        labelKill.text = score.kill.ToString();
        labelDied.text = score.dead.ToString();
        labelAssist.text = score.assist.ToString();
        // The total comes from GetScore: 2 kills, 3 deaths and 1 assist show 1 + 4 - 3 = 2.
        labelScore.text = score.GetScore().ToString();
    }

    public void PlayTween()
    {
        TweenTrigger();
    }

    public void Set(PlayerStatus status)
    {
        // Player numbers 0 to 3 get the four colours and the names Player1 to Player4; any other
        // number, such as PlayerStatus.None's -1, gets white and "???".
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

        // Character IDs 0 to 3 pick a DataList entry used both as the shown name and as the sprite
        // name, so the atlas needs sprites under those same names; any other ID blanks both.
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

        // The local player's row gets a different panel sprite from the others.
        if (status.isClient)
        {
            spriteClient.spriteName = "panel_beigeLight";
        }
        else
        {
            spriteClient.spriteName = "panel_blue";
        }
    }

    private void TweenTrigger()
    {
        // The groups are hidden at once, before the sequence starts, so the row shows no figures
        // until the first reveal at half a second.
        tween = DOTween.Sequence();
        groupKill.SetActive(false);
        groupDead.SetActive(false);
        groupAssist.SetActive(false);
        groupScore.SetActive(false);
        // InsertCallback places each step at an absolute time: StartAnimate at 0 s, then kills at
        // 0.5, deaths at 1.0, assists at 1.5, score at 2.0 and StopAnimate at 2.5.
        tween.InsertCallback(0f, delegate ()
        {
            UserInterfaceManager.StartAnimate();
        });
        tween.InsertCallback(0.5f, delegate ()
        {
            groupKill.SetActive(true);
        });
        tween.InsertCallback(1f, delegate ()
        {
            groupDead.SetActive(true);
        });
        tween.InsertCallback(1.5f, delegate ()
        {
            groupAssist.SetActive(true);
        });
        tween.InsertCallback(2f, delegate ()
        {
            groupScore.SetActive(true);
        });
        tween.InsertCallback(2.5f, delegate ()
        {
            UserInterfaceManager.StopAnimate();
        });
        tween.PlayForward();
    }
}
