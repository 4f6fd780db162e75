/*
 * Shows one opponent card in the opponent selection dialog. setData stores the selected dino and
 * the opponent and computes the public winRatio from the dino's level against the opponent's
 * tribal level plus any active attack blessing. show() fills the visuals from that stored data, so
 * setData must come first. The card's two buttons pass its id to the parent dialog.
 */
using UnityEngine;

public class NationWarOpponentDisplay : UIIcon
{
  private DatabaseManager dbManager;
  private NationWarSelectOpponentDialog selectOpponentDialog;

  public SpriteRenderer attackDinoIcon;
  public TextMeshEx winRatioLabel;
  public UILabel winRatioBonusLabel;
  public UIIcon fbPlayerIcon;
  public UIIcon nonFbPlayerIcon;
  public SpriteRenderer countryMark;
  public UILabel levelLabel;
  public SpriteRenderer realCountryMark;
  public TextMeshEx playerName;

  private PvPSetInfoObject opponent = null;
  private TribalInfoObject opponentTribe = null;

  private int selectedDinoID = -1;
  private float blessingBonus;
  public float winRatio = 0;

  public void initialize()
  {
    dbManager = DatabaseManager.getRuntime();
    // The card must be a direct child of the selection dialog, because its button handlers call
    // that parent.
    selectOpponentDialog = transform.parent.GetComponent<NationWarSelectOpponentDialog>();

    transform.Find("SelectDinoHint").GetComponent<TextMeshEx>().setText(dbManager.localeString("dialogs", "nationWar", "selectDino"));
    transform.Find("Scouting/Label").GetComponent<TextMeshEx>().setText(dbManager.localeString("dialogs", "scouting"));

    UIEventListener listener = transform.Find("SelectDinoHint").GetComponent<UIEventListener>();
    listener.OnTapDelegateList += selectDino;
    listener.OnPressEndDelegateList += selectDino;

    listener = transform.Find("Scouting").GetComponent<UIEventListener>();
    listener.OnTapDelegateList += scouting;
    listener.OnPressEndDelegateList += scouting;

    hide();
  }

  public void setData(int selectedDinoID, PvPSetInfoObject opponent, TribalInfoObject opponentTribe)
  {
    this.selectedDinoID = selectedDinoID;
    this.opponent = opponent;
    this.opponentTribe = opponentTribe;

    // Only the first blessing whose type is dinoAtk is considered, and its bonus counts only if it
    // has not yet expired.
    BlessingDynamicInfoObject blessing = dbManager.tribeInfo.blessings.Find(x => dbManager.blessingSettings[x.id].type == DatabaseManager.BlessingEffect.dinoAtk);
    if (blessing != null && blessing.endTime > DatabaseManager.now)
      blessingBonus = TribalInfoObject.getBlessingParameter(dbManager.tribeInfo, dbManager, DatabaseManager.BlessingEffect.dinoAtk, 1, 0f);
    else
      blessingBonus = 0;

    if (selectedDinoID > 0)
    {
      DinoDynamicInfoObject dino = dbManager.tribeInfo.dinos.Find(x => x.id == selectedDinoID);
      // Example: a level-25 dino against tribal level 22 gives 0.8 + 0.02 * 3 = 0.86, and a 0.05
      // bonus makes 0.91; the result is clamped into [0, 1].
      winRatio = Mathf.Clamp01(0.8f + 0.02f * (dino.level - opponentTribe.tribalLevel) + blessingBonus);
    }
    else
      winRatio = 0;
  }

  private void updateInfo()
  {
    // Returns early only when both objects are null; the rest of the method reads both.
    if (opponent == null && opponentTribe == null)
      return;

    if (selectedDinoID > 0)
    {
      DinoDynamicInfoObject dino = dbManager.tribeInfo.dinos.Find(x => x.id == selectedDinoID);
      attackDinoIcon.sprite = Resources.Load<Sprite>("Dino/Icons/DinoPick_No" + dino.curSkin.ToString("00000"));
      // The percentage is floored, so 0.916 is shown as 91%.
      winRatioLabel.setText(string.Format(dbManager.localeString("dialogs", "nationWar", "winRatio"),
        Mathf.FloorToInt(winRatio * 100) + "%"));
    }
    else
    {
      attackDinoIcon.sprite = null;
      winRatioLabel.setText(string.Format(dbManager.localeString("dialogs", "nationWar", "winRatio"), "--"));
    }

    if (blessingBonus > 0)
      winRatioBonusLabel.text = "(+" + Mathf.FloorToInt(blessingBonus * 100) + "%)";
    else
      winRatioBonusLabel.text = string.Empty;

    countryMark.sprite = Resources.Load<Sprite>("Totem/Textures/CountryMark_" + opponentTribe.country);
    levelLabel.text = opponentTribe.tribalLevel.ToString();
    realCountryMark.sprite = Resources.Load<Sprite>("UI/MenuDialog/Textures/Country/" + opponent.memberCountryName);
    // Falls back to the Secret sprite when no country sprite matches the member's country name.
    if (realCountryMark.sprite == null)
      realCountryMark.sprite = Resources.Load<Sprite>("UI/MenuDialog/Textures/Country/Secret");

    if (opponent.img.Contains("https://"))
    {
      dbManager.socialHub.getFBimage(opponent.img, (Sprite x) =>
        {
          fbPlayerIcon.GetComponent<SpriteRenderer>().sprite = x;
        });
      fbPlayerIcon.show();
      nonFbPlayerIcon.hide();
    }
    else
    {
      nonFbPlayerIcon.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Totem/Textures/TotemTop_" + opponentTribe.photoID_Totem.ToString("000"));
      fbPlayerIcon.hide();
      nonFbPlayerIcon.show();
    }
    playerName.setText(opponent.memberName);
  }

  /// <summary>
  /// Refreshes the visuals from the stored data on every show.
  /// </summary>
  public override void show()
  {
    updateInfo();
    base.show();
  }

  public override void hide()
  {
    fbPlayerIcon.hide();
    nonFbPlayerIcon.hide();
    base.hide();
  }

  #region Button Delegate

  public void selectDino(GameObject go)
  {
    // Passes the card's own id so the parent dialog knows which opponent's button was pressed.
    selectOpponentDialog.selectDino(id);
  }

  public void scouting(GameObject go)
  {
    selectOpponentDialog.scouting(id);
  }

  #endregion
}
