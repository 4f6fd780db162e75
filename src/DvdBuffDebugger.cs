/*
 * Draws a runtime IMGUI debug overlay that shows recent game events and the buff state of
 * registered actors. Keepers join through the static Add and Remove methods, which create one
 * hidden host GameObject carrying this component the first time it is needed. Each OnGUI pass
 * draws a 200-wide event column at the left from DvdEventManager's latests list, then places actor
 * panels side by side to its right; each panel returns its width so the next one starts after it.
 * Event drawing renders labels and also collects the same text into a string, which is logged once
 * whenever latests[0] changes. Fold and scroll state for each actor is kept in lists indexed by
 * the keeper's position in monitorKeepers.
 */
using UnityEngine;
using System.Collections.Generic;

public class DvdBuffDebugger : MonoBehaviour
{
  /// <summary>
  /// The single hosting instance, created lazily by getRunTime and shared by the static Add and
  /// Remove methods.
  /// </summary>
  private static DvdBuffDebugger _runtime;
  /// <summary>
  /// Order here sets the left-to-right order of actor panels, and each keeper's index selects its
  /// entries in foldingList and actorScrollPositions.
  /// </summary>
  private List<DvdBuffKeeper> monitorKeepers = new List<DvdBuffKeeper>();
  /// <summary>
  /// True means the panel is collapsed to a "+" button. The list grows on demand and never shrinks,
  /// so removing a keeper shifts later keepers' states down by one.
  /// </summary>
  private List<bool> foldingList = new List<bool>();
  private List<Vector2> actorScrollPositions = new List<Vector2>();
  /// <summary>
  /// The game frame captured when a new head event was detected; it is shown as the header of the
  /// event column.
  /// </summary>
  private int currentFrame;
  /// <summary>
  /// The head of latests as of the last logged pass; it is compared with != to detect a new event.
  /// </summary>
  private DvdEvent latest;
  private Vector2 eventScrollPosition;

  /// <summary>
  /// The list accepts duplicates, so a keeper added twice gets two panels.
  /// </summary>
  public static void Add(DvdBuffKeeper keeper)
  {
    getRunTime().monitorKeepers.Add(keeper);
  }

  /// <summary>
  /// List.Remove drops only the first matching entry.
  /// </summary>
  public static void Remove(DvdBuffKeeper keeper)
  {
    getRunTime().monitorKeepers.Remove(keeper);
  }

  private static DvdBuffDebugger getRunTime()
  {
    // Unity's overloaded == also treats a destroyed component as null, so a new host object is
    // created after the old one is destroyed.
    if (_runtime == null)
    {
      GameObject obj = new GameObject("_DvdBuffDebugger");
      _runtime = obj.AddComponent<DvdBuffDebugger>();
    }
    return _runtime;
  }

  private void OnGUI()
  {
    // Nothing is drawn until at least one keeper is registered.
    if (monitorKeepers.Count == 0)
    {
      return;
    }

    // Actor panels read game frame data, so drawing waits until the game manager and its dino
    // create manager exist.
    if (DVDGameManager.getRuntime( ) == null || DVDGameManager.getRuntime( ).dinoCreateManager == null)
    {
      return;
    }

    // The event area is 200 by 240 at the origin. Actor areas are 550 tall and start at x = 200.
    float eventAreaWid = 200f;
    Rect eventAreaSize = new Rect(0, 0, eventAreaWid, 240);
    // 事件層
    bool newEvent = DvdEventManager.getRuntime().latests.Count > 0 && latest != DvdEventManager.getRuntime().latests[0];
    if (newEvent)
    {
      currentFrame = DVDGameManager.getRuntime().gamePlayFrame;
    }
    // OnGUI may run several times per frame (layout and repaint), and every run rebuilds this
    // string. Only the run that detects the new head logs it.
    string result = onDrawEventData(DvdEventManager.getRuntime().latests, eventAreaSize);
    // 判定是否為新事件
    if (newEvent)
    {
      latest = DvdEventManager.getRuntime().latests[0];
      Debug.Log(result);
    }

    // 結果呈現
    Rect actorAreaSize = new Rect(0, 0, eventAreaWid, 550);
    // Panels are placed one after another: with the first panel expanded (200) and the second
    // collapsed (30), they sit at x = 200 and 400, and a third would start at 430.
    actorAreaSize.x += eventAreaWid;
    for (int i = 0; i < monitorKeepers.Count; ++i)
    {
      float actorAreaWid = onDrawActorData(monitorKeepers[i], actorAreaSize, i);
      actorAreaSize.x += actorAreaWid;
    }
  }

