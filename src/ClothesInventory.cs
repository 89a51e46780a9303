/*
 * Builds five clothing catalogues (hair, face, shirts, legs, shoes) when the object wakes. Each
 * catalogue is parsed from a JSON text asset under Resources into a ClothArray. Every entry then
 * gets its sprite and extras from a category sprite folder, using the entry's name as the file
 * name. The single file field is reused for each asset in turn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System;
public class ClothesInventory : MonoBehaviour {
	TextAsset file; //Our json file.
	public ClothArray hair;
	public ClothArray face;
	public ClothArray shirts;
	public ClothArray legs;
	public ClothArray shoes;

	[Serializable]
	public class ClothArray
	{
		public Cloth[] cloths;
	}

	/// <summary>
	/// JsonUtility needs the Serializable attribute and public fields here; only name is used by
	/// Awake to pick sprites, and sprite and extras are overwritten after parsing.
	/// </summary>
	[Serializable]
	public class Cloth{
		public string name;
		public Sprite sprite;
		public Sprite[] extras;
		public int lvl;
	}
	


	

	void Awake()
	{
		// Resources.Load returns null for a missing asset, so a missing JSON file fails at
		// file.text and no later catalogue is built.
		file =  Resources.Load("JSON/HairData") as TextAsset;
		hair = JsonUtility.FromJson<ClothArray>(file.text); 
		for(var i = 0; i < hair.cloths.Length; i++)
		{
			hair.cloths[i].sprite = Resources.Load<Sprite>("sprites/Cabeca/"+hair.cloths[i].name);
			hair.cloths[i].extras = new Sprite[1];
			hair.cloths[i].extras[0] = Resources.Load<Sprite>("sprites/Cabeca/"+hair.cloths[i].name+"_Display");
		}
		file =  Resources.Load("JSON/FaceData") as TextAsset;
		face = JsonUtility.FromJson<ClothArray>(file.text); 
		for(var i = 0; i < face.cloths.Length; i++)
		{
			face.cloths[i].sprite = Resources.Load<Sprite>("sprites/Boneco/"+face.cloths[i].name);
			// Face entries get three extras in a fixed order: index 0 the _Display sprite, 1 the
			// name plus m, 2 the name plus p. Other categories get only the _Display sprite at
			// index 0.
			face.cloths[i].extras = new Sprite[3];
			face.cloths[i].extras[0] = Resources.Load<Sprite>("sprites/Boneco/"+face.cloths[i].name+"_Display");
			face.cloths[i].extras[1] = Resources.Load<Sprite>("sprites/Boneco/"+face.cloths[i].name+"m");
			face.cloths[i].extras[2] = Resources.Load<Sprite>("sprites/Boneco/"+face.cloths[i].name+"p");
		}
		file =  Resources.Load("JSON/ShirtsData") as TextAsset;
		shirts = JsonUtility.FromJson<ClothArray>(file.text); 
		for(var i = 0; i < shirts.cloths.Length; i++)
		{
			shirts.cloths[i].sprite = Resources.Load<Sprite>("sprites/Torso/"+shirts.cloths[i].name);
			shirts.cloths[i].extras = new Sprite[1];
			shirts.cloths[i].extras[0] = Resources.Load<Sprite>("sprites/Torso/"+shirts.cloths[i].name+"_Display");
		}
		file =  Resources.Load("JSON/LegsData") as TextAsset;
		legs = JsonUtility.FromJson<ClothArray>(file.text); 
		for(var i = 0; i < legs.cloths.Length; i++)
		{
			legs.cloths[i].sprite = Resources.Load<Sprite>("sprites/Calcas/"+legs.cloths[i].name);
			legs.cloths[i].extras = new Sprite[1];
			legs.cloths[i].extras[0] = Resources.Load<Sprite>("sprites/Calcas/"+legs.cloths[i].name+"_Display");
		}
		file =  Resources.Load("JSON/ShoesData") as TextAsset;
		shoes = JsonUtility.FromJson<ClothArray>(file.text); 
		for(var i = 0; i < shoes.cloths.Length; i++)
		{
			shoes.cloths[i].sprite = Resources.Load<Sprite>("sprites/Sapatos/"+shoes.cloths[i].name);
			shoes.cloths[i].extras = new Sprite[1];
			shoes.cloths[i].extras[0] = Resources.Load<Sprite>("sprites/Sapatos/"+shoes.cloths[i].name+"_Display");
		}

	}
}//end of class
