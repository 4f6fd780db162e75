/*
 * Holds one player's tribe state: currencies, resources, PvP and arena counters, and collections
 * of villagers, buildings, dinos, items, blessings and production. It converts that state to and
 * from LitJson data. All three filling constructors funnel their values into init, which fills the
 * collections and then links objects to each other: people to the houses that list them, dinos to
 * their equipped people, and soul bone sets to the soul bone list. ToObject writes the same keys
 * that the JSON constructor reads, so a tribe can be sent out and parsed back. The remaining
 * helpers count houses by numeric type codes and combine those counts with weights from
 * DatabaseManager.getRuntime() into construction and defense scores.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class TribalInfoObject
{
    #region PROPERTY
    /// <summary>
    /// Serialized under the key "memberId". The JSON constructor sets it to -1 when that key is
    /// absent.
    /// </summary>
    public long 	memberID = 0;

    /// <summary>
    /// Like most scalars here, the JSON constructor reads this from a key of the same name and
    /// stores -1 when that key is missing. After parsing, -1 therefore means the server sent no
    /// value.
    /// </summary>
    public int 		country;
    public bool 	plus;
    public int 		coin;
    /// <summary>
    /// Filled from the constructor parameter named vaultLimit and serialized as "vaultLimitLv".
    /// </summary>
    public int vaultLimitLv;
    /// <summary>
    /// addFriendlyPoint raises this together with receiveFriendlyPoint, so the two move by the same
    /// capped amount.
    /// </summary>
    public int 		friendlyPoint;
    public int summonPoint;//召喚點
    public int soulGem; //靈魂結晶
    public int clover;
    public int bandPoint;
    public int freebieToken; //贈品代幣
    public int hocPoint; 
    public int meat;
    public int grass;
    public int fish;
    public int shell;
    public int wood;
    public int stone;
    public int honey;
    //dinosaurVolumeToken // 恐龍空間上限
    public int dinoLimit;
    #endregion
    #region PROPERTY OF SERVER
    /// <summary>
    /// A compile-time constant. It is not part of the JSON written by ToObject.
    /// </summary>
    public const int gachaBonus = 30;
    /// <summary>
    /// Read from and written to the JSON key "soulGemNum", not a key matching its own name.
    /// </summary>
    public int gachaCounter;

    /// <summary>
    /// Serialized as "pvpRaidNum", and its timestamp below as "pvpRaidNumLastAddTime".
    /// </summary>
    public int pvpRaidTimes; //襲擊剩餘次數
    /// <summary>
    /// Serialized as "pvpRankNum", and its timestamp below as "pvpRankNumLastAddTime".
    /// </summary>
    public int pvpRankTimes; // 戰力剩餘次數
    public int pvpChestCount; //可領取靈魂寶箱數量
    public long pvpRaidLastAddTime; //最近回襲擊次數時間
    public long pvpRankLastAddTime; //最近回戰力次數時間

    /// <summary>
    /// Serialized as "profitSpStartTime", and profitSP as "profitSp".
    /// </summary>
    public long profitSPstartTime = 0; // 營利計次起始時間
    public int profitSP = 0; // 結算營利數

    /// <summary>
    /// A running total that addFriendlyPoint compares against receiveFriendlyPointLimitPerDay
    /// before crediting more points.
    /// </summary>
    public int receiveFriendlyPoint = 0;
    public int devoteBandSkillByCoin = 0;
    #endregion

    public int tribalLevel;
    public int tribalExp;
    public int rank=0;
    public int photoID_Background;  // 背景所使用
    /// <summary>
    /// Serialized under the key "totem".
    /// </summary>
    public int photoID_Totem; // 部落戰鬥力使用

    /// <summary>
    /// Stored in the nested object dailyLogin.receiveTime. It stays 0 when dailyLogin is absent,
    /// and becomes -1 when dailyLogin exists but lacks this field.
    /// </summary>
    public long dailyBonusLastDate;
    /// <summary>
    /// Stored in dailyLogin.num. It uses the same 0 and -1 defaults as dailyBonusLastDate.
    /// </summary>
    public int dailyBonusTimes;

    public long lastRaidDefTime;
    public long lastRankDefTime;
    public int rankGroup;
    
    // 競技場
    public int arenaPoint;
    /// <summary>
    /// The arena scalars are set at the end of init and default to -1 when their JSON keys are
    /// missing.
    /// </summary>
    public int arenaRank;
    public long arenaRankTime;
    public int arenaAttackerDinoId;
    public int arenaDefenderDinoId;

    // element related info
    public List<People> people = new List<People>();
    /// <summary>
    /// Each house's peopleInHouse ids are resolved against people in init to set each person's
    /// livedHouse.
    /// </summary>
    public List<HouseDynamicInfoObject> houses = new List<HouseDynamicInfoObject>();
    public List<DinoZooInfoObject> dinoZoos = new List<DinoZooInfoObject>();
    /// <summary>
    /// Each dino's equipPeopleIds are checked against people in init. Ids with no matching person
    /// are overwritten with -1.
    /// </summary>
    public List<DinoDynamicInfoObject> dinos = new List<DinoDynamicInfoObject>();
    public List<Discovery> discovery = new List<Discovery>();
    public List<ItemInfoObject> backpack = new List<ItemInfoObject>();
    public List<SoulBoneInfoObject> soulBoneBackPack = new List<SoulBoneInfoObject>();
    /// <summary>
    /// Every set is linked to soulBoneBackPack in init, so the backpack must be filled before the
    /// sets are linked.
    /// </summary>
    public List<SoulBoneSet> soulBoneSetList = new List<SoulBoneSet>(); 
    public List<BlessingDynamicInfoObject> blessings = new List<BlessingDynamicInfoObject>();
    /// <summary>
    /// Keyed by each entry's id. It is serialized as a plain array of values, and the keys are
    /// rebuilt from id on parse.
    /// </summary>
    public Dictionary<int, EvoItemProductionInfo> evoItemProductionInfos = new Dictionary<int, EvoItemProductionInfo>();
    /// <summary>
    /// Serialized under "pveStages".
    /// </summary>
    public List<int> pveProgress = new List<int>();
    /// <summary>
    /// Only the JSON constructor fills this, after init has run. Whole JSON numbers are widened to
    /// float.
    /// </summary>
    public List<float> ghostfires = new List<float>();
    /// <summary>
    /// Only its isReceived flag is read from JSON and written back.
    /// </summary>
    public HouseOfChiefsMemberInfoObject hocMemberInfo = new HouseOfChiefsMemberInfoObject();
    /// <summary>
    /// Keyed by produceId. init keeps the dictionary it is given rather than copying it.
    /// </summary>
    public Dictionary<int, ProduceData> produceDataList = new Dictionary<int, ProduceData>();

    #region Functions
    /// <summary>
    /// Leaves every scalar at its field default and every collection empty, without any of init's
    /// linking.
    /// </summary>
    public TribalInfoObject() { }

    /// <summary>
    /// Forwards every argument to init. The arrays are appended to this object's lists, so the
    /// caller's arrays are not kept, but their elements are shared. produceData is stored by
    /// reference.
    /// </summary>
    public TribalInfoObject(long memberID, bool plus, 
                            int country, int receiveFriendlyPoint, int devoteBandSkillByCoin, 
                            int coin, int vaultLimit, int friendlyPoint, 
                            int summonPoint, int soulGem, int clover, 
                            int bandPoint, int freebieToken, int hocPoint, 
                            int meat, int grass, int fish,
                            int shell, int wood, int stone,
                            int honey, int dinoLimit,int gachaCounter,

                            int pvpRaidTimes, long pvpRaidLastAddTime, 
                            int pvpRankTimes, long pvpRankLastAddTime, 
                            int pvpChestCount,long profitSPstartTime, int profitSP,

                            int tribalLevel, int tribalExp, int rank, int rankGroup, 
                            int photoID_Background, int photoID_Totem, 
                            long dailyBonusLastDate, int dailyBonusTimes,

                            People[] people, 
                            HouseDynamicInfoObject[] houses, DinoZooInfoObject[] dinoZoos, 
                            DinoDynamicInfoObject[] dinos, Discovery[] discoveries, 
                            ItemInfoObject[] backpack, SoulBoneInfoObject[] soulBoneBackPack, 
                            SoulBoneSet[] soulBoneSetList, 
                            BlessingDynamicInfoObject[] blessings,
                            EvoItemProductionInfo[] evoItemProductionInfo, int[] pveProgress,
                            long lastRaidDefTime, long lastRankDefTime, Dictionary<int, ProduceData> produceData,

                            int arenaPoint, int arenaRank, long arenaRankTime,
                            int arenaAttackerDinoId, int arenaDefenderDinoId)
    {
        init(memberID, plus,
			country, receiveFriendlyPoint, devoteBandSkillByCoin,
			coin, vaultLimit, friendlyPoint,
            summonPoint, soulGem, clover,
            bandPoint, freebieToken, hocPoint,
            meat, grass, fish,
            shell, wood, stone,
            honey, dinoLimit, gachaCounter,
            pvpRaidTimes, pvpRaidLastAddTime, 
            pvpRankTimes, pvpRankLastAddTime, 
            pvpChestCount, profitSPstartTime, profitSP,
            tribalLevel, tribalExp, rank, rankGroup, 
            photoID_Background, photoID_Totem, 
            dailyBonusLastDate, dailyBonusTimes,
            people, houses, dinoZoos, dinos, discoveries,
            backpack, soulBoneBackPack, soulBoneSetList, blessings,
            evoItemProductionInfo, pveProgress,
            lastRaidDefTime, lastRankDefTime, produceData,
            arenaPoint, arenaRank, arenaRankTime,
            arenaAttackerDinoId, arenaDefenderDinoId);

    }

    //For deep copy
    public TribalInfoObject(TribalInfoObject other)
    {
        // Flattens the dictionary to an array because init takes an array and rebuilds the
        // dictionary keyed by each entry's id.
        EvoItemProductionInfo[] evoInfos = new EvoItemProductionInfo[other.evoItemProductionInfos.Count];
        int evoIndex = 0;
        foreach (KeyValuePair<int, EvoItemProductionInfo> pair in other.evoItemProductionInfos)
        {
            evoInfos[evoIndex] = pair.Value;
            evoIndex++;
        }
        // The lists and produceDataList are copied into new ones, so adding or removing entries on
        // this copy leaves the other object's collections unchanged.
        init(other.memberID, other.plus,
             other.country, other.receiveFriendlyPoint, other.devoteBandSkillByCoin, 
             other.coin, other.vaultLimitLv, other.friendlyPoint,
             other.summonPoint, other.soulGem, other.clover, 
             other.bandPoint, other.freebieToken, other.hocPoint, 
             other.meat, other.grass, other.fish,
             other.shell, other.wood, other.stone,
             other.honey, other.dinoLimit, other.gachaCounter,
             other.pvpRaidTimes, other.pvpRaidLastAddTime, 
             other.pvpRankTimes, other.pvpRankLastAddTime,
             other.pvpChestCount, other.profitSPstartTime, other.profitSP, 
             other.tribalLevel, other.tribalExp, other.rank, other.rankGroup, 
             other.photoID_Background, other.photoID_Totem,
             other.dailyBonusLastDate, other.dailyBonusTimes,
             other.people.ToArray(),
             other.houses.ToArray(), other.dinoZoos.ToArray(),
             other.dinos.ToArray(), other.discovery.ToArray(),
             other.backpack.ToArray(), other.soulBoneBackPack.ToArray(), 
             other.soulBoneSetList.ToArray(), other.blessings.ToArray(),
             evoInfos, other.pveProgress.ToArray(),
             other.lastRaidDefTime,other.lastRankDefTime,new Dictionary<int, ProduceData>(other.produceDataList),
             other.arenaPoint, other.arenaRank,other.arenaRankTime,
             other.arenaAttackerDinoId, other.arenaDefenderDinoId);
    }

    /// <summary>
    /// Parse a JSON from a packet.
    /// </summary>
    /// <param name="json">A JSON which encodes a TribalInfoObject.</param>
    public TribalInfoObject(JsonData json)
    {
        // Each collection below follows the same pattern: a zero-length array when its key is
        // missing, otherwise one object per JSON element in order. This lets init loop without
        // null checks.
        People[] communicationPeople;
        if (json.Contains("people"))
        {
            communicationPeople = new People[json["people"].Count];
            for (int i = 0; i < json["people"].Count; i++)
            {
                // this is passed to each person before init has run, so at that moment this
                // object's scalars are defaults and its lists are empty.
                communicationPeople[i] = new People(new People.Data(json["people"][i]), this, null, null);
            }
        }
        else
        {
            // A missing key yields an empty array rather than null, because init calls AddRange
            // and reads Length on every array.
            communicationPeople = new People[0];
        }

        HouseDynamicInfoObject[] communicationHouses;
        if (json.Contains("houses"))
        {
            communicationHouses = new HouseDynamicInfoObject[json["houses"].Count];
            for (int i = 0; i < json["houses"].Count; i++)
            {
                communicationHouses[i] = new HouseDynamicInfoObject(json["houses"][i]);
            }
        }
        else
        {
            communicationHouses = new HouseDynamicInfoObject[0];
        }
        
        DinoZooInfoObject[] communicationDinoZoos;
        if (json.Contains("dinoZoos"))
        {
            communicationDinoZoos = new DinoZooInfoObject[json["dinoZoos"].Count];
            for (int i = 0; i < json["dinoZoos"].Count; i++)
            {
                communicationDinoZoos[i] = new DinoZooInfoObject(json["dinoZoos"][i]);
            }
        }
        else
        {
            communicationDinoZoos = new DinoZooInfoObject[0];
        }
        
        DinoDynamicInfoObject[] communicationDinos;
        if (json.Contains("dinos"))
        {
            communicationDinos = new DinoDynamicInfoObject[json["dinos"].Count];
            for (int i = 0; i < json["dinos"].Count; i++)
            {
                communicationDinos[i] = new DinoDynamicInfoObject(json["dinos"][i]);
            }
        }
        else
        {
            communicationDinos = new DinoDynamicInfoObject[0];
        }
        
        Discovery[] communicationDiscoveries;
        if (json.Contains("discovery"))
        {
            communicationDiscoveries = new Discovery[json["discovery"].Count];
            for (int i = 0; i < json["discovery"].Count; i++)
            {
                communicationDiscoveries[i] = new Discovery(json["discovery"][i]);
            }
        }
        else
        {
            communicationDiscoveries = new Discovery[0];
        }
        
        ItemInfoObject[] communicationBackpack;
        if (json.Contains("backpack"))
        {
            communicationBackpack = new ItemInfoObject[json["backpack"].Count];
            for (int i = 0; i < json["backpack"].Count; i++)
            {
                communicationBackpack[i] = new ItemInfoObject(json["backpack"][i]);
            }
        }
        else
        {
            communicationBackpack = new ItemInfoObject[0];
        }
        
        // Here the JSON key "soulBones" differs from the field name soulBoneBackPack.
        SoulBoneInfoObject[] communicationSoulBoneBackPack;
        if (json.Contains("soulBones"))
        {
            communicationSoulBoneBackPack = new SoulBoneInfoObject[json["soulBones"].Count];
            for (int i = 0; i < json["soulBones"].Count; i++)
            {
                communicationSoulBoneBackPack[i] = new SoulBoneInfoObject(json["soulBones"][i]);
            }
        }
        else
        {
            communicationSoulBoneBackPack = new SoulBoneInfoObject[0];
        }
        
        // Read from "soulBoneSets". Linking each set to the soul bones happens later, in init.
        SoulBoneSet[] communicationSoulBoneSetList;
        if (json.Contains("soulBoneSets"))
        {
            communicationSoulBoneSetList = new SoulBoneSet[json["soulBoneSets"].Count];
            for (int i = 0; i < json["soulBoneSets"].Count; i++)
            {
                communicationSoulBoneSetList[i] = new SoulBoneSet(json["soulBoneSets"][i]);
            }
        }
        else
        {
            communicationSoulBoneSetList = new SoulBoneSet[0];
        }
        
        BlessingDynamicInfoObject[] communicationBlessings;
        if (json.Contains("blessings"))
        {
            communicationBlessings = new BlessingDynamicInfoObject[json["blessings"].Count];
            for (int i = 0; i < json["blessings"].Count; i++)
            {
                communicationBlessings[i] = new BlessingDynamicInfoObject(json["blessings"][i]);
            }
        }
        else
        {
            communicationBlessings = new BlessingDynamicInfoObject[0];
        }
        
        // Read from "evoItem". init adds these to a dictionary by id, where Dictionary.Add throws
        // on a repeated id.
        EvoItemProductionInfo[] communicationEvoItemProductionInfos;
        if (json.Contains("evoItem"))
        {
            communicationEvoItemProductionInfos = new EvoItemProductionInfo[json["evoItem"].Count];
            for (int i = 0; i < json["evoItem"].Count; i++)
            {
                communicationEvoItemProductionInfos[i] = new EvoItemProductionInfo(json["evoItem"][i]);
            }
        }
        else
        {
            communicationEvoItemProductionInfos = new EvoItemProductionInfo[0];
        }

        // These start at 0, so a packet without dailyLogin gives 0. A dailyLogin object missing a
        // field gives -1 for that field.
        long dailyBonusLastDate = 0;
        int dailyBonusTimes = 0;
        if (json.Contains("dailyLogin"))
        {
            JsonData dailyLogin = json["dailyLogin"];
            dailyBonusLastDate = JsonToValue.Long(dailyLogin, "receiveTime", -1);
            dailyBonusTimes = JsonToValue.Int(dailyLogin, "num", -1);
        }

        #region 大關表流水號
        // Falls back to an empty array when "pveStages" is missing.
        int[] communicationPveStage = JsonToValue.IntArray(json, "pveStages", new int[0]); 
        #endregion

        #region 生產狀態集合
        // The map is built here, not in init, because it is keyed by the produceId field inside
        // each element.
        Dictionary<int, ProduceData> communcationprodData = new Dictionary<int, ProduceData>();
        if (json.Contains("produceResource"))
        {
            for (int index = 0; index < json["produceResource"].Count; index++)
            {
                // An element without produceId gets key -1. Dictionary.Add throws
                // ArgumentException on a repeated key, so two such elements, or two with the same
                // id, make the constructor throw.
                int produceId = JsonToValue.Int(json["produceResource"][index], "produceId", -1);
                communcationprodData.Add(produceId, new ProduceData(json["produceResource"][index]));
            }
        }
        #endregion

        // The argument order must match init's parameter list exactly, since many neighbouring
        // parameters share the type int. For example, gachaCounter comes from "soulGemNum" and
        // photoID_Totem from "totem".
        init(JsonToValue.Long(json, "memberId", -1),
             JsonToValue.Bool(json, "plus", false),
             JsonToValue.Int(json, "country", -1),
             JsonToValue.Int(json, "receiveFriendlyPoint", -1), 
             JsonToValue.Int(json, "devoteBandSkillByCoin", -1),
             JsonToValue.Int(json, "coin", -1),
             JsonToValue.Int(json, "vaultLimitLv", -1),
             JsonToValue.Int(json, "friendlyPoint", -1),
             JsonToValue.Int(json, "summonPoint", -1),
             JsonToValue.Int(json, "soulGem", -1),
             JsonToValue.Int(json, "clover", -1),
             JsonToValue.Int(json, "bandPoint", -1),
             JsonToValue.Int(json, "freebieToken", -1),
             JsonToValue.Int(json, "hocPoint", -1),
             JsonToValue.Int(json, "meat", -1),
             JsonToValue.Int(json, "grass", -1),
             JsonToValue.Int(json, "fish", -1),
             JsonToValue.Int(json, "shell", -1),
             JsonToValue.Int(json, "wood", -1),
             JsonToValue.Int(json, "stone", -1),
             JsonToValue.Int(json, "honey", -1),
             JsonToValue.Int(json, "dinoLimit", -1),
             JsonToValue.Int(json, "soulGemNum", -1),
             JsonToValue.Int(json, "pvpRaidNum", -1),
             JsonToValue.Long(json, "pvpRaidNumLastAddTime", -1),
             JsonToValue.Int(json, "pvpRankNum", -1),
             JsonToValue.Long(json, "pvpRankNumLastAddTime", -1),
             JsonToValue.Int(json, "pvpChestCount", -1),
             JsonToValue.Long(json, "profitSpStartTime", -1),
             JsonToValue.Int(json, "profitSp", -1),
             JsonToValue.Int(json, "tribalLevel", -1),
             JsonToValue.Int(json, "tribalExp", -1),
             JsonToValue.Int(json, "rank", -1),
             JsonToValue.Int(json, "rankGroup", -1),
             JsonToValue.Int(json, "photoID_Background", -1),
             JsonToValue.Int(json, "totem", -1),
             dailyBonusLastDate,dailyBonusTimes,
             communicationPeople,
             communicationHouses,
             communicationDinoZoos,
             communicationDinos,
             communicationDiscoveries,
             communicationBackpack,
             communicationSoulBoneBackPack,
             communicationSoulBoneSetList,
             communicationBlessings,
             communicationEvoItemProductionInfos,
             communicationPveStage,
             JsonToValue.Long(json,"lastRaidDefTime",-1),
             JsonToValue.Long(json,"lastRankDefTime",-1),
             communcationprodData,
             JsonToValue.Int(json, "arenaPoint", -1),
             JsonToValue.Int(json, "arenaRank", -1),
             JsonToValue.Long(json, "arenaRankTime", -1),
             JsonToValue.Int(json, "arenaAttackerDinoId", -1),
             JsonToValue.Int(json, "arenaDefenderDinoId", -1));

        // Runs after init, so these values are appended to the list init left empty. A double such
        // as 2.5 stays 2.5f, and a whole number such as 3 is cast to int and then widened to 3.0f.
        if (json.Contains("ghostfires"))
            foreach (JsonData x in json["ghostfires"])
                ghostfires.Add(x.IsDouble ? (float)(double)x : (int)x);
        // When the object is absent, the lookup receives null instead of indexing a missing key.
        // false is supplied as the fallback.
        hocMemberInfo.isReceived = JsonToValue.Bool(json.Contains("hocMemberInfo") ? json["hocMemberInfo"] : null, "isReceived", false);
    }

    /// <summary>
    /// The single place that fills this object. Each constructor except the parameterless one calls
    /// it exactly once. Lists are appended with AddRange, so they are expected to be empty on
    /// entry. Scalars are assigned first, then collections, then the cross-links that depend on
    /// people, houses, dinos and soul bones already being present.
    /// </summary>
    void init(long memberID, bool plus, 
              int country, int receiveFriendlyPoint, int devoteBandSkillByCoin, 
              int coin, int vaultLimitLv, int friendlyPoint, 
              int summonPoint, int soulGem, int clover,
              int bandPoint, int freebieToken, int hocPoint,
              int meat, int grass, int fish, 
              int shell, int wood, int stone,
              int honey, int dinoLimit, int gachaCounter,
              int pvpRaidTimes, long pvpRaidLastAddTime, 
              int pvpRankTimes, long pvpRankLastAddTime,
              int pvpChestCount, long profitSPstartTime, int profitSP,
              int tribalLevel, int tribalExp, int rank,int rankGroup, 
              int photoID_Background, int photoID_Totem,
              long dailyBonusLastDate, int dailyBonusTimes,
              People[] people,
              HouseDynamicInfoObject[] houses, DinoZooInfoObject[] dinoZoos,
              DinoDynamicInfoObject[] dinos, Discovery[] discoveries,
              ItemInfoObject[] backpack, SoulBoneInfoObject[] soulBoneBackPack,
              SoulBoneSet[] soulBoneSetList, BlessingDynamicInfoObject[] blessings,
              EvoItemProductionInfo[] evoItemProductionInfo, int[] pveProgress,
              long lastRaidDefTime, long lastRankDefTime, Dictionary<int, ProduceData> produceData,
              int arenaPoint, int arenaRank, long arenaRankTime,
              int arenaAttackerDinoId, int arenaDefenderDinoId)
    {
        this.memberID = memberID;
        this.plus = plus;

        this.country = country;
        this.coin = coin;
        this.vaultLimitLv = vaultLimitLv;
        this.friendlyPoint = friendlyPoint;
        this.summonPoint = summonPoint;
        this.soulGem = soulGem;
        this.clover = clover;
        this.bandPoint = bandPoint;
        this.freebieToken = freebieToken;
        this.hocPoint = hocPoint;
        this.meat = meat;
        this.grass = grass;
        this.fish = fish;
        this.shell = shell;
        this.wood = wood;
        this.stone = stone;
        this.honey = honey;
        this.dinoLimit = dinoLimit;
        this.gachaCounter = gachaCounter;
        this.pvpRaidTimes = pvpRaidTimes;
        this.pvpRaidLastAddTime = pvpRaidLastAddTime;
        this.pvpRankTimes = pvpRankTimes;
        this.pvpRankLastAddTime = pvpRankLastAddTime;
        this.pvpChestCount = pvpChestCount;
        this.profitSPstartTime = profitSPstartTime;
        this.profitSP = profitSP;
        this.tribalLevel = tribalLevel;
        this.tribalExp = tribalExp;
        this.rank = rank;
        this.rankGroup = rankGroup;
        this.photoID_Background = photoID_Background;
        this.photoID_Totem = photoID_Totem;
        this.receiveFriendlyPoint = receiveFriendlyPoint;
        this.devoteBandSkillByCoin = devoteBandSkillByCoin;

        this.dailyBonusLastDate = dailyBonusLastDate;
        this.dailyBonusTimes = dailyBonusTimes;

        // people must be added before the house and dino linking further down, because both search
        // this.people.
        this.people.AddRange(people);
        this.houses.AddRange(houses);
        this.dinoZoos.AddRange(dinoZoos);
        this.dinos.AddRange(dinos);
        this.discovery.AddRange(discoveries);
        this.backpack.AddRange(backpack);
        this.soulBoneBackPack.AddRange(soulBoneBackPack);
        this.soulBoneSetList.AddRange(soulBoneSetList);
        // Uses the same index into this.soulBoneSetList and the argument array. That only lines up
        // because the list was empty before the AddRange just above.
        for(int index = 0;index < soulBoneSetList.Length;index ++)
        {
            // Each set receives the whole soul bone list, which was already filled at the previous
            // step.
            this.soulBoneSetList[index].setSoulBoneInfos(this.soulBoneBackPack);
        }
        this.blessings.AddRange(blessings);
        // Keys come from each entry's id. A duplicate id throws ArgumentException partway through
        // init.
        for (int i = 0; i < evoItemProductionInfo.Length; i++)
        {
            evoItemProductionInfos.Add(evoItemProductionInfo[i].id, evoItemProductionInfo[i]);
        }

        this.pveProgress.AddRange(pveProgress);

        this.lastRaidDefTime = lastRaidDefTime;
        this.lastRankDefTime = lastRankDefTime;
        // Assigned by reference, so changes made through this field also appear in the dictionary
        // the caller passed.
        this.produceDataList = produceData;
        // 집의 사람 목록으로 각 사람이 사는 집
        foreach (HouseDynamicInfoObject house in houses)
            foreach (int peopleId in house.peopleInHouse)
            {
                // A linear search by id. Ids with no matching person are skipped silently. If a
                // person is listed in several houses, the house visited last becomes livedHouse.
                People dweller = this.people.Find(x => x.id == peopleId);
                if (dweller != null)
                    dweller.livedHouse = house;
            }

        // Links every dino to the villagers it lists. The loop also writes into equipPeopleIds, so
        // it edits the dino objects themselves.
        foreach (DinoDynamicInfoObject dino in dinos)
        {
            for (int i = 0; i < dino.equipPeopleIds.Count; i++)
            {
                // Ids of 0 or less are treated as empty slots and left as they are.
                if (dino.equipPeopleIds[i] > 0)
                {
                    People orgVillager = this.people.Find(x => x.id == dino.equipPeopleIds[i]);
                    if (orgVillager == null)
                    {
                        Debug.LogWarning("TribalInfoObject: Villager with ID" + dino.equipPeopleIds[i] + " (on Dino#" + dino.id + ") not found.");
                        // The slot is set to -1 in the dino object itself. The copy constructor
                        // shares dino objects with its source, so this change shows there too.
                        dino.equipPeopleIds[i] = -1;
                    }
                    else
                    {
                        // Tells the found villager about this dino. The call lives on People.
                        orgVillager.updateDino(dino);
                    }
                }
            }
        }

        this.arenaPoint = arenaPoint;
        this.arenaRank = arenaRank;
        this.arenaRankTime = arenaRankTime;
        this.arenaAttackerDinoId = arenaAttackerDinoId;
        this.arenaDefenderDinoId = arenaDefenderDinoId;
    }

    /// <summary>
    /// Covert to a JSON to transport and save.
    /// </summary>
    public JsonData ToObject()
    {
        // Each key here matches the key the JSON constructor reads, including the renamed ones, so
        // parsing this output recreates the same scalar values.
        JsonData data = new JsonData();
        data["memberId"] = memberID;
        data["plus"] = plus;

        data["country"] = country;
        data["receiveFriendlyPoint"] = receiveFriendlyPoint;
        data["devoteBandSkillByCoin"] = devoteBandSkillByCoin;
        data["coin"] = coin;
        data["vaultLimitLv"] = vaultLimitLv;
        data["friendlyPoint"] = friendlyPoint;
        data["summonPoint"] = summonPoint;
        data["soulGem"] = soulGem;
        data["clover"] = clover;
        data["bandPoint"] = bandPoint;
        data["freebieToken"] = freebieToken;
        data["hocPoint"] = hocPoint;
        data["meat"] = meat;
        data["grass"] = grass;
        data["fish"] = fish;
        data["shell"] = shell;
        data["wood"] = wood;
        data["stone"] = stone;
        data["honey"] = honey;
        data["dinoLimit"] = dinoLimit;
        // Written under "soulGemNum" to match the key the JSON constructor reads gachaCounter
        // from.
        data["soulGemNum"] = gachaCounter;
        data["pvpRaidNum"] = pvpRaidTimes;
        data["pvpRaidNumLastAddTime"] = pvpRaidLastAddTime;
        data["pvpRankNum"] = pvpRankTimes;
        data["pvpRankNumLastAddTime"] = pvpRankLastAddTime;
        data["pvpChestCount"] = pvpChestCount;
        data["profitSpStartTime"] = profitSPstartTime;
        data["profitSp"] = profitSP;
        data["tribalLevel"] = tribalLevel;
        data["tribalExp"] = tribalExp;
        data["rank"] = rank;
        data["rankGroup"] = rankGroup;
        data["photoID_Background"] = photoID_Background;
        data["totem"] = photoID_Totem;
        // dailyLogin is always written as a nested object with both fields, even when they hold 0
        // or -1.
        data["dailyLogin"] = new JsonData();
        data["dailyLogin"]["receiveTime"] = dailyBonusLastDate;
        data["dailyLogin"]["num"] = dailyBonusTimes;

        // An empty List<int> serialized and parsed back gives a JsonData typed as an array. This
        // way an empty collection is written as [] rather than as an untyped JsonData that has had
        // nothing added to it.
        List<int> emptyList = new List<int>();
        string emptyJson = JsonMapper.ToJson(emptyList);
        if (people.Count == 0)
        {
            data["people"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            // A new JsonData becomes an array on its first Add, which is why this branch is only
            // used when the collection has entries.
            data["people"] = new JsonData();
            foreach (People p in people)
            {
				data["people"].Add(p.ToObject());
            }
        }
        
        if (houses.Count == 0)
        {
            data["houses"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["houses"] = new JsonData();
            foreach (HouseDynamicInfoObject i in houses)
            {
                data["houses"].Add(i.ToObject());
            }
        }
        
        if (dinoZoos.Count == 0)
        {
            data["dinoZoos"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["dinoZoos"] = new JsonData();
            foreach (DinoZooInfoObject i in dinoZoos)
            {
                data["dinoZoos"].Add(i.ToObject());
            }
        }
        
        if (dinos.Count == 0)
        {
            data["dinos"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["dinos"] = new JsonData();
            foreach (DinoDynamicInfoObject i in dinos)
            {
                data["dinos"].Add(i.ToObject());
            }
        }

        if (discovery.Count == 0)
        {
            data["discovery"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["discovery"] = new JsonData();
            foreach (Discovery i in discovery)
            {
                data["discovery"].Add(i.ToObject());
            }
        }
        
        if (backpack.Count == 0)
        {
            data["backpack"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["backpack"] = new JsonData();
            foreach (ItemInfoObject i in backpack)
            {
                data["backpack"].Add(i.ToObject());
            }
        }

        // Written as "soulBones" to match the key the JSON constructor reads.
        if (soulBoneBackPack.Count == 0)
        {
            data["soulBones"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["soulBones"] = new JsonData();
            foreach (SoulBoneInfoObject i in soulBoneBackPack)
            {
                data["soulBones"].Add(i.ToObject());
            }
        }

        if (soulBoneSetList.Count == 0)
        {
            data["soulBoneSets"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["soulBoneSets"] = new JsonData();
            foreach (SoulBoneSet i in soulBoneSetList)
            {
                data["soulBoneSets"].Add(i.ToObject());
            }
        }

        if (blessings.Count == 0)
        {
            data["blessings"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["blessings"] = new JsonData();
            foreach (BlessingDynamicInfoObject i in blessings)
            {
                data["blessings"].Add(i.ToObject());
            }
        }

        // Only the values are written. The int keys are rebuilt from each entry's id when parsed.
        if (evoItemProductionInfos.Count == 0)
        {
            data["evoItem"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["evoItem"] = new JsonData();
            foreach (KeyValuePair<int, EvoItemProductionInfo> pair in evoItemProductionInfos)
            {
                data["evoItem"].Add(pair.Value.ToObject());
            }
        }

        // Converting the list of ints to text and back yields an array JsonData, which also covers
        // the empty case without a branch.
        string pveProgressJson = JsonMapper.ToJson(pveProgress);
        data["pveStages"] = JsonMapper.ToObject(new JsonReader(pveProgressJson));

        data["lastRaidDefTime"] = lastRaidDefTime;
        data["lastRankDefTime"] = lastRankDefTime;

        // Only values are written. The JSON constructor rebuilds the keys from each element's
        // produceId field.
        if (produceDataList.Count == 0)
        {
            data["produceResource"] = JsonMapper.ToObject(new JsonReader(emptyJson));
        }
        else
        {
            data["produceResource"] = new JsonData();
            foreach (KeyValuePair<int, ProduceData> pair in produceDataList)
            {
                data["produceResource"].Add(pair.Value.ToObject());
            }
        }

        data["arenaPoint"] = arenaPoint;
        data["arenaRank"] = arenaRank;
        data["arenaRankTime"] = arenaRankTime;
        data["arenaAttackerDinoId"] = arenaAttackerDinoId;
        data["arenaDefenderDinoId"] = arenaDefenderDinoId;

        // Uses the same text round-trip as pveStages, so an empty list is written as an empty
        // array.
        data["ghostfires"] = JsonMapper.ToObject(new JsonReader(JsonMapper.ToJson(ghostfires)));
        // Only isReceived is written, mirroring the single field the JSON constructor reads back.
        data["hocMemberInfo"] = new JsonData();
        data["hocMemberInfo"]["isReceived"] = hocMemberInfo.isReceived;
        return data;
    }

    #region STATIC METHODS

    /// <summary>
    /// Counts houses whose type is not 5, 6 or 9 and whose profitType is not 6. For example, houses
    /// with types 1, 5 and 11 and no profitType of 6 give 2.
    /// </summary>
    public static int houseCount(TribalInfoObject target)
    {
        int count = 0;

        foreach (HouseDynamicInfoObject house in target.houses)
        {
            // Each excluding test skips the house before it is counted, so a house matching
            // several tests is still skipped only once.
            if (house.type == 6) continue; 
            if (house.type == 5) continue; 
            if (house.type == 9) continue; 
            if (house.profitType == 6) continue; 
            count += 1;
        }

        return count;
    }

    /// <summary>
    /// Counts houses of types 1 to 4. A house has a single type, so each adds at most one. This
    /// uses a different rule from getTowerCount below, which checks positionID instead of type.
    /// </summary>
    public static int towerCount(TribalInfoObject target)
    {
        int count = 0;
        foreach (HouseDynamicInfoObject house in target.houses)
        {
            if (house.type == 2) count += 1;
            if (house.type == 3) count += 1;
            if (house.type == 1) count += 1;
            if (house.type == 4) count += 1;
        }
        return count;
    }

    /// <summary>
    /// Only the first blessing whose configured type matches is used. Every blessing id must exist
    /// in dbManager.blessingSettings, or the lookup fails. When nothing matches, the result is
    /// defaultValue.
    /// </summary>
    public static float getBlessingParameter(TribalInfoObject target, DatabaseManager dbManager, DatabaseManager.BlessingEffect type, int paramID = 0, float defaultValue = 0)
    {
        float result = defaultValue;
        // Finds the first blessing in list order whose configured type equals type. Later matches
        // are ignored.
        BlessingDynamicInfoObject buff = target.blessings.Find(x => dbManager.blessingSettings[x.id].type == type);
        if (buff != null)
        {
            // paramID indexes the parameter array of the matched blessing's settings, so it must
            // be within that array's length.
            result = dbManager.blessingSettings[buff.id].parameter[paramID];
        }
        return result;
    }

    /// <summary>
    /// Swap a dino in a team to the first member.
    /// </summary>
    /// <param name="dinos">A team.</param>
    /// <param name="targetID">The ID of the dino selected.</param>
    public static void swapDinoToFirst(List<DinoDynamicInfoObject> dinos, int targetID)
    {
        // FindIndex returns -1 when no dino has targetID, and 0 when it is already first. Neither
        // case changes the list.
        int targetIndex = dinos.FindIndex(x => x.id == targetID);
        if (targetIndex >= 1)
        {
            // A swap, not a move: for ids [7, 3, 9] and target 9 the result is [9, 3, 7], so the
            // old first dino takes the target's place.
            DinoDynamicInfoObject temp = dinos[0];
            dinos[0] = dinos[targetIndex];
            dinos[targetIndex] = temp;
        }
    }

    #endregion

    #region DYNAMIC METHODS

    /// <summary>
    /// True as soon as one backpack item has a type from 1000 to 1999 and an amount of at least
    /// dinoPiecesToDinoRate. For example, with a rate of 50, type 1004 with amount 50 returns true,
    /// while type 2000 never counts.
    /// </summary>
    public bool isCraftDinosAvaliable(DatabaseManager dbManager)
    {
        foreach (ItemInfoObject item in backpack)
        {
            if (1000 <= item.type && item.type < 2000 && item.amount >= dbManager.dinoPiecesToDinoRate)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scans every production entry without stopping early. It returns true if any entry whose key
    /// passes isInHealingShrine has this peopleID.
    /// </summary>
    public bool isHealingSomeone(int peopleID)
    {
        bool result = false;
        foreach (KeyValuePair<int, ProduceData> produceData in produceDataList)
        {
            if (isInHealingShrine(produceData.Key))
            {
                if (produceData.Value.peopleID == peopleID)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Uses integer division, so ids 140 to 149 give 14 and return true, while 139 and 150 do not.
    /// </summary>
    public static bool isInHealingShrine(int produceID)
    {
        return (produceID / 10 == 14);
    }

    /// <summary>
    /// Reads the limit from the runtime DatabaseManager on every call.
    /// </summary>
    public void addFriendlyPoint(int amount)
    {
        DatabaseManager dbm = DatabaseManager.getRuntime();
        int limit = dbm.receiveFriendlyPointLimitPerDay;

        // Reaching the limit exactly also takes this branch. For example, with a limit of 100, 90
        // already received and an amount of 10, the full 10 is credited and the warning still
        // shows.
        if (receiveFriendlyPoint + amount >= limit)
        {
            // Credits only what is left under the limit. With a limit of 100, 90 received and an
            // amount of 20, both counters rise by 10 and receiveFriendlyPoint ends at 100.
            int validAmount = limit - receiveFriendlyPoint;
            receiveFriendlyPoint += validAmount;
            friendlyPoint += validAmount;
            // The dialog runs as a coroutine on the DatabaseManager, because this plain class
            // cannot start coroutines itself. addFriendlyPoint returns before the dialog is
            // closed.
            dbm.StartCoroutine(warnFriendlyPointMax(dbm));
        }
        else
        {
            receiveFriendlyPoint += amount;
            friendlyPoint += amount;
        }
    }

    /// <summary>
    /// Shows the localized "friendlyPoint"/"Max" confirm dialog and finishes when that dialog's
    /// coroutine finishes.
    /// </summary>
    IEnumerator warnFriendlyPointMax(DatabaseManager dbm)
    {
        //[今日獲得友情點已達上限]
        yield return dbm.StartCoroutine(SystemDialog.confirmDialog(dbm.localeString("dialogs", "friendlyPoint", "Max"), ""));
    }

    /// <summary>
    /// Counts houses with a positionID above 0, whatever their type. It can therefore differ from
    /// towerCount, which counts types 1 to 4.
    /// </summary>
    public int getTowerCount()
    {
        int towerCount = 0;
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].positionID > 0)
            {
                towerCount++;
            }
        }
        return towerCount;
    }

    /// <summary>
    /// Sums weighted parts and floors once at the end. getDefensePoint is already floored before
    /// its weight-free addition. For example, defense 104, plus 3 zoos times 10, plus other parts
    /// totalling 12.6, gives 146.6, which floors to 146.
    /// </summary>
    public int getConstructionPoint()
    {
        DatabaseManager dbManager = DatabaseManager.getRuntime();
        float result = 0;

        result += getDefensePoint(); // 防衛力
        result += getDinoZooCount() * dbManager.tribalConstructionValueDinoZooCountWeight; // 恐龍圈
        result += getProduceLivingAreas() * dbManager.tribalConstructionValueWorkerLiveAreaWeight; // 生產建築居住區
        result += getTowerLivingAreas() * dbManager.tribalConstructionValueDefenderLiveAreaWeight;
        result += getBarrackLivingAreas() * dbManager.tribalConstructionValueAttackerLiveAreaWeight;

        // FloorToInt rounds toward negative infinity, so a negative total such as -0.5 becomes -1.
        return Mathf.FloorToInt(result);
    }
    
    /// <summary>
    /// For example, tower levels 10 × 2.5, HP 500 × 0.1, DPS 40 × 0.5 and soul levels 6 × 1.5 give
    /// 25 + 50 + 20 + 9 = 104.
    /// </summary>
    public int getDefensePoint()
    {
        DatabaseManager dbManager = DatabaseManager.getRuntime();
        float result = 0;
        result += getTowerLevels() * dbManager.tribalDefenseValueHouseLevelWeight;
        // Element 0 holds the summed HP and element 1 the summed DPS of the defenders.
        int[] villagerStatus = getDefensingVallagerStatus();
        result += villagerStatus[0] * dbManager.tribalDefenseValuePeopleHpWeight;
        result += villagerStatus[1] * dbManager.tribalDefenseValuePeopleDpsWeight;
        result += getTowerDinoSoulLevels() * dbManager.tribalDefenseValueHouseEquipSoulLevelWeight;
        return Mathf.FloorToInt(result);
    }

    /// <summary>
    /// Adds level for houses of types 1 to 4 only, the same type set used by towerCount and the
    /// other tower helpers.
    /// </summary>
    public int getTowerLevels()
    {
        int total = 0;
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].type == 2 ||houses[i].type == 1 ||houses[i].type == 3 ||houses[i].type == 4)
            {
                total += houses[i].level;
            }
        }
        return total;
    }

    /// <summary>
    /// Goes through each tower's defendedAreaPeopleSequence. A person listed in two slots or two
    /// towers is counted each time.
    /// </summary>
    public int[] getDefensingVallagerStatus()
    {
        int[] result = new int[2];
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].type == 2 ||houses[i].type == 1 ||houses[i].type == 3 ||houses[i].type == 4)
            {
                for (int j = 0; j < houses[i].defendedAreaPeopleSequence.Count; j++)
                {
                    if (houses[i].defendedAreaPeopleSequence[j] > 0)
                    {
                        // Ids of 0 or less are skipped above, and ids with no matching person add
                        // nothing.
                        People p = people.Find(x => x.id == houses[i].defendedAreaPeopleSequence[j]);
                        if (p != null)
                        {
                            result[0] += p.hp;
                            result[1] += p.dps;
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Sums soulLevel over the dinos equipped in towers of types 1 to 4. Empty slots and unknown
    /// ids add nothing, and a dino listed twice counts twice.
    /// </summary>
    public int getTowerDinoSoulLevels()
    {
        int total = 0;
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].type == 2 ||houses[i].type == 1 ||houses[i].type == 3 ||houses[i].type == 4)
            {
                for (int j = 0; j < houses[i].equipDinoIds.Count; j++)
                {
                    if (houses[i].equipDinoIds[j] > 0)
                    {
                        DinoDynamicInfoObject d = dinos.Find(x => x.id == houses[i].equipDinoIds[j]);
                        if (d != null)
                        {
                            total += d.soulLevel;
                        }
                    }
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Every zoo counts the same, whatever its contents.
    /// </summary>
    public int getDinoZooCount()
    {
        return dinoZoos.Count;
    }

    /// <summary>
    /// Adds livingAreaSize for houses of types 11, 12 and 13.
    /// </summary>
    public int getProduceLivingAreas()
    {
        int total = 0;
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].type == 13 || houses[i].type == 11 ||houses[i].type == 12)
            {
                total += houses[i].livingAreaSize;
            }
        }
        return total;
    }

    /// <summary>
    /// Adds livingAreaSize for houses of types 1 to 4.
    /// </summary>
    public int getTowerLivingAreas()
    {
        int total = 0;
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].type == 2 ||houses[i].type == 1 ||houses[i].type == 3 ||houses[i].type == 4)
            {
                total += houses[i].livingAreaSize;
            }
        }
        return total;
    }

    /// <summary>
    /// Returns the living area of the first house of type 10 only. Any later houses of that type
    /// are ignored, and the result is 0 when there is none.
    /// </summary>
    public int getBarrackLivingAreas()
    {
        for (int i = 0; i < houses.Count; i++)
        {
            if (houses[i].type == 10)
            {
                return houses[i].livingAreaSize;
            }
        }
        return 0;
    }

    #endregion
    #endregion
}