  /// <summary>
  /// Returns the concatenated text of all events for logging. When the list is empty, the
  /// placeholder label is drawn but the returned message stays empty. The Begin and End calls must
  /// stay balanced in this order: area, scroll view, box.
  /// </summary>
  private string onDrawEventData(List<DvdEvent> events, Rect areaSize)
  {
    string message = string.Empty;
    GUILayout.BeginArea(areaSize);
    eventScrollPosition = GUILayout.BeginScrollView(eventScrollPosition);
    GUILayout.BeginVertical("box");
    if (events.Count == 0)
    {
      GUILayout.Label("尚未發生事件");
    }
    else
    {
      // The frame header heads the logged text, followed by each event's block and a separator
      // line.
      message = Label(message, "第 " + currentFrame + " 格");
      for (int i = 0; i < events.Count; ++i)
      {
        message += onDrawEventData(events[i]);
        message += "----------------------------------------\n";
      }
    }
    GUILayout.EndVertical();
    GUILayout.EndScrollView();
    GUILayout.EndArea();
    return message;
  }

  /// <summary>
  /// Draws one event as a box and returns its lines joined with newlines. The common fields come
  /// first, then type-specific values, then one nested box for each ability effect recorded on the
  /// event.
  /// </summary>
  private string onDrawEventData(DvdEvent eventCache)
  {
    string message = string.Empty;
    GUILayout.BeginVertical("box");
    {
      message = Label(message, "發生 " + eventCache.order.type + " 事件");
      // 發送者
      message = Label(message, "事件發送者 " + (eventCache.sender != null ? eventCache.sender.ToString() : "未知"));
      // 種類
      string[] categories = eventCache.order.getCategories();
      string description = string.Empty;
      for (int i = 0; i < categories.Length; ++i)
      {
        description += categories[i] + " ";
      }
      message = Label(message, "事件類型 " + description);

      // When the event came from a buff, this line dereferences master.actor and origin.actor on
      // that buff.
      if (eventCache.fromBuff != null)
      {
        message = Label(message, "來自Buff " + eventCache.fromBuff.key + " 發送目標 " + eventCache.fromBuff.data.sendEventTarget + " 持有者 " + eventCache.fromBuff.master.actor.ToString() + " 來源者 " + eventCache.fromBuff.origin.actor.ToString());
      }

      message = Label(message, "目標演算法 " + eventCache.order.orderTarget);
      if (eventCache.acceptTargets != null)
      {
        string targetString = string.Empty;
        // Each target is bracketed and separated by single spaces; targets A and B give "[A] [B]".
        for (int i = 0; i < eventCache.acceptTargets.Length; ++i)
        {
          targetString += "[" + eventCache.acceptTargets[i].ToString() + "]";
          if (i < eventCache.acceptTargets.Length - 1)
          {
            targetString += " ";
          }
        }
        message = Label(message, "目標 " + targetString);
      }

      // Order types not listed here add no type-specific line.
      switch (eventCache.order.type)
      {
        case DvdOrder.Damage :
        case DvdOrder.ForceDamage :
          message = Label(message, "攻方屬性 " + eventCache.damageAtkElement + " 受方屬性 " + eventCache.damageHitElement);
          message = Label(message, "屬性關係 " + eventCache.damageElementRelation + " 屬性倍率 " + eventCache.damageElementRateResult);
          message = Label(message, "傷害值 " + eventCache.damageResult);
          break;
          
        case DvdOrder.Heal :
        case DvdOrder.ForceHeal :
          message = Label(message, "治療值 " + eventCache.healResult);
          break;
        
        case DvdOrder.Knock :
          message = Label(message, "擊退距離 " + eventCache.knockDistanceResult + " 擊退時間 " + eventCache.knockTimeResult);
          break;
        
        case DvdOrder.AddBuff :
          message = Label(message, "加入Buff " + eventCache.order.arg01);
          break;

        case DvdOrder.RemoveBuff:
          message = Label(message, "移除Buff " + eventCache.order.arg01);
          break;
      }

      // 增幅
      DvdEvent.AbilityEffectInfo increaseInfo = eventCache.getAbilityEffectInfo(DvdAbility.Increase);
      // A null result means the event carries no effect info for that ability, so its box is
      // skipped. Each ability below follows the same pattern.
      if (increaseInfo != null)
      {
        GUILayout.BeginVertical("box");
        message = Label(message, increaseInfo.keeper.actor.ToString() + " 觸發了 " + increaseInfo.abilityType + " 能力");
        message = Label(message, "增幅描述欄位 " + increaseInfo.increaseBuffData.key);
        message = Label(message, "order_ref_rate " + increaseInfo.increaseBuffData.getAddition(DvdBuffLevel.order_ref_rate, increaseInfo.increaseBuffLevel));
        message = Label(message, "order_ref_const " + increaseInfo.increaseBuffData.getAddition(DvdBuffLevel.order_ref_const, increaseInfo.increaseBuffLevel));
        GUILayout.EndVertical();
      }

      // 抵抗
      DvdEvent.AbilityEffectInfo resistInfo = eventCache.getAbilityEffectInfo(DvdAbility.Resist);
      if (resistInfo != null)
      {
        GUILayout.BeginVertical("box");
        message = Label(message, resistInfo.keeper.actor.ToString() + " 觸發了 " + resistInfo.abilityType + " 能力");
        message = Label(message, "擲骰 " + resistInfo.resistDiceValue + " 抵抗機率 " + resistInfo.resistProbability + " 結果值倍率 " + resistInfo.resistResultRate);
        GUILayout.EndVertical();
      }

      // 傷害共享
      DvdEvent.AbilityEffectInfo shareDamageInfo = eventCache.getAbilityEffectInfo(DvdAbility.ShareDamage);
      // drawShareInfo does its own null check, so both share kinds go through it without a guard
      // here.
      message = drawShareInfo(message, shareDamageInfo);

      // 治療共享
      DvdEvent.AbilityEffectInfo shareHealInfo = eventCache.getAbilityEffectInfo(DvdAbility.ShareHeal);
      message = drawShareInfo(message, shareHealInfo);

      // 無視
      DvdEvent.AbilityEffectInfo ignoreInfo = eventCache.getAbilityEffectInfo(DvdAbility.Ignore);
      if (ignoreInfo != null)
      {
        GUILayout.BeginVertical("box");
        message = Label(message, ignoreInfo.keeper.actor.ToString() + " 觸發了 " + ignoreInfo.abilityType + " 能力");
        message = Label(message, "能力發動前數値 " + ignoreInfo.beforeIgnore);
        GUILayout.EndVertical();
      }

      // 護盾
      DvdEvent.AbilityEffectInfo shieldInfo = eventCache.getAbilityEffectInfo(DvdAbility.Shield);
      if (shieldInfo != null)
      {
        GUILayout.BeginVertical("box");
        message = Label(message, shieldInfo.keeper.actor.ToString() + " 觸發了 " + shieldInfo.abilityType + " 能力");
        message = Label(message, "護盾吸收前 " + shieldInfo.beforeShieldAbsorb + " 護盾吸收後 " + shieldInfo.afterShieldAbsorb);
        GUILayout.EndVertical();
      }
    }
    GUILayout.EndVertical();
    return message;
  }

