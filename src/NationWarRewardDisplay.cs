/*
 * Shows one row of a ranking reward list. initialize() caches the child renderers and labels and
 * sets their fixed texts, and it must run before setData. setData picks the row background, a
 * trophy for places 1 to 3 or a generic one, the point and standing labels and the gift slots.
 */
using UnityEngine;

public class NationWarRewardDisplay : UIIcon
{
  private SpriteRenderer background;
  private SpriteRenderer trophyIcon;
  private UILabel standingsLabel;
  private UILabel rankingLabel;

  public ItemDisplay[] itemDisplays;

  public Sprite selfBG;
  public Sprite normalBG;

  public Sprite firstPlace;
  public Sprite secondPlace;
  public Sprite thridPlace;
  public Sprite otherPlace;

  public void initialize()
  {
    DatabaseManager dbManager = DatabaseManager.getRuntime();

    background = GetComponent<SpriteRenderer>();
    trophyIcon = transform.Find("TrophyIcon").GetComponent<SpriteRenderer>();
    standingsLabel = transform.Find("Standings").GetComponent<UILabel>();
    rankingLabel = transform.Find("RankPoint").GetComponent<UILabel>();

    for (int i = 0; i < itemDisplays.Length; ++i)
      itemDisplays[i].initialize(true, false);

    transform.Find("Condition").GetComponent<TextMeshEx>().setText(dbManager.localeString("dialogs", "ranking", "condition"));
    transform.Find("Reward").GetComponent<TextMeshEx>().setText(dbManager.localeString("dialogs", "ranking", "reward"));
  }

  public void setData(RankRewardInfoObject data, int place, bool isCurrentPlace)
  {
    if (isCurrentPlace)
      background.sprite = selfBG;
    else
      background.sprite = normalBG;

    if (place == 1)
      trophyIcon.sprite = firstPlace;
    else if (place == 2)
      trophyIcon.sprite = secondPlace;
    else if (place == 3)
      trophyIcon.sprite = thridPlace;
    else
      trophyIcon.sprite = otherPlace;

    // Values of zero or below are shown as "--".
    rankingLabel.text = data.rankingPoint > 0 ? data.rankingPoint.ToString() : "--";
    standingsLabel.text = data.standings > 0 ? data.standings.ToString() : "--";

    // The first gifts.Count slots are filled and shown and the remaining slots hidden; gifts
    // beyond the slot count are not displayed.
    for (int i = 0; i < itemDisplays.Length; ++i)
    {
      if (i < data.gifts.Count)
      {
        itemDisplays[i].setItem(data.gifts[i]);
        itemDisplays[i].show();
      }
      else
        itemDisplays[i].hide();
    }
  }

  /// <summary>
  /// Item displays are hidden along with the row.
  /// </summary>
  public override void hide()
  {
    for (int i = 0; i < itemDisplays.Length; ++i)
      itemDisplays[i].hide();
    base.hide();
  }

  /// <summary>
  /// The cutoff area is applied to each item display as well as to the row.
  /// </summary>
  public override void setCutoff(bool _cutoff, Vector4 _cutoffArea)
  {
    for (int i = 0; i < itemDisplays.Length; ++i)
      itemDisplays[i].setCutoff(_cutoff, _cutoffArea);
    base.setCutoff(_cutoff, _cutoffArea);
  }
}
