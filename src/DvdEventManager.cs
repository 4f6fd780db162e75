/// <summary>
/// Queues events that pair a sender actor with a buff order, then resolves and applies them in one
/// batch when excuteEvents runs. The shared instance is created on first request, and callers queue
/// events through createAndAddEvent or addEventCache. On each run the queue is snapshotted, each
/// event's targets are resolved, and excuteEvent is called once per non-null target, branching on
/// the order type. Damage and heal values pass through a fixed chain: reference value, critical
/// roll, element rate, defense, increase, rate and constant, resist, share, then ignore and shield
/// in resultFinalPhase. The check helpers scan buff abilities on a keeper, put matched abilities on
/// cooldown, notify the buffs' origins and return a record that is attached to the event. Events
/// from the latest non-empty run are kept in latests.
/// </summary>
public class DvdEventManager {
	/// <summary>
	/// Created by the first getRuntime call and then returned to every later caller; the private
	/// constructor leaves no other way to get an instance.
	/// </summary>
	private static DvdEventManager _manager;
	/// <summary>
	/// Pending events. addEventCache appends to it, and excuteEvents drains it; cleanEvent discards
	/// it without running anything.
	/// </summary>
	private System.Collections.Generic.List<DvdEvent> eventList;
	/// <summary>
	/// Events handled by the most recent run that found the queue non-empty. A run with an empty
	/// queue leaves this list as it was, and events with a null sender are never added.
	/// </summary>
	public System.Collections.Generic.List<DvdEvent> latests = new System.Collections.Generic.List<DvdEvent>();
	private DvdEventManager() {
		eventList = new System.Collections.Generic.List<DvdEvent>();
	}
	public static DvdEventManager getRuntime() {
		if (_manager == null) {
			_manager = new DvdEventManager();
		}
		return _manager;
	}
	/// <summary>
	/// Only queues the event. Nothing is resolved or applied until excuteEvents is called.
	/// </summary>
	public void createAndAddEvent(DvdBuffKeeper.IActor sender, DvdBuffSetting.Order content) {
		addEventCache(createEvent(sender, content));
	}
	public DvdEvent createEvent(DvdBuffKeeper.IActor sender, DvdBuffSetting.Order content) {
		// The order is assigned by the object initializer, after the DvdEvent(sender) constructor
		// has run.
		return new DvdEvent(sender){order = content};
	}
	public void addEventCache(DvdEvent eventCache) {
		eventList.Add(eventCache);
	}
	/// <summary>
	/// Drops queued events without resolving or applying them; latests is left unchanged.
	/// </summary>
	public void cleanEvent() {
		eventList.Clear();
	}
	public void excuteEvents() {
		if (eventList.Count > 0) {
			latests.Clear();
			// Works on a snapshot and empties the queue first, so events queued while this loop runs
			// stay for the next run.
			DvdEvent[] caches = eventList.ToArray();
			eventList.Clear();
			for (int i = 0; i < caches.Length; i++) {
				// An event with no sender is dropped entirely: no targets, no effects, and no
				// entry in latests.
				if (caches[i].sender == null) {
					continue;
				}
				// Target and ability-effect state is cleared before being recomputed, so values
				// left from an earlier run of the same event object cannot mix with this run's
				// results.
				caches[i].acceptor = null;
				caches[i].acceptTargets = null;
				caches[i].clearAbilityEffectInfos();
				DvdBuffKeeper.IActor[] acceptTargets;
				if (caches[i].order.orderTarget == DvdTarget.EnchantRoot) {
					// The only target is the actor of the enchant root's master. If there is no
					// source buff or it has no enchant root, the result is null: nothing is
					// applied, but the event still goes into latests.
					acceptTargets = (caches[i].fromBuff != null && caches[i].fromBuff.enchantRoot != null) ? new DvdBuffKeeper.IActor[]{caches[i].fromBuff.enchantRoot.master.actor} : null;
				}
				else {
					acceptTargets = DvdConst.FindTargets(caches[i], caches[i].order.orderTarget, caches[i].sender).ToArray();
				}
				caches[i].acceptTargets = acceptTargets;
				if (acceptTargets != null) {
					for (int j = 0; j < acceptTargets.Length; j++) {
						if (acceptTargets[j] == null) {
							continue;
						}
						// acceptor names the target currently being processed while excuteEvent
						// runs. After the loop it holds the last non-null target.
						caches[i].acceptor = acceptTargets[j];
						excuteEvent(caches[i], acceptTargets[j]);
					}
				}
				latests.Add(caches[i]);
			}
		}
	}
	private void excuteEvent(DvdEvent eventCache, DvdBuffKeeper.IActor target) {
		// Orders that are not one of the listed types fall through the switch and have no effect.
		switch (eventCache.order.type) {
		case DvdOrder.Damage:
		case DvdOrder.ForceDamage:
		case DvdOrder.Heal:
		case DvdOrder.ForceHeal: {
			// Rate and constant start from the order and add the source buff's level-based
			// additions. They are applied later as value * rate + const.
			float buffRate = eventCache.order.refRate;
			if (eventCache.fromBuff != null) {
				buffRate += eventCache.fromBuff.getAddition(DvdBuffLevel.order_ref_rate);
			}
			float buffConst = eventCache.order.refConst;
			if (eventCache.fromBuff != null) {
				buffConst += eventCache.fromBuff.getAddition(DvdBuffLevel.order_ref_const);
			}
			float value;
			// Base value source: Passing reuses the event's passingValue; BuffLevel uses the
			// source buff's level, or addBuffLevel if there is no buff; otherwise the order's
			// reference argument is read from the receiver or the sender.
			if (eventCache.order.refTarget == DvdRefTarget.Passing) {
				value = eventCache.passingValue;
			}
			else if (eventCache.order.refArg == DvdRefArg.BuffLevel) {
				value = (eventCache.fromBuff != null) ? eventCache.fromBuff.level : eventCache.addBuffLevel;
			}
			else {
				DvdBuffKeeper.IActor refTargetObj = (eventCache.order.refTarget == DvdRefTarget.Receiver) ? target : eventCache.sender;
				value = DvdConst.GetReferenceValue(refTargetObj, eventCache.order.refArg);
			}
			if (eventCache.order.isUseCriticalHit) {
				float rate = DvdConst.GetReferenceValue(eventCache.sender, DvdRefArg.CriticalHitRate);
				float damage = DvdConst.GetReferenceValue(eventCache.sender, DvdRefArg.CriticalHitDamage);
				// Example: a crit rate of 0.25 succeeds on rolls up to 25. A CriticalHitDamage of
				// 1.5 then turns 100 into 150, and the multiplier is recorded as
				// criticalHitResult.
				if (DvdConst.Random(0, 100) <= rate * 100) {
					value *= damage;
					eventCache.isCriticalHit = true;
					eventCache.criticalHitResult = damage;
				}
			}
			// Force orders skip element, defense, increase, resist and share, and do not notify
			// the source buff's origin. They still pass through the ignore and shield checks in
			// resultFinalPhase.
			if (eventCache.order.type != DvdOrder.ForceDamage && eventCache.order.type != DvdOrder.ForceHeal) {
				if (eventCache.order.type == DvdOrder.Damage) {
					DvdBuffKeeper atkKeeper = eventCache.sender.getBuffKeeper();
					DvdBuffKeeper hitKeeper = target.getBuffKeeper();
					// When the order's element is "ElementOrigin" and the source buff has an
					// origin keeper, that keeper's element is used as the attacker's; otherwise
					// the event's own element is used.
					string atkElement = (eventCache.fromBuff != null && eventCache.fromBuff.origin != null && eventCache.getElementFromOrder() == "ElementOrigin") ? eventCache.fromBuff.origin.getElement() : eventCache.getElement();
					string hitElement = hitKeeper.getElement();
					eventCache.damageAtkElement = atkElement;
					eventCache.damageHitElement = hitElement;
					eventCache.damageElementRelation = DvdConst.CheckElementRelation(atkElement, hitElement);
					float rate = DvdConst.CalculateElementRate(atkKeeper, hitKeeper, atkElement, hitElement);
					eventCache.damageElementRateResult = rate;
					// The product is computed in decimal and converted back to float. Casting a
					// NaN or out-of-range float to decimal throws OverflowException.
					value = (float)((decimal)value * (decimal)rate);
				}
				if (eventCache.order.type == DvdOrder.Damage) {
					float def = DvdConst.GetReferenceValue(target, DvdRefArg.DefenseRate);
					float defRate = eventCache.sender.getBuffKeeper().getChangeAbilityValue(DvdAbility.ChangeDefenseRate);
					// The sender's ChangeDefenseRate x becomes 2 - x, clamped to [0, 1]. Example:
					// x = 1.2 gives 0.8, so a defense of 1000 counts as 800; x = 1 leaves defense
					// whole, and x >= 2 cancels it.
					defRate = 1 - (defRate - 1);
					defRate = (defRate > 1) ? 1 : defRate;
					defRate = (defRate < 0) ? 0 : defRate;
					def *= defRate;
					// Defense maps to a multiplier of 3000 / (3000 + def). A defense of 0 gives 1.
					// A defense of 800 gives 3000/3800 ≈ 0.789, so 100 becomes about 78.9.
					def = 3000 / (3000 + def);
					value *= def;
				}
				// Increase comes from the sender's buffs. It adds to rate and constant at the
				// increasing buff's level, so it acts after element and defense but before resist.
				DvdEvent.AbilityEffectInfo checkIncrease = this.checkIncrease(eventCache.sender, target, eventCache);
				if (checkIncrease != null) {
					buffRate += checkIncrease.increaseBuffData.getAddition(DvdBuffLevel.order_ref_rate, checkIncrease.increaseBuffLevel);
					buffConst += checkIncrease.increaseBuffData.getAddition(DvdBuffLevel.order_ref_const, checkIncrease.increaseBuffLevel);
					eventCache.addAbilityEffectInfo(checkIncrease);
				}
				value = (float)((decimal)value * (decimal)buffRate);
				// Example: a value of 200 with rate 1.5 and constant 10 gives 310.
				value += buffConst;
				DvdEvent.AbilityEffectInfo checkResist = this.checkResist(target, eventCache);
				if (checkResist != null) {
					// checkResist has already converted its summed rate to 1 - min(sum, 1). A sum
					// of 0.3 therefore keeps 70% of the value, and a sum of 1 or more zeroes it.
					value = (float)((decimal)value * (decimal)checkResist.resistResultRate);
					eventCache.addAbilityEffectInfo(checkResist);
				}
				if (eventCache.order.type == DvdOrder.Damage || eventCache.order.type == DvdOrder.Heal) {
					DvdEvent.AbilityEffectInfo checkShare = this.checkShare((eventCache.order.type == DvdOrder.Damage) ? DvdOrder.Damage : DvdOrder.Heal, target, eventCache);
					if (checkShare != null) {
						DvdEvent.ShareInfo shareInfo;
						// Each entry's baseValue takes the current value, and each entry's main
						// target is always this target. The value therefore shrinks entry by entry
						// in priority order. Example: 100 with mainRates 0.5 then 0.8 gives bases
						// 100 and 50, and a final value of 40.
						for (int i = 0; i < checkShare.shareInfos.Length; i++) {
							checkShare.shareInfos[i].baseValue = value;
							if (checkShare.shareInfos[i].mainTartget == target) {
								value = (float)((decimal)checkShare.shareInfos[i].baseValue * (decimal)checkShare.shareInfos[i].mainRate);
							}
						}
						eventCache.addAbilityEffectInfo(checkShare);
						// Share amounts are summed per receiving actor, so an actor listed by
						// several entries gets one final-phase call with the total. Each entry's
						// share is its own baseValue times its shareRate.
						System.Collections.Generic.Dictionary<DvdBuffKeeper.IActor, float> receiveValues = new System.Collections.Generic.Dictionary<DvdBuffKeeper.IActor, float>();
						for (int i = 0; i < checkShare.shareInfos.Length; i++) {
							float share = (float)((decimal)checkShare.shareInfos[i].baseValue * (decimal)checkShare.shareInfos[i].shareRate);
							for (int j = 0; j < checkShare.shareInfos[i].shartTartgets.Length; j++) {
								if (receiveValues.ContainsKey(checkShare.shareInfos[i].shartTartgets[j])) {
									receiveValues[checkShare.shareInfos[i].shartTartgets[j]] += share;
								}
								else {
									receiveValues.Add(checkShare.shareInfos[i].shartTartgets[j], share);
								}
							}
						}
						// Share receivers go through ignore and shield against their own buffs
						// before the main target is processed.
						foreach (DvdBuffKeeper.IActor targetActor in receiveValues.Keys) {
							this.resultFinalPhase(eventCache, targetActor, receiveValues[targetActor]);
						}
						// The last entry's baseValue times mainRate equals the fully chained value
						// from the loop above. It becomes the recorded result and the passing
						// value for the main target.
						shareInfo = checkShare.shareInfos[checkShare.shareInfos.Length - 1];
						float main = (float)((decimal)shareInfo.baseValue * (decimal)shareInfo.mainRate);
						if (eventCache.order.type == DvdOrder.Damage) {
							eventCache.damageResult = main;
						}
						else if (eventCache.order.type == DvdOrder.Heal) {
							eventCache.healResult = main;
						}
						// passingValue is set before resultFinalPhase, so it holds the amount
						// before ignore and shield are applied.
						eventCache.passingValue = main;
						this.resultFinalPhase(eventCache, shareInfo.mainTartget, main);
					}
					else {
						if (eventCache.order.type == DvdOrder.Damage) {
							eventCache.damageResult = value;
						}
						else if (eventCache.order.type == DvdOrder.Heal) {
							eventCache.healResult = value;
						}
						eventCache.passingValue = value;
						this.resultFinalPhase(eventCache, target, value);
					}
				}
				if (eventCache.fromBuff != null) {
					// The source buff's origin is notified unless resist cut the value to nothing
					// (a result rate of 0).
					if (checkResist == null || checkResist.resistResultRate > 0) {
						eventCache.fromBuff.notifyOrigin(DvdCastType.Moment, DvdCastTiming.Event, eventCache);
					}
				}
			}
			else {
				// Force orders use only the order's rate and constant plus the source buff's
				// additions.
				value = (float)((decimal)value * (decimal)buffRate);
				value += buffConst;
				if (eventCache.order.type == DvdOrder.ForceDamage) {
					eventCache.damageResult = value;
				}
				else if (eventCache.order.type == DvdOrder.ForceHeal) {
					eventCache.healResult = value;
				}
				eventCache.passingValue = value;
				this.resultFinalPhase(eventCache, target, value);
			}
			// A general Event notification is sent for every processed target. The typed
			// notification carrying hitActor is sent only when passingValue is positive.
			DvdTrigger.Notification notification = new DvdTrigger.Notification(DvdTriggerTiming.Event);
			notification.eventCache = eventCache;
			notification.passingValue = eventCache.passingValue;
			DvdTrigger.BroadcastGlobal(notification);
			if (eventCache.passingValue > 0) {
				// This starting value is always overwritten, because only the four damage and heal
				// types reach this switch.
				DvdTriggerTiming broadcastTiming = DvdTriggerTiming.OnDamaged;
				switch (eventCache.order.type) {
				case DvdOrder.Damage:
					broadcastTiming = DvdTriggerTiming.OnDamaged;
					break;
				case DvdOrder.ForceDamage:
					broadcastTiming = DvdTriggerTiming.OnForceDamaged;
					break;
				case DvdOrder.Heal:
					broadcastTiming = DvdTriggerTiming.OnHealed;
					break;
				case DvdOrder.ForceHeal:
					broadcastTiming = DvdTriggerTiming.OnForceHealed;
					break;
				}
				notification = new DvdTrigger.Notification(broadcastTiming);
				notification.eventCache = eventCache;
				notification.hitActor = target;
				notification.passingValue = eventCache.passingValue;
				DvdTrigger.BroadcastGlobal(notification);
			}
			break;
		}
		case DvdOrder.Knock: {
			// Distance comes from arg01 and time from arg02, each defaulting to 0, and then level
			// and increase additions are added.
			float distance = DvdConst.ToFloat(eventCache.order.arg01, 0f);
			if (eventCache.fromBuff != null) {
				distance += eventCache.fromBuff.getAddition(DvdBuffLevel.order_arg_01);
			}
			float time = DvdConst.ToFloat(eventCache.order.arg02, 0f);
			if (eventCache.fromBuff != null) {
				time += eventCache.fromBuff.getAddition(DvdBuffLevel.order_arg_02);
			}
			DvdEvent.AbilityEffectInfo checkIncrease = this.checkIncrease(eventCache.sender, target, eventCache);
			if (checkIncrease != null) {
				distance += checkIncrease.increaseBuffData.getAddition(DvdBuffLevel.order_arg_01, checkIncrease.increaseBuffLevel);
				time += checkIncrease.increaseBuffData.getAddition(DvdBuffLevel.order_arg_02, checkIncrease.increaseBuffLevel);
				eventCache.addAbilityEffectInfo(checkIncrease);
			}
			// Resist and ignore are recorded on the event, and their cooldowns and notifications
			// take effect. The distance and time passed to onKnocked are the values computed
			// above.
			DvdEvent.AbilityEffectInfo checkResist = this.checkResist(target, eventCache);
			if (checkResist != null) {
				eventCache.addAbilityEffectInfo(checkResist);
			}
			DvdEvent.AbilityEffectInfo checkIgnore = this.checkIgnore(target, eventCache);
			if (checkIgnore != null) {
				eventCache.addAbilityEffectInfo(checkIgnore);
			}
			eventCache.knockDistanceResult = distance;
			eventCache.knockTimeResult = time;
			target.onKnocked(eventCache, distance, time);
			if (eventCache.fromBuff != null) {
				if (checkResist == null || checkResist.resistResultRate > 0) {
					eventCache.fromBuff.notifyOrigin(DvdCastType.Moment, DvdCastTiming.Event, eventCache);
				}
			}
			DvdTrigger.BroadcastGlobal(new DvdTrigger.Notification(DvdTriggerTiming.Event){eventCache = eventCache});
			break;
		}
		case DvdOrder.AddBuff: {
			DvdBuffKeeper targetKeeper = target.getBuffKeeper();
			// A target without a buff keeper ends the case at once: no hooks, no notifications.
			if (targetKeeper == null) {
				break;
			}
			// Increase is checked before resist. Its buff data is attached to every buff created
			// below.
			DvdEvent.AbilityEffectInfo checkIncrease = this.checkIncrease(eventCache.sender, target, eventCache);
			if (checkIncrease != null) {
				eventCache.addAbilityEffectInfo(checkIncrease);
			}
			DvdEvent.AbilityEffectInfo checkResist = this.checkResist(target, eventCache);
			DvdEvent.AbilityEffectInfo checkIgnore = this.checkIgnore(target, eventCache);
			// Buffs are added only if resist did not fully cancel the order and no ignore ability
			// matched. Both checks have already run by this point, so any cooldowns they set stand
			// either way.
			if ((checkResist == null || checkResist.resistResultRate > 0) && checkIgnore == null) {
				float refValue = 0;
				// With refTarget None, refValue is never computed, and new buffs take the event's
				// passingValue instead.
				if (eventCache.order.refTarget != DvdRefTarget.None) {
					float buffRate = eventCache.order.refRate;
					if (eventCache.fromBuff != null) {
						buffRate += eventCache.fromBuff.getAddition(DvdBuffLevel.order_ref_rate);
					}
					float buffConst = eventCache.order.refConst;
					if (eventCache.fromBuff != null) {
						buffConst += eventCache.fromBuff.getAddition(DvdBuffLevel.order_ref_const);
					}
					if (eventCache.order.refTarget == DvdRefTarget.Passing) {
						refValue = eventCache.passingValue;
					}
					else if (eventCache.order.refArg == DvdRefArg.BuffLevel) {
						refValue = (eventCache.fromBuff != null) ? eventCache.fromBuff.level : eventCache.addBuffLevel;
					}
					else {
						DvdBuffKeeper.IActor refTargetObj = (eventCache.order.refTarget == DvdRefTarget.Receiver) ? target : eventCache.sender;
						refValue = DvdConst.GetReferenceValue(refTargetObj, eventCache.order.refArg);
					}
					refValue = (float)((decimal)refValue * (decimal)buffRate);
					refValue += buffConst;
				}
				// arg01 lists categories and arg02 lists counts, matched by position; a missing
				// count defaults to 1. Example: "A,B" with "3" adds three A buffs and one B buff.
				string[] categoryNames = DvdConst.ToString(eventCache.order.arg01, string.Empty).Split(',');
				string[] numbers = DvdConst.ToString(eventCache.order.arg02, string.Empty).Split(',');
				bool success = false;
				for (int j = 0; j < categoryNames.Length; j++) {
					int number = (j < numbers.Length) ? DvdConst.ToInt(numbers[j], 1) : 1;
					if (!targetKeeper.quickTestIsBuffCanBeAdded(categoryNames[j])) {
						continue;
					}
					for (int k = 0; k < number; k++) {
						DvdBuff buff = new DvdBuff(categoryNames[j], eventCache.addBuffLevel);
						buff.origin = (eventCache.fromBuff != null) ? eventCache.fromBuff.origin : eventCache.sender.getBuffKeeper();
						// originBuff points to the first buff in a chain. It is the source buff's
						// originBuff if it has one, otherwise the source buff itself. With no
						// source buff, the new buff is its own origin buff.
						buff.originBuff = (eventCache.fromBuff != null) ? ((eventCache.fromBuff.originBuff != null) ? eventCache.fromBuff.originBuff : eventCache.fromBuff) : buff;
						buff.passingValue = (eventCache.order.refTarget != DvdRefTarget.None) ? refValue : eventCache.passingValue;
						if (checkIncrease != null) {
							buff.setIncreaseData(checkIncrease.increaseBuffData, checkIncrease.increaseBuffLevel);
						}
						if (targetKeeper.addBuff(buff)) {
							success = true;
						}
					}
				}
				// The origin is notified only if at least one addBuff call succeeded.
				if (success && eventCache.fromBuff != null) {
					eventCache.fromBuff.notifyOrigin(DvdCastType.Moment, DvdCastTiming.Event, eventCache);
				}
			}
			else {
				if (checkResist != null) {
					eventCache.addAbilityEffectInfo(checkResist);
				}
				if (checkIgnore != null) {
					eventCache.addAbilityEffectInfo(checkIgnore);
				}
			}
			// The hook and the broadcast happen whether buffs were added, refused or resisted.
			target.onBuffAddedEvent(eventCache);
			DvdTrigger.BroadcastGlobal(new DvdTrigger.Notification(DvdTriggerTiming.Event){eventCache = eventCache});
			break;
		}
		case DvdOrder.RemoveBuff: {
			DvdBuffKeeper targetKeeper = target.getBuffKeeper();
			if (targetKeeper == null) {
				break;
			}
			DvdEvent.AbilityEffectInfo checkResist = this.checkResist(target, eventCache);
			DvdEvent.AbilityEffectInfo checkIgnore = this.checkIgnore(target, eventCache);
			// Unlike other orders, this one checks resist by probability. Removal is blocked only
			// when resist triggers with a summed probability of at least 1, or when an ignore
			// ability matches.
			if ((checkResist == null || checkResist.resistProbability < 1) && checkIgnore == null) {
				string[] buffSelectStates = DvdConst.ToString(eventCache.order.arg01, string.Empty).Split(',');
				for (int j = 0; j < buffSelectStates.Length; j++) {
					// Each arg01 entry has the form "According:Value". Entries without a colon are
					// skipped, and an unknown According parses to None and does nothing.
					string[] accordingToContents = buffSelectStates[j].Split(':');
					if (accordingToContents.Length >= 2) {
						DvdBuffAccording according = (DvdBuffAccording)DvdConst.StringToEnum(typeof(DvdBuffAccording), DvdBuffAccording.None, accordingToContents[0]);
						switch (according) {
						case DvdBuffAccording.Serial:
							// Serial removes by that value once per count in arg02, which defaults
							// to 1.
							int serial = DvdConst.ToInt(eventCache.order.arg02, 1);
							for (int k = 0; k < serial; k++) {
								targetKeeper.removeBuff(accordingToContents[1]);
							}
							break;
						case DvdBuffAccording.Category:
							targetKeeper.removeBuffsByCategory(accordingToContents[1]);
							break;
						case DvdBuffAccording.Ability:
							DvdAbility ability = (DvdAbility)DvdConst.StringToEnum(typeof(DvdAbility), DvdAbility.None, accordingToContents[1]);
							targetKeeper.removeBuffsByAbility(ability);
							break;
						}
					}
				}
				if (eventCache.fromBuff != null) {
					eventCache.fromBuff.notifyOrigin(DvdCastType.Moment, DvdCastTiming.Event, eventCache);
				}
			}
			else {
				if (checkResist != null) {
					eventCache.addAbilityEffectInfo(checkResist);
				}
				if (checkIgnore != null) {
					eventCache.addAbilityEffectInfo(checkIgnore);
				}
			}
			// The hook and the broadcast run whether or not anything was removed.
			target.onBuffRemovedEvent(eventCache);
			DvdTrigger.BroadcastGlobal(new DvdTrigger.Notification(DvdTriggerTiming.Event){eventCache = eventCache});
			break;
		}
		}
	}
	/// <summary>
	/// Applies ignore first and shield second to one recipient, then calls the recipient's damage
	/// or heal hook with what remains. It runs once per target and once per share receiver.
	/// </summary>
	private void resultFinalPhase(DvdEvent eventCache, DvdBuffKeeper.IActor target, float result) {
		DvdEvent.AbilityEffectInfo checkIgnore = this.checkIgnore(target, eventCache);
		if (checkIgnore != null) {
			// Ignore zeroes the amount but keeps the original in beforeIgnore. Shields then see 0
			// and absorb nothing.
			checkIgnore.beforeIgnore = result;
			result = 0;
			eventCache.addAbilityEffectInfo(checkIgnore);
		}
		DvdEvent.AbilityEffectInfo shieldInfo = eventCache.getAbilityEffectInfo(DvdAbility.Shield);
		if (shieldInfo != null) {
			// An event can pass through this phase several times, for share receivers and for
			// several targets. Only the shield record from the latest call is kept.
			eventCache.removeAbilityEffectInfo(shieldInfo);
		}
		shieldInfo = this.checkShield(target, eventCache, result);
		if (shieldInfo != null) {
			result = shieldInfo.afterShieldAbsorb;
			eventCache.addAbilityEffectInfo(shieldInfo);
		}
		switch (eventCache.order.type) {
		case DvdOrder.Damage:
		case DvdOrder.ForceDamage:
			// Shields match their order via arg01, so a shield listing Heal reduces healing in the
			// same way.
			target.onDamaged(eventCache, result);
			break;
		case DvdOrder.Heal:
		case DvdOrder.ForceHeal:
			target.onHealed(eventCache, result);
			break;
		}
	}
	/// <summary>
	/// Sums probability and result rate over every matching Resist ability that is not on cooldown,
	/// across all of the target's buffs. It then makes a single roll: on success every matched
	/// ability goes on cooldown and a record is returned; on failure it returns null.
	/// </summary>
	private DvdEvent.AbilityEffectInfo checkResist(DvdBuffKeeper.IActor target, DvdEvent eventCache) {
		DvdEvent.AbilityEffectInfo info = new DvdEvent.AbilityEffectInfo();
		info.abilityType = DvdAbility.Resist;
		DvdBuffKeeper keeper = target.getBuffKeeper();
		info.keeper = keeper;
		System.Collections.Generic.List<System.Object[]> buffAbilityList = new System.Collections.Generic.List<System.Object[]>();
		DvdBuff[] buffs = keeper.getBuffsByAbility(info.abilityType);
		for (int i = 0; i < buffs.Length; i++) {
			DvdBuffSetting.Ability[] abilities = buffs[i].getAbilities(info.abilityType);
			for (int j = 0; j < abilities.Length; j++) {
				if (buffs[i].isAbilityCooldown(abilities[j])) {
					continue;
				}
				DvdOrder order = (DvdOrder)DvdConst.StringToEnum(typeof(DvdOrder), DvdOrder.None, DvdConst.ToString(abilities[j].arg01, string.Empty));
				bool adapt = false;
				string[] categories = DvdConst.ToString(abilities[j].arg02, string.Empty).Split(',');
				for (int k = 0; k < categories.Length; k++) {
					// An ability applies if any listed category is empty, is "None", or is one the
					// event has. One match is enough.
					if (string.IsNullOrEmpty(categories[k]) || categories[k] == "None" || eventCache.hasAdaptCategory(categories[k])) {
						adapt = true;
						break;
					}
				}
				if (eventCache.order.type == order && adapt) {
					info.resistProbability += abilities[j].probability;
					info.resistProbability += buffs[i].getAddition(DvdBuffLevel.ability_probability);
					info.resistResultRate += DvdConst.ToFloat(abilities[j].arg03, 0f);
					info.resistResultRate += buffs[i].getAddition(DvdBuffLevel.ability_arg_03);
					buffAbilityList.Add(new System.Object[]{buffs[i], abilities[j]});
				}
			}
		}
		info.resistDiceValue = DvdConst.Random(0, 100);
		// Example: probabilities 0.2 and 0.3 give 0.5, so rolls up to 50 succeed. arg03 rates of
		// 0.4 and 0.4 then give 1 - min(0.8, 1) = 0.2.
		if (info.resistDiceValue <= info.resistProbability * 100) {
			System.Collections.Generic.List<DvdBuff> buffsList = new System.Collections.Generic.List<DvdBuff>();
			System.Collections.Generic.List<DvdBuffSetting.Ability> abilityList = new System.Collections.Generic.List<DvdBuffSetting.Ability>();
			for (int i = 0; i < buffAbilityList.Count; i++) {
				DvdBuff bf = (DvdBuff)buffAbilityList[i][0];
				DvdBuffSetting.Ability ab = (DvdBuffSetting.Ability)buffAbilityList[i][1];
				bf.addAbilityCooldown(ab);
				if (!buffsList.Contains(bf)) {
					buffsList.Add(bf);
				}
				abilityList.Add(ab);
			}
			info.buffs = buffsList.ToArray();
			info.abilities = abilityList.ToArray();
			info.resistResultRate = 1 - UnityEngine.Mathf.Min(info.resistResultRate, 1);
			// Origins are notified only when the resist actually reduces something (a rate below
			// 1).
			if (info.resistResultRate < 1) {
				for (int i = 0; i < info.buffs.Length; i++) {
					info.buffs[i].notifyOrigin(DvdCastType.Moment, DvdCastTiming.Ability, eventCache);
				}
			}
			return info;
		}
		return null;
	}
	/// <summary>
	/// Has no probability roll: the first matching ability that is not on cooldown wins. It is put
	/// on cooldown, its buff's origin is notified, and a record holding that single buff is
	/// returned. Each call can therefore consume a cooldown.
	/// </summary>
	private DvdEvent.AbilityEffectInfo checkIgnore(DvdBuffKeeper.IActor target, DvdEvent eventCache) {
		DvdEvent.AbilityEffectInfo info = new DvdEvent.AbilityEffectInfo();
		info.abilityType = DvdAbility.Ignore;
		DvdBuffKeeper keeper = target.getBuffKeeper();
		info.keeper = keeper;
		DvdBuff[] buffs = keeper.getBuffsByAbility(info.abilityType);
		for (int i = 0; i < buffs.Length; i++) {
			DvdBuffSetting.Ability[] abilities = buffs[i].getAbilities(info.abilityType);
			for (int j = 0; j < abilities.Length; j++) {
				if (buffs[i].isAbilityCooldown(abilities[j])) {
					continue;
				}
				DvdOrder order = (DvdOrder)DvdConst.StringToEnum(typeof(DvdOrder), DvdOrder.None, DvdConst.ToString(abilities[j].arg01, string.Empty));
				bool adapt = false;
				string[] categories = DvdConst.ToString(abilities[j].arg02, string.Empty).Split(',');
				for (int k = 0; k < categories.Length; k++) {
					if (string.IsNullOrEmpty(categories[k]) || categories[k] == "None" || eventCache.hasAdaptCategory(categories[k])) {
						adapt = true;
						break;
					}
				}
				if (eventCache.order.type == order && adapt) {
					buffs[i].addAbilityCooldown(abilities[j]);
					info.buffs = new DvdBuff[]{buffs[i]};
					info.abilities = new DvdBuffSetting.Ability[]{abilities[j]};
					for (int k = 0; k < info.buffs.Length; k++) {
						info.buffs[k].notifyOrigin(DvdCastType.Moment, DvdCastTiming.Ability, eventCache);
					}
					return info;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Scans the attacker's Increase abilities. arg01 must equal the order type's name, arg02
	/// filters by category, and arg04 restricts which hit actors qualify.
	/// </summary>
	private DvdEvent.AbilityEffectInfo checkIncrease(DvdBuffKeeper.IActor atk, DvdBuffKeeper.IActor hit, DvdEvent eventCache) {
		DvdEvent.AbilityEffectInfo info = new DvdEvent.AbilityEffectInfo();
		info.abilityType = DvdAbility.Increase;
		System.Collections.Generic.List<DvdBuff> buffsList = new System.Collections.Generic.List<DvdBuff>();
		System.Collections.Generic.List<DvdBuffSetting.Ability> abilityList = new System.Collections.Generic.List<DvdBuffSetting.Ability>();
		DvdBuffKeeper keeper = atk.getBuffKeeper();
		info.keeper = keeper;
		DvdBuff[] buffs = keeper.getBuffsByAbility(info.abilityType);
		for (int i = 0; i < buffs.Length; i++) {
			DvdBuffSetting.Ability[] abilities = buffs[i].getAbilities(info.abilityType);
			for (int j = 0; j < abilities.Length; j++) {
				if (buffs[i].isAbilityCooldown(abilities[j])) {
					continue;
				}
				if (DvdConst.ToString(abilities[j].arg01, string.Empty) == eventCache.order.type.ToString()) {
					bool adapt = false;
					string[] categories = DvdConst.ToString(abilities[j].arg02, string.Empty).Split(',');
					for (int k = 0; k < categories.Length; k++) {
						if (string.IsNullOrEmpty(categories[k]) || categories[k] == "None" || eventCache.hasAdaptCategory(categories[k])) {
							adapt = true;
							break;
						}
					}
					bool included = false;
					DvdTarget targetType = (DvdTarget)DvdConst.StringToEnum(typeof(DvdTarget), DvdTarget.None, DvdConst.ToString(abilities[j].arg04, string.Empty));
					if (targetType == DvdTarget.None) {
						included = true;
					}
					else if (targetType == DvdTarget.EnchantRoot) {
						// With an EnchantRoot filter, the ability applies if the buff has no
						// enchant root or if the root's master is the hit actor's keeper.
						if (buffs[i].enchantRoot == null || buffs[i].enchantRoot.master == hit.getBuffKeeper()) {
							included = true;
						}
					}
					else {
						System.Collections.Generic.List<DvdBuffKeeper.IActor> targetsCheck = DvdConst.FindTargets(eventCache, targetType, atk);
						for (int k = 0; k < targetsCheck.Count; k++) {
							if (hit == targetsCheck[k]) {
								included = true;
								break;
							}
						}
					}
					if (adapt && included) {
						float probability = abilities[j].probability;
						probability += buffs[i].getAddition(DvdBuffLevel.ability_probability);
						// A probability of 1 or more skips the roll. Each success overwrites the
						// increase data and level, so only the last successful ability's data is
						// applied, though every success is put on cooldown and listed.
						if (probability >= 1 || DvdConst.Random(0, 100) <= probability * 100) {
							info.increaseBuffData = DatabaseManager.getRuntime().dvdBuffSettings[DvdConst.ToString(abilities[j].arg03, string.Empty)];
							info.increaseBuffLevel = buffs[i].level;
							buffs[i].addAbilityCooldown(abilities[j]);
							if (!buffsList.Contains(buffs[i])) {
								buffsList.Add(buffs[i]);
							}
							abilityList.Add(abilities[j]);
						}
					}
				}
			}
		}
		if (buffsList.Count > 0) {
			info.buffs = buffsList.ToArray();
			info.abilities = abilityList.ToArray();
			for (int i = 0; i < info.buffs.Length; i++) {
				info.buffs[i].notifyOrigin(DvdCastType.Moment, DvdCastTiming.Ability, eventCache);
			}
			return info;
		}
		return null;
	}
	/// <summary>
	/// Scans the target's DamageShare or HealShare abilities. The probability roll (strict &lt;)
	/// comes before parsing, so an ability that then fails its format or category check is not put
	/// on cooldown. arg01 has the form "categories/target", arg02 is mainRate, arg03 is shareRate
	/// and arg04 is priority.
	/// </summary>
	private DvdEvent.AbilityEffectInfo checkShare(DvdOrder type, DvdBuffKeeper.IActor target, DvdEvent eventCache) {
		DvdEvent.AbilityEffectInfo info = new DvdEvent.AbilityEffectInfo();
		info.abilityType = (type == DvdOrder.Damage) ? DvdAbility.DamageShare : DvdAbility.HealShare;
		System.Collections.Generic.List<DvdBuff> buffsList = new System.Collections.Generic.List<DvdBuff>();
		System.Collections.Generic.List<DvdBuffSetting.Ability> abilityList = new System.Collections.Generic.List<DvdBuffSetting.Ability>();
		DvdBuffKeeper keeper = target.getBuffKeeper();
		info.keeper = keeper;
		DvdBuff[] buffs = keeper.getBuffsByAbility(info.abilityType);
		System.Collections.Generic.List<System.Object[]> shareList = new System.Collections.Generic.List<System.Object[]>();
		for (int i = 0; i < buffs.Length; i++) {
			DvdBuffSetting.Ability[] abilities = buffs[i].getAbilities(info.abilityType);
			for (int j = 0; j < abilities.Length; j++) {
				if (buffs[i].isAbilityCooldown(abilities[j])) {
					continue;
				}
				float probability = abilities[j].probability;
				probability += buffs[i].getAddition(DvdBuffLevel.ability_probability);
				if (probability >= 1 || DvdConst.Random(0, 100) < probability * 100) {
					string[] highPartArr = DvdConst.ToString(abilities[j].arg01, string.Empty).Split('/');
					if (highPartArr.Length < 2) {
						continue;
					}
					bool adapt = false;
					string[] categories = highPartArr[0].Split(',');
					for (int k = 0; k < categories.Length; k++) {
						if (string.IsNullOrEmpty(categories[k]) || categories[k] == "None" || eventCache.hasAdaptCategory(categories[k])) {
							adapt = true;
							break;
						}
					}
					if (!adapt) {
						continue;
					}
					DvdTarget shareTarget = (DvdTarget)DvdConst.StringToEnum(typeof(DvdTarget), DvdTarget.None, highPartArr[1]);
					DvdEvent.ShareInfo shareInfo = new DvdEvent.ShareInfo();
					shareInfo.mainTartget = target;
					shareInfo.mainRate = DvdConst.ToFloat(abilities[j].arg02, 0f);
					shareInfo.mainRate += buffs[i].getAddition(DvdBuffLevel.ability_arg_02);
					// EnchantRoot sharing needs the buff to have an enchant root. Other targets
					// are resolved by FindTargets relative to the damaged or healed actor.
					if (shareTarget != DvdTarget.None && (shareTarget != DvdTarget.EnchantRoot || buffs[i].enchantRoot != null)) {
						shareInfo.shartTartgets = (shareTarget == DvdTarget.EnchantRoot) ? new DvdBuffKeeper.IActor[]{buffs[i].enchantRoot.master.actor} : DvdConst.FindTargets(eventCache, shareTarget, target).ToArray();
						shareInfo.shareRate = DvdConst.ToFloat(abilities[j].arg03, 0f);
						shareInfo.shareRate += buffs[i].getAddition(DvdBuffLevel.ability_arg_03);
					}
					if (shareInfo.shartTartgets == null || shareInfo.shartTartgets.Length <= 0) {
						// With nobody to share to, the entry shares to an empty list and mainRate is
						// raised to at least 1 so the main target still takes the full amount.
						shareInfo.shartTartgets = new DvdBuffKeeper.IActor[0];
						if (shareInfo.mainRate < 1) {
							shareInfo.mainRate = 1;
						}
					}
					buffs[i].addAbilityCooldown(abilities[j]);
					if (!buffsList.Contains(buffs[i])) {
						buffsList.Add(buffs[i]);
					}
					abilityList.Add(abilities[j]);
					float priority = DvdConst.ToFloat(abilities[j].arg04, 0f);
					priority += buffs[i].getAddition(DvdBuffLevel.ability_arg_04);
					// Entries are kept in descending priority. That order decides how mainRates
					// chain in excuteEvent.
					this.addAndSort(shareList, new System.Object[]{priority, shareInfo});
				}
			}
		}
		if (shareList.Count <= 0) {
			return null;
		}
		info.shareInfos = new DvdEvent.ShareInfo[shareList.Count];
		for (int i = 0; i < info.shareInfos.Length; i++) {
			info.shareInfos[i] = (DvdEvent.ShareInfo)shareList[i][1];
		}
		info.buffs = buffsList.ToArray();
		info.abilities = abilityList.ToArray();
		for (int i = 0; i < info.buffs.Length; i++) {
			info.buffs[i].notifyOrigin(DvdCastType.Moment, DvdCastTiming.Ability, eventCache);
		}
		return info;
	}
	/// <summary>
	/// Inserts before the first element whose weight is less than or equal to the new one. Example:
	/// [5, 2] plus 3 gives [5, 3, 2]; a new 5 goes ahead of the existing 5.
	/// </summary>
	private void addAndSort(System.Collections.Generic.List<System.Object[]> list, System.Object[] obj) {
		if (list.Count > 0) {
			float weigh = (float)obj[0];
			for (int i = 0; i < list.Count; i++) {
				float listWeigh = (float)list[i][0];
				if (weigh >= listWeigh) {
					list.Insert(i, obj);
					return;
				}
			}
		}
		list.Add(obj);
	}
	/// <summary>
	/// Has no cooldown or probability. Every matching Shield ability absorbs from value using its
	/// value01 pool. Example: pools 30 and 40 against 50 leave pools 0 and 20 and a value of 0.
	/// </summary>
	private DvdEvent.AbilityEffectInfo checkShield(DvdBuffKeeper.IActor target, DvdEvent eventCache, float value) {
		DvdEvent.AbilityEffectInfo info = new DvdEvent.AbilityEffectInfo();
		info.abilityType = DvdAbility.Shield;
		System.Collections.Generic.List<DvdBuff> buffsList = new System.Collections.Generic.List<DvdBuff>();
		System.Collections.Generic.List<DvdBuffSetting.Ability> abilityList = new System.Collections.Generic.List<DvdBuffSetting.Ability>();
		DvdBuffKeeper keeper = target.getBuffKeeper();
		info.keeper = keeper;
		info.beforeShieldAbsorb = value;
		DvdBuff[] buffs = keeper.getBuffsByAbility(info.abilityType);
		for (int i = 0; i < buffs.Length; i++) {
			DvdBuffSetting.Ability[] abilities = buffs[i].getAbilities(info.abilityType);
			for (int j = 0; j < abilities.Length; j++) {
				DvdOrder order = (DvdOrder)DvdConst.StringToEnum(typeof(DvdOrder), DvdOrder.None, DvdConst.ToString(abilities[j].arg01, string.Empty));
				bool adapt = false;
				string[] categories = DvdConst.ToString(abilities[j].arg02, string.Empty).Split(',');
				for (int k = 0; k < categories.Length; k++) {
					if (string.IsNullOrEmpty(categories[k]) || categories[k] == "None" || eventCache.hasAdaptCategory(categories[k])) {
						adapt = true;
						break;
					}
				}
				if (eventCache.order.type == order && adapt) {
					DvdBuff.AbilityData abilityData = buffs[i].getAbilityData(abilities[j]);
					if (abilityData.value01 > value) {
						abilityData.value01 -= value;
						value = 0;
					}
					else {
						value -= abilityData.value01;
						abilityData.value01 = 0;
					}
					if (!buffsList.Contains(buffs[i])) {
						buffsList.Add(buffs[i]);
					}
					abilityList.Add(abilities[j]);
				}
			}
			// Runs for every buff holding Shield abilities, including ones that did not match this
			// order. A buff is removed once all its Shield pools are empty.
			bool removable = true;
			for (int j = 0; j < abilities.Length; j++) {
				if (buffs[i].getAbilityData(abilities[j]).value01 > 0) {
					removable = false;
					break;
				}
			}
			if (removable) {
				keeper.removeBuff(buffs[i]);
			}
		}
		// Returns null when no ability matched, which leaves the caller's amount unchanged.
		if (buffsList.Count > 0) {
			info.afterShieldAbsorb = value;
			info.buffs = buffsList.ToArray();
			info.abilities = abilityList.ToArray();
			return info;
		}
		return null;
	}
}