  /// <summary>
  /// Draws text as a label and returns message with text and a newline appended. Only text that
  /// passes through here reaches the logged string; actor panels call GUILayout.Label directly and
  /// are never logged.
  /// </summary>
  private string Label(string message, string text)
  {
    GUILayout.Label(text);
    return message + text + "\n";
  }

  /// <summary>
  /// Returns message unchanged when shareInfo is null. Otherwise it adds one line per share entry,
  /// each listing the base value, main target and rate, and the space-separated secondary targets
  /// with their rate.
  /// </summary>
  private string drawShareInfo(string message, DvdEvent.AbilityEffectInfo shareInfo)
  {
    if (shareInfo == null)
    {
      return message;
    }

    GUILayout.BeginVertical("box");
    message = Label(message, shareInfo.keeper.actor.ToString() + " 觸發了 " + shareInfo.abilityType + " 能力");
    for (int i = 0; i < shareInfo.shareInfos.Length; ++i)
    {
      string targets = string.Empty;
      for (int k = 0; k < shareInfo.shareInfos[i].shartTartgets.Length; ++k)
      {
        targets += shareInfo.shareInfos[i].shartTartgets[k].ToString();
        if (k < shareInfo.shareInfos[i].shartTartgets.Length - 1)
        {
          targets += " ";
        }
      }
      // The cast truncates the base value, so 12.9 is shown as 12.
      message = Label(message, "基準值 " + (int) shareInfo.shareInfos[i].baseValue + " 主要目標[ " + shareInfo.shareInfos[i].mainTartget + " ]承受 " + shareInfo.shareInfos[i].mainRate + " 次要目標[ " + targets + " ]承受 " + shareInfo.shareInfos[i].shareRate);
    }
    GUILayout.EndVertical();

    return message;
  }

