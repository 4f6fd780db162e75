/*
 * Holds the fixed data for one producible item; every constructor except the empty one routes
 * through init, and the private setters keep the values read-only afterwards.
 */
using UnityEngine;
using System;
using LitJson;

[Serializable]
public class EvoItemStaticInfoObject
{
	/// <summary>
	/// Leaves every property at zero.
	/// </summary>
	public EvoItemStaticInfoObject()
	{
	}
	
	public EvoItemStaticInfoObject(int id, int amountPerProduction, int resourceType, int cost,
										int tribalLv, long productTime)
	{
		init (id, amountPerProduction, resourceType, cost, tribalLv, productTime);
	}
	
	public EvoItemStaticInfoObject(LitJson.JsonData json)
	{
		// Passes -1 as the fallback for each key, so the JSON keys must match these property names
		// exactly.
		init (JsonToValue.Int(json, "id", -1),
				JsonToValue.Int(json, "amountPerProduction", -1),
				JsonToValue.Int(json, "resourceType", -1),
				JsonToValue.Int(json, "cost", -1),
				JsonToValue.Int(json, "tribalLv", -1),
				JsonToValue.Long(json, "productTime", -1));
	}
	
	//properties
	public int id {get; private set;}
	public int amountPerProduction {get; private set;} 
	public int resourceType {get; private set;} 
	public int cost {get; private set;}
	public int tribalLv {get; private set;}
	public long productTime {get; private set;}	

    // methods
    private void init(int id, int amountPerProduction, int resourceType, int cost, int tribalLv, long productTime)
    {
		// Sets all six properties in one place, so both populating constructors stay consistent.
		this.id = id;
		this.amountPerProduction = amountPerProduction;
		this.resourceType = resourceType;
		this.cost = cost;
		this.tribalLv = tribalLv;
		this.productTime = productTime;
    }
}
