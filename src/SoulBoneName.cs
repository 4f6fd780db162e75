/// <summary>
/// The dino family a soul bone comes from (the server's classId).
/// </summary>
public enum SoulBoneName
{
	None = 0,
	All,
	Velociraptor,
	Carnotaurus,
	Dilophosaurus,
	Plateosaurus,
	Europasaurus,
	Huayangosaurus,
	Nanotyrannus,
	Austroraptor
}