  /// <summary>
  /// Returns the width this panel occupies so OnGUI can place the next one: 30 when collapsed and
  /// 200 when expanded. The expanded content is laid out inside areaSize, which is 200 wide.
  /// </summary>
  private float onDrawActorData(DvdBuffKeeper keeper, Rect areaSize, int actorIndex)
  {
    DVDActor actor = (DVDActor) keeper.actor;
    float width = 0;
    GUILayout.BeginArea(areaSize);
    {
      // 初始化所需容器
      if (actorIndex >= foldingList.Count)
      {
        // actorIndex rises from 0 one step at a time on each pass, so a single Add is enough to
        // make the index valid.
        foldingList.Add(false);
      }

      if (actorIndex >= actorScrollPositions.Count)
      {
        actorScrollPositions.Add(Vector2.zero);
      }
      // 折疊部分
      if (foldingList[actorIndex])
      {
        // Toggling changes the state read on the next GUI pass, not the layout already chosen in
        // this one.
        if (GUILayout.Button("+", GUILayout.Width(30)))
        {
          foldingList[actorIndex] = !foldingList[actorIndex];
        }
        width = 30;
      }
      else
      {
        // 骨架開始
        GUILayout.BeginVertical("box");

        // 標題
        GUILayout.BeginHorizontal();
        GUILayout.Label(actor.name);
        if (GUILayout.Button("-", GUILayout.Width(30)))
        {
          foldingList[actorIndex] = !foldingList[actorIndex];
        }
        GUILayout.EndHorizontal();

        // 屬性
        GUILayout.Label("屬性: " + keeper.getElement());

        // 血量百分比和真實值
        GUILayout.Label("HP: " + (int)(actor.getHPRatio() * 100) + "% " + (int)actor.getHP() + " / " + (int)actor.getMaxHP());

        // 原始DPS
        GUILayout.Label("DPS Original: " + actor.getOriginalDPS());

        // 動畫表演DPS
        GUILayout.Label("DPS Animation: " + actor.getOriginalATK());

        // 使用中的DPS
        GUILayout.Label("DPS Final: " + actor.getATK());

        // MOD
        GUILayout.Label("傷害提高: " + keeper.getChangeAbilityValue(DvdAbility.ChangeAtkPower));
        GUILayout.Label("攻速提高: " + keeper.getChangeAbilityValue(DvdAbility.ChangeAtkSpeed));
        GUILayout.Label("移動提高: " + keeper.getChangeAbilityValue(DvdAbility.ChangeMoveSpeed));

        // 滾動
        actorScrollPositions[actorIndex] = GUILayout.BeginScrollView(actorScrollPositions[actorIndex]);

        // 所有Buff狀態
        DvdBuff[][] buffs = keeper.getAllBuffsWithKey();
        // Buffs come grouped; the first buff of each group supplies the display data, and the
        // group's length is shown as the count. Empty groups are skipped because they have no
        // first element.
        foreach (DvdBuff[] buff in buffs)
        {
          if (buff.Length <= 0)
          {
            continue;
          }
          DvdBuff firstBuff = buff[0];

          GUILayout.BeginVertical("box");

          // 標題
          string durationText;
          // A configured duration of -1 marks a permanent buff, so its remaining frames are not
          // shown.
          if (firstBuff.data.duration == -1)
          {
            durationText = "永久";
          }
          else
          {
            // Converts remaining frames to seconds and truncates to one decimal place; with 95
            // frames at 30 per second, 3.166 becomes 31 after scaling and truncation, giving 3.1.
            float duration = (int) (((float) firstBuff.remainFrames / DVDGameManager.gameFrame) * 10) / 10f;
            // Whole values get ".0" appended, so 3 is shown as "3.0秒" and matches the one-decimal
            // form of the other values.
            durationText = duration + ((int) duration == duration ? ".0" : string.Empty) + "秒";
          }
          GUILayout.Label(firstBuff.key + " LV." + firstBuff.level + " " + durationText + " " + firstBuff.data.duplicate + " " + buff.Length);

          // 種類
          string[] categories = firstBuff.data.getCategories();
          string description = string.Empty;
          for (int k = 0; k < categories.Length; ++k)
          {
            description += categories[k] + " ";
          }
          GUILayout.Label("分類 " + description);

          // 冷卻狀態
          DvdTrigger trigger = firstBuff.getTrigger();
          // The cooldown is in frames; zero or less is shown as no cooldown, and 45 frames at 30
          // per second is shown as "1.50" seconds.
          float cooldown = trigger.getCooldownFrame();
          if (cooldown <= 0)
          {
            GUILayout.Label("無冷卻");
          }
          else
          {
            GUILayout.Label("冷卻剩餘 " + (cooldown / DVDGameManager.gameFrame).ToString("F2") + " 秒");
          }

          // 能力
          string abilityDescription = string.Empty;
          // Each recognised ability adds one bracketed segment to a single line. Ability types
          // without a case add nothing.
          for (int i = 0; i < firstBuff.data.abilities.Length; ++i)
          {
            DvdBuffSetting.Ability ability = firstBuff.data.abilities[i];
            switch (ability.ability)
            {
              case DvdAbility.Resist :
                // 機率
                float resistProbabilityValue = DvdConst.ToFloat(ability.probability) + firstBuff.getAddition(DvdBuffLevel.ability_probability);
                // 範圍
                float resistResultValue = DvdConst.ToFloat(ability.arg03) + firstBuff.getAddition(DvdBuffLevel.ability_arg_03);
                // 描述
                abilityDescription += "[";
                // Probability and range are the configured base value plus the level-dependent
                // addition from the buff.
                abilityDescription += "抵抗" + ToOrder(ability.arg01) + "事件," + DvdConst.ToString(ability.arg02) + "分類," + "機率" + resistProbabilityValue + "範圍" + resistResultValue;
                abilityDescription += "]";
              break;

              case DvdAbility.Stunned:
                abilityDescription += "[昏迷]";
              break;

              case DvdAbility.ChangeAtkPower:
                // Value
                float atkPowerValue = DvdConst.ToFloat(ability.arg01) + firstBuff.getAddition(DvdBuffLevel.ability_arg_01);
                // 描述
                abilityDescription += "[改變傷害 " + atkPowerValue + " ]";
                break;

              case DvdAbility.ChangeAtkSpeed:
                // Value
                float atkSpeedValue = DvdConst.ToFloat(ability.arg01) + firstBuff.getAddition(DvdBuffLevel.ability_arg_01);
                // 描述
                abilityDescription += "[改變攻速 " + atkSpeedValue + " ]";
                break;

              case DvdAbility.ChangeMoveSpeed:
                // Value
                float moveSpeedValue = DvdConst.ToFloat(ability.arg01) + firstBuff.getAddition(DvdBuffLevel.ability_arg_01);
                // 描述
                abilityDescription += "[改變移動 " + moveSpeedValue + " ]";
                break;

              case DvdAbility.Enchant:
                // Only the part before the first '/' is used as the enchant target.
                string[] splitResult = DvdConst.ToString(ability.arg01).Split('/');
                // 描述
                abilityDescription += "[附魔,對" + ToTarget(splitResult[0]) + "]";
                break;

              case DvdAbility.Increase:
                // This variable is declared in the Resist case; switch sections share one scope in
                // C#, so it is assigned again here.
                resistProbabilityValue = DvdConst.ToFloat(ability.probability) + firstBuff.getAddition(DvdBuffLevel.ability_probability);
                // 描述
                abilityDescription += "[";
                abilityDescription += "增幅" + ToOrder(ability.arg01) + "事件," + DvdConst.ToString(ability.arg02) + "分類," + "機率" + resistProbabilityValue;
                abilityDescription += "]";
              break;

              case DvdAbility.Invalid:
                float value = BtConst.ToFloat(ability.arg02) + firstBuff.getAddition(DvdBuffLevel.ability_arg_02);
                abilityDescription += "[無效化" + BtConst.ToString(ability.arg01) + "效益" + value + "]";
              break;

              case DvdAbility.ShareDamage:
                abilityDescription += "[傷害共享]";
              break;

              case DvdAbility.ShareHeal:
                abilityDescription += "[治療共享]";
              break;

              case DvdAbility.Shield:
                // The remaining shield comes from the buff's runtime ability data, not from the
                // static setting, so it shrinks as the shield absorbs events.
                DvdBuff.AbilityData data = firstBuff.getAbilityData(ability);
                abilityDescription += "[";
                abilityDescription += "護盾吸收" + ToOrder(ability.arg01) + "事件," + DvdConst.ToString(ability.arg02) + "分類," + "剩餘護盾值" + data.value01;
                abilityDescription += "]";
              break;

              case DvdAbility.PickUp:
                abilityDescription += "[";
                abilityDescription += "智慧選取，第一次選取" + DvdConst.ToString(ability.arg01) + "，第二次選取" +
                                      DvdConst.ToString(ability.arg02);
                abilityDescription += "]";
                break;

              case DvdAbility.ChangeElement :
                abilityDescription += "[改變屬性 " + DvdConst.ToString(ability.arg01) + " 權重 " + DvdConst.ToFloat(ability.arg02) + "]";
              break;

              case DvdAbility.ChangeElementRate :
                float rate = DvdConst.ToFloat(ability.arg01) + firstBuff.getAddition(DvdBuffLevel.ability_arg_01);
                abilityDescription += "[改變屬性倍率" + rate + " " + DvdConst.ToString(ability.arg02) + " " + DvdConst.ToString(ability.arg03) + "]";
              break;
            }
          }

          // Omits the ability line when no ability produced a description.
          if (!string.IsNullOrEmpty(abilityDescription))
          {
            GUILayout.Label(abilityDescription);
          }

          GUILayout.EndVertical();
        }

        GUILayout.EndScrollView();

        GUILayout.EndVertical();

        width = 200;
      }
    }
    GUILayout.EndArea();

    return width;
  }

  /// <summary>
  /// Converts the argument to a string and asks DvdConst.StringToEnum for a DvdOrder, passing
  /// DvdOrder.None along with the type and text.
  /// </summary>
  private DvdOrder ToOrder(object arg)
  {
    return (DvdOrder) DvdConst.StringToEnum(typeof (DvdOrder), DvdOrder.None, DvdConst.ToString(arg));
  }

  private DvdTarget ToTarget(object arg)
  {
    return (DvdTarget)DvdConst.StringToEnum(typeof(DvdTarget), DvdTarget.None, DvdConst.ToString(arg));
  }
}
